// Stands in for Word/Outlook: the host program that loads the add-in. This is the ribbon: it reads
// the add-in's custom UI XML, calls its onLoad callback with an IRibbonUI, and calls the callbacks the
// XML names (getLabel, getPressed, getImage, onAction) on the add-in object, by reflection, as Office
// calls them by name through IDispatch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Ui2007.Office;

namespace OfficeHost
{
    /// <summary>
    /// Parses the add-in's ribbon XML into one entry per control placed directly inside a group of
    /// a tab, then calls onLoad with itself. It then reads each control's label and pressed state
    /// through the named callbacks. Invalidations mark entries dirty, and one posted refresh reads
    /// them again. Only getLabel, getPressed, getImage and onAction are ever called, unlike Office,
    /// which also calls callbacks such as getEnabled and getVisible. Controls nested inside other
    /// controls, such as a menu's buttons, are not read here, unlike Office.
    /// </summary>
    public class Ribbon : IRibbonUI
    {
        private class Item
        {
            public string Tab, Group, Kind, Id, Label, GetLabel, GetPressed, GetImage, OnAction;
            public bool Dirty = true;
            public string ShownLabel;
            public bool ShownPressed;
        }

        private readonly Host _host;
        private readonly List<Item> _items = new List<Item>();
        private bool _refreshPosted;

        public Ribbon(Host host, string xml)
        {
            _host = host;
            if (string.IsNullOrEmpty(xml))
            {
                Host.Say("[ribbon] the add-in gives no custom UI");
                return;
            }
            XElement root = XElement.Parse(xml);
            foreach (XElement tab in root.Descendants().Where(e => e.Name.LocalName == "tab"))
            {
                string tabName = (string)tab.Attribute("idMso") ?? (string)tab.Attribute("id");
                foreach (XElement group in tab.Elements().Where(e => e.Name.LocalName == "group"))
                {
                    foreach (XElement c in group.Elements())
                    {
                        _items.Add(new Item
                        {
                            Tab = tabName,
                            Group = (string)group.Attribute("label") ?? (string)group.Attribute("id"),
                            Kind = c.Name.LocalName,
                            Id = (string)c.Attribute("id"),
                            Label = (string)c.Attribute("label"),
                            GetLabel = (string)c.Attribute("getLabel"),
                            GetPressed = (string)c.Attribute("getPressed"),
                            GetImage = (string)c.Attribute("getImage"),
                            OnAction = (string)c.Attribute("onAction")
                        });
                    }
                }
            }
            string onLoad = (string)root.Attribute("onLoad");
            if (onLoad != null)
            {
                Call(onLoad, this);
            }
            foreach (Item item in _items)
            {
                Read(item);
            }
        }

        private object Call(string name, params object[] args)
        {
            MethodInfo m = _host.AddIn.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                throw new MissingMethodException("The add-in has no callback " + name + " taking " + args.Length + " argument(s)");
            }
            try
            {
                return m.Invoke(_host.AddIn, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>The control as a callback gets it; its Context is the window the ribbon is in.</summary>
        private IRibbonControl Control(Item item)
        {
            object context = null;
            if (_host.Word != null)
            {
                context = _host.Document != null ? _host.Document.Window : null;
            }
            else
            {
                context = _host.Outlook.ActiveInspector();
            }
            return new RibbonControl(item.Id, context);
        }

        private string LabelOf(Item item)
        {
            return item.GetLabel != null ? (string)Call(item.GetLabel, Control(item)) : item.Label ?? item.Id;
        }

        private bool PressedOf(Item item)
        {
            return item.GetPressed != null && (bool)Call(item.GetPressed, Control(item));
        }

        /// <summary>Reads a control's label and state again, as Office does after an invalidation.</summary>
        private void Read(Item item)
        {
            Host.Try("ribbon callbacks of " + item.Id, () =>
            {
                item.Dirty = false;
                item.ShownLabel = LabelOf(item);
                item.ShownPressed = item.Kind == "toggleButton" && PressedOf(item);
            });
        }

        public void Invalidate()
        {
            foreach (Item item in _items)
            {
                item.Dirty = true;
            }
            PostRefresh();
        }

        public void InvalidateControl(string id)
        {
            foreach (Item item in _items.Where(i => i.Id == id))
            {
                item.Dirty = true;
            }
            PostRefresh();
        }

        /// <summary>Office redraws later, not inside the add-in's call; a change of the first tab's controls is told.</summary>
        private void PostRefresh()
        {
            if (_refreshPosted)
            {
                return;
            }
            _refreshPosted = true;
            _host.BeginInvoke(() =>
            {
                _refreshPosted = false;
                string firstTab = _items.Count > 0 ? _items[0].Tab : null;
                foreach (Item item in _items.Where(i => i.Dirty))
                {
                    string label = item.ShownLabel;
                    bool pressed = item.ShownPressed;
                    Read(item);
                    if (item.Tab == firstTab && (label != item.ShownLabel || pressed != item.ShownPressed))
                    {
                        Host.Say("[ribbon] " + Show(item));
                    }
                }
            });
        }

        private static string Show(Item item)
        {
            return item.Id + " \"" + item.ShownLabel + "\"" + (item.Kind == "toggleButton" ? (item.ShownPressed ? " [pressed]" : " [not pressed]") : "");
        }

        /// <summary>Every control by tab and group, with label, state and whether it has an image, read through the callbacks.</summary>
        public string Describe()
        {
            StringBuilder sb = new StringBuilder();
            string place = null;
            foreach (Item item in _items)
            {
                Read(item);
                string image = "";
                if (item.GetImage != null)
                {
                    Host.Try("getImage of " + item.Id, () => image = Call(item.GetImage, Control(item)) != null ? ", image" : ", no image");
                }
                if (place != item.Tab + "/" + item.Group)
                {
                    place = item.Tab + "/" + item.Group;
                    sb.AppendLine(item.Tab + " > group \"" + item.Group + "\":");
                }
                sb.AppendLine("  " + item.Kind + " " + Show(item) + image);
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>A click on the first control with this id or label (or label start): a toggle button flips its state.</summary>
        public bool Press(string what)
        {
            Item item = _items.FirstOrDefault(i => i.Id == what)
                ?? _items.FirstOrDefault(i => string.Equals(i.ShownLabel ?? i.Label, what, StringComparison.OrdinalIgnoreCase))
                ?? _items.FirstOrDefault(i => (i.ShownLabel ?? i.Label ?? "").StartsWith(what, StringComparison.OrdinalIgnoreCase));
            if (item == null)
            {
                return false;
            }
            if (item.OnAction == null)
            {
                Host.Say("(" + item.Id + " has no onAction)");
                return true;
            }
            if (item.Kind == "toggleButton")
            {
                bool pressed = !PressedOf(item);
                Host.Say("(" + item.Id + " → " + (pressed ? "pressed" : "not pressed") + ")");
                Call(item.OnAction, Control(item), pressed);
            }
            else
            {
                Call(item.OnAction, Control(item));
            }
            return true;
        }
    }

    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, object context)
        {
            Id = id;
            Context = context;
        }

        public string Id { get; private set; }
        public object Context { get; private set; }
        /// <summary>
        /// Always empty in this stub, unlike Office, which gives the value of the control's tag
        /// attribute from the XML.
        /// </summary>
        public string Tag { get { return ""; } }
    }
}
