// Stands in for the Office host's command bars (Word 2003-style menus and toolbars, Outlook 2003
// inspector toolbars): bars and controls can be added, found, deleted and clicked. As in Office, a
// click raises Click on every button of the same command bars that shares the clicked one's
// (non-empty) Tag, each time with the clicked button as Ctrl. Host side: OfficeCommandBars.ClickControl.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace OfficeStandIn
{
    public class OfficeCommandBars : CommandBars
    {
        private readonly List<OfficeCommandBar> _bars = new List<OfficeCommandBar>();
        private int _customCount;

        internal void AddBuiltIn(string name, MsoBarType type, params string[] captions)
        {
            _bars.Add(new OfficeCommandBar(this, name, type, type != MsoBarType.msoBarTypePopup, captions));
        }

        public int Count { get { return _bars.Count; } }

        /// <summary>By 1-based index or by name; an unknown one throws, as in Office.</summary>
        public CommandBar this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                {
                    OfficeCommandBar bar = _bars.Find(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (bar == null)
                    {
                        throw new ArgumentException("Value does not fall within the expected range.");
                    }
                    return bar;
                }
                int i = Convert.ToInt32(Index);
                if (i < 1 || i > _bars.Count)
                {
                    throw new ArgumentException("Value does not fall within the expected range.");
                }
                return _bars[i - 1];
            }
        }

        /// <summary>A new bar is hidden until Visible is set; a name in use throws, as in Office.</summary>
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            // Temporary is ignored and nothing here outlives this object, whereas in Office a bar
            // added with Temporary false is kept and comes back in the next session.
            string name = WordRange.IsMissing(Name) ? "Custom " + (++_customCount) : (string)Name;
            if (_bars.Exists(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("Invalid procedure call or argument");
            }
            MsoBarType type = MsoBarType.msoBarTypeNormal;
            if (!WordRange.IsMissing(Position) && (MsoBarPosition)Convert.ToInt32(Position) == MsoBarPosition.msoBarPopup)
            {
                type = MsoBarType.msoBarTypePopup;
            }
            else if (!WordRange.IsMissing(MenuBar) && Convert.ToBoolean(MenuBar))
            {
                type = MsoBarType.msoBarTypeMenuBar;
            }
            OfficeCommandBar bar = new OfficeCommandBar(this, name, type, false, null);
            _bars.Add(bar);
            return bar;
        }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
        {
            foreach (OfficeCommandBar bar in _bars)
            {
                CommandBarControl c = bar.FindControl(Type, Id, Tag, Visible, true);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return _bars.ToArray().GetEnumerator();
        }

        internal void Remove(OfficeCommandBar bar)
        {
            _bars.Remove(bar);
        }

        internal List<OfficeCommandBarButton> ButtonsTagged(string tag)
        {
            List<OfficeCommandBarButton> found = new List<OfficeCommandBarButton>();
            foreach (OfficeCommandBar bar in _bars)
            {
                bar.ControlList.Collect(c => c is OfficeCommandBarButton && c.Tag == tag, found, false);
            }
            return found;
        }

        // ---- host side ----

        /// <summary>
        /// Clicks the first visible control (caption compared trimmed) on a visible bar or a popup
        /// menu, searching into menus; false if there is none.
        /// </summary>
        public bool ClickControl(string caption)
        {
            foreach (OfficeCommandBar bar in _bars)
            {
                if (bar.Visible || bar.Type == MsoBarType.msoBarTypePopup)
                {
                    List<OfficeCommandBarButton> found = new List<OfficeCommandBarButton>();
                    bar.ControlList.Collect(c => c.Visible && c is OfficeCommandBarButton && (c.Caption ?? "").Trim() == caption.Trim(), found, true);
                    if (found.Count > 0)
                    {
                        found[0].Execute();
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public class OfficeCommandBar : CommandBar
    {
        private readonly OfficeCommandBars _owner;
        private readonly string[] _builtInCaptions;

        internal OfficeCommandBar(OfficeCommandBars owner, string name, MsoBarType type, bool visible, string[] builtInCaptions)
        {
            _owner = owner;
            Name = name;
            Type = type;
            Visible = visible;
            _builtInCaptions = builtInCaptions;
            ControlList = new OfficeCommandBarControls(owner);
            Reset();
        }

        internal OfficeCommandBarControls ControlList { get; private set; }

        public string Name { get; private set; }
        public MsoBarType Type { get; private set; }
        public bool Visible { get; set; }
        public CommandBarControls Controls { get { return ControlList; } }

        public void Delete()
        {
            _owner.Remove(this);
        }

        /// <summary>A built-in bar gets its own controls back, and only those; a custom bar is left as it is.</summary>
        public void Reset()
        {
            if (_builtInCaptions != null)
            {
                ControlList.Clear();
                for (int i = 0; i < _builtInCaptions.Length; i++)
                {
                    // Built-in controls get the Ids 100, 101 and so on in caption order, not
                    // Office's own command Ids, so a FindControl by a real Office Id finds no
                    // built-in control here.
                    ControlList.Add(MsoControlType.msoControlButton, 100 + i, null, null, true).Caption = _builtInCaptions[i];
                }
            }
        }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            bool recursive = !WordRange.IsMissing(Recursive) && Convert.ToBoolean(Recursive);
            bool visibleOnly = !WordRange.IsMissing(Visible) && Convert.ToBoolean(Visible);
            return ControlList.Find(c =>
                (WordRange.IsMissing(Type) || c.Type == (MsoControlType)Convert.ToInt32(Type))
                && (WordRange.IsMissing(Id) || c.Id == Convert.ToInt32(Id))
                && (WordRange.IsMissing(Tag) || c.Tag == (string)Tag)
                && (!visibleOnly || c.Visible), recursive);
        }
    }

    public class OfficeCommandBarControls : CommandBarControls
    {
        private readonly OfficeCommandBars _bars;
        private readonly List<OfficeCommandBarControl> _controls = new List<OfficeCommandBarControl>();

        internal OfficeCommandBarControls(OfficeCommandBars bars)
        {
            _bars = bars;
        }

        public int Count { get { return _controls.Count; } }

        /// <summary>By 1-based index or by caption; an unknown one throws, as in Office.</summary>
        public CommandBarControl this[object Index]
        {
            get
            {
                string caption = Index as string;
                OfficeCommandBarControl c = null;
                if (caption != null)
                {
                    c = _controls.Find(x => x.Caption == caption);
                }
                else
                {
                    int i = Convert.ToInt32(Index);
                    if (i >= 1 && i <= _controls.Count)
                    {
                        c = _controls[i - 1];
                    }
                }
                if (c == null)
                {
                    throw new ArgumentException("Value does not fall within the expected range.");
                }
                return c;
            }
        }

        /// <summary>A button unless Type is msoControlPopup; custom controls have Id 1; Before is a 1-based place.</summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            // Temporary is ignored and a control lasts only as long as this object, whereas in
            // Office a control added with Temporary false is kept and comes back in the next
            // session.
            MsoControlType type = WordRange.IsMissing(Type) ? MsoControlType.msoControlButton : (MsoControlType)Convert.ToInt32(Type);
            int id = WordRange.IsMissing(Id) ? 1 : Convert.ToInt32(Id);
            OfficeCommandBarControl c;
            if (type == MsoControlType.msoControlPopup)
            {
                c = new OfficeCommandBarPopup(_bars, id);
            }
            else
            {
                c = new OfficeCommandBarButton(_bars, id);
            }
            if (!WordRange.IsMissing(Parameter))
            {
                c.Parameter = Convert.ToString(Parameter);
            }
            int at = WordRange.IsMissing(Before) ? _controls.Count : Math.Min(Math.Max(Convert.ToInt32(Before) - 1, 0), _controls.Count);
            _controls.Insert(at, c);
            c.Parent = this;
            return c;
        }

        public IEnumerator GetEnumerator()
        {
            return _controls.ToArray().GetEnumerator();
        }

        internal void Remove(OfficeCommandBarControl c)
        {
            _controls.Remove(c);
        }

        internal void Clear()
        {
            foreach (OfficeCommandBarControl c in _controls.ToArray())
            {
                c.Delete(true);
            }
        }

        internal OfficeCommandBarControl Find(Predicate<OfficeCommandBarControl> match, bool recursive)
        {
            foreach (OfficeCommandBarControl c in _controls)
            {
                if (match(c))
                {
                    return c;
                }
                OfficeCommandBarPopup popup = c as OfficeCommandBarPopup;
                if (recursive && popup != null)
                {
                    OfficeCommandBarControl inner = popup.ControlList.Find(match, true);
                    if (inner != null)
                    {
                        return inner;
                    }
                }
            }
            return null;
        }

        internal void Collect<T>(Predicate<OfficeCommandBarControl> match, List<T> found, bool shownOnly) where T : OfficeCommandBarControl
        {
            foreach (OfficeCommandBarControl c in _controls)
            {
                if (match(c))
                {
                    found.Add((T)c);
                }
                OfficeCommandBarPopup popup = c as OfficeCommandBarPopup;
                if (popup != null && (popup.Visible || !shownOnly))
                {
                    popup.ControlList.Collect(match, found, shownOnly);
                }
            }
        }
    }

    public abstract class OfficeCommandBarControl : CommandBarControl
    {
        internal OfficeCommandBarControl(OfficeCommandBars bars, int id)
        {
            Bars = bars;
            Id = id;
            Caption = "";
            Tag = "";
            Parameter = "";
            Visible = true;
        }

        internal OfficeCommandBars Bars { get; private set; }
        internal OfficeCommandBarControls Parent { get; set; }

        public string Caption { get; set; }
        public string Tag { get; set; }
        public abstract MsoControlType Type { get; }
        public int Id { get; private set; }
        public bool Visible { get; set; }
        public bool BeginGroup { get; set; }
        public string Parameter { get; set; }

        public void Delete(object Temporary)
        {
            if (Parent != null)
            {
                Parent.Remove(this);
                Parent = null;
            }
        }

        public virtual void Execute()
        {
        }

        public override string ToString()
        {
            return Type + " " + Caption;
        }
    }

    public class OfficeCommandBarButton : OfficeCommandBarControl, CommandBarButton
    {
        internal OfficeCommandBarButton(OfficeCommandBars bars, int id)
            : base(bars, id)
        {
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public override MsoControlType Type { get { return MsoControlType.msoControlButton; } }
        public MsoButtonStyle Style { get; set; }
        public stdole.IPictureDisp Picture { get; set; }
        public stdole.IPictureDisp Mask { get; set; }

        /// <summary>A click: Click on this button, or on every button sharing its Tag.</summary>
        public override void Execute()
        {
            // CancelDefault is handed to each handler but never read afterwards, and no button
            // here has a built-in action, whereas in Office a handler setting it to true stops a
            // built-in control's own action.
            bool cancelDefault = false;
            List<OfficeCommandBarButton> targets = Tag == "" ? new List<OfficeCommandBarButton> { this } : Bars.ButtonsTagged(Tag);
            if (!targets.Contains(this))
            {
                targets.Add(this);
            }
            foreach (OfficeCommandBarButton b in targets)
            {
                if (b.Click != null)
                {
                    b.Click(this, ref cancelDefault);
                }
            }
        }
    }

    public class OfficeCommandBarPopup : OfficeCommandBarControl, CommandBarPopup
    {
        internal OfficeCommandBarPopup(OfficeCommandBars bars, int id)
            : base(bars, id)
        {
            ControlList = new OfficeCommandBarControls(bars);
        }

        internal OfficeCommandBarControls ControlList { get; private set; }

        public override MsoControlType Type { get { return MsoControlType.msoControlPopup; } }
        public CommandBarControls Controls { get { return ControlList; } }
    }
}
