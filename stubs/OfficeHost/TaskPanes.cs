// Stands in for Word/Outlook: the host program that loads the add-in. These are its task panes: the
// factory Office hands to ICustomTaskPaneConsumer.CTPFactoryAvailable creates the pane's content by
// its ProgId and shows it in a pane window docked at the right edge of the document window. The
// pane object raises VisibleStateChange itself (a managed _CustomTaskPaneEvents_Event, which the
// add-in's event provider takes as it is).
using System;
using System.Drawing;
using System.Windows.Forms;
using Ui2007.Office;

namespace OfficeHost
{
    public class TaskPaneFactory : ICTPFactory
    {
        private readonly Host _host;

        public TaskPaneFactory(Host host)
        {
            _host = host;
        }

        public CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow)
        {
            Type type = Host.FindProgId(AppDomain.CurrentDomain.GetAssemblies(), CTPAxID);
            Control content = (Control)Activator.CreateInstance(type);
            return new TaskPane(_host, CTPTitle, content, CTPParentWindow);
        }
    }

    public class TaskPane : CustomTaskPane
    {
        private readonly Host _host;
        private Form _window;
        private Control _content;
        private bool _visible;
        private MsoCTPDockPosition _dockPosition = MsoCTPDockPosition.msoCTPDockPositionRight;

        public TaskPane(Host host, string title, Control content, object parentWindow)
        {
            _host = host;
            Title = title;
            Window = parentWindow;
            _content = content;
            _window = new TaskPaneWindow
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.Manual,
                Bounds = new Rectangle(700, 0, 300, 700)
            };
            content.Dock = DockStyle.Fill;
            _window.Controls.Add(content);
            // The content lives as a window from the start, as an ActiveX control in Office does.
            IntPtr handle = _window.Handle;
            handle = content.Handle;
            // Closing the pane window hides the pane, as the pane's close button does in Office.
            _window.FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing && _content != null)
                {
                    e.Cancel = true;
                    Visible = false;
                }
            };
        }

        public event _CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;
        public event _CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;

        public string Title { get; private set; }
        public object Application { get { return (object)_host.Word ?? _host.Outlook; } }
        public object Window { get; private set; }
        public object ContentControl { get { return _content; } }
        public MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_content == null)
                {
                    throw new InvalidOperationException("The task pane has been deleted.");
                }
                if (value == _visible)
                {
                    return;
                }
                _visible = value;
                if (value)
                {
                    Place();
                    _window.Show();
                }
                else
                {
                    _window.Hide();
                }
                if (VisibleStateChange != null)
                {
                    VisibleStateChange(this);
                }
            }
        }

        public int Width
        {
            get { return _window.Width; }
            set { _window.Width = value; }
        }

        public int Height
        {
            get { return _window.Height; }
            set { _window.Height = value; }
        }

        public MsoCTPDockPosition DockPosition
        {
            get { return _dockPosition; }
            set
            {
                _dockPosition = value;
                if (DockPositionStateChange != null)
                {
                    DockPositionStateChange(this);
                }
            }
        }

        /// <summary>Docked right: along the right edge of the document window (or inspector) it belongs to.</summary>
        private void Place()
        {
            Rectangle r = new Rectangle(0, 0, 1000, 700);
            Microsoft.Office.Interop.Word.Window w = Window as Microsoft.Office.Interop.Word.Window;
            Microsoft.Office.Interop.Outlook.Inspector i = Window as Microsoft.Office.Interop.Outlook.Inspector;
            if (w != null)
            {
                r = new Rectangle(w.Left, w.Top, w.Width, w.Height);
            }
            else if (i != null)
            {
                r = new Rectangle(i.Left, i.Top, i.Width, i.Height);
            }
            if (_dockPosition == MsoCTPDockPosition.msoCTPDockPositionRight)
            {
                _window.Bounds = new Rectangle(r.Right - _window.Width, r.Top, _window.Width, r.Height);
            }
        }

        public void Delete()
        {
            if (_content != null)
            {
                Control content = _content;
                _content = null;
                _visible = false;
                _window.Close();
                _window.Dispose();
                content.Dispose();
            }
        }
    }

    /// <summary>The window a task pane shows in, docked beside its document window.</summary>
    public class TaskPaneWindow : Form
    {
    }
}
