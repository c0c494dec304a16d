// Stands in for Word/Outlook: the host program that loads the add-in. It plays Word (default),
// Outlook (--outlook) or an Office 2003 without ribbon and task panes (--no-ribbon), loads
// CalnoRix.dll from beside itself, creates the class with ProgId "CalnoRix.Connect" and calls it as
// Office does (having registered the browser stand-in StandInBrowser.exe as the default browser, as
// Windows has one), opens the plain-text document named on its command line and then acts on the
// commands typed on standard input (see Commands.cs), inside a real WinForms message loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Win32;
using OfficeStandIn;

namespace OfficeHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            bool outlook = args.Contains("--outlook");
            bool noRibbon = args.Contains("--no-ribbon");
            bool readOnly = args.Contains("--read-only");
            string file = args.FirstOrDefault(a => !a.StartsWith("--"));
            if (args.Any(a => a.StartsWith("--") && a != "--outlook" && a != "--no-ribbon" && a != "--read-only"))
            {
                Console.Error.WriteLine("usage: OfficeHost.exe [--outlook|--no-ribbon] [--read-only] [document.txt]");
                return 2;
            }
            Application.EnableVisualStyles();
            Host host = new Host(outlook, noRibbon);
            host.Run(file, readOnly);
            // Quit ends the process (Host.Quit); checker threads of the add-in must not keep it alive.
            Environment.Exit(0);
            return 0;
        }
    }

    /// <summary>The Office application with the add-in loaded into it.</summary>
    public class Host
    {
        private readonly bool _noRibbon;
        private IDTExtensibility2 _addIn;
        private Array _custom = new object[0];
        private Control _invoker;
        private readonly HashSet<Form> _knownForms = new HashSet<Form>();

        public Host(bool outlook, bool noRibbon)
        {
            _noRibbon = noRibbon;
            if (outlook)
            {
                Outlook = new OutlookApplication();
                if (noRibbon)
                {
                    Outlook.Version = "11.0";
                }
            }
            else
            {
                Word = new WordApplication();
                if (noRibbon)
                {
                    Word.Build = "11.0";
                }
            }
        }

        public WordApplication Word { get; private set; }
        public OutlookApplication Outlook { get; private set; }
        public OutlookInspector Inspector { get; set; }
        public Ribbon Ribbon { get; private set; }
        public object AddIn { get { return _addIn; } }
        public bool NoRibbon { get { return _noRibbon; } }

        /// <summary>The open document (Word) or the body of the mail being composed (Outlook); null if none.</summary>
        public WordDocument Document { get; set; }

        public void Run(string file, bool readOnly)
        {
            _invoker = new Control();
            _invoker.CreateControl();
            IntPtr handle = _invoker.Handle;
            Application.ThreadException += (s, e) => Say("[error] not handled: " + e.Exception);

            RegisterBrowser();
            LoadAddIn();
            OpenDocument(file, readOnly);

            System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer { Interval = 250 };
            watch.Tick += (s, e) => ReportWindows();
            watch.Start();

            Commands commands = new Commands(this);
            Thread reader = new Thread(() => ReadCommands(commands)) { IsBackground = true, Name = "stdin" };
            reader.Start();
            Application.Run();
        }

        /// <summary>
        /// What Windows has for the add-in: a default web browser, registered where programs look it up
        /// (HKCR\HTTP\shell\open\command, here in Mono's registry): the stand-in StandInBrowser.exe beside the host.
        /// </summary>
        private static void RegisterBrowser()
        {
            string browser = Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "StandInBrowser.exe");
            Try("registering the browser", () =>
            {
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"HTTP\shell\open\command"))
                {
                    key.SetValue(null, "\"" + browser + "\" \"%1\"");
                }
            });
        }

        /// <summary>What Office does with a COM add-in: create it by ProgId and connect it.</summary>
        private void LoadAddIn()
        {
            string folder = Path.GetDirectoryName(typeof(Host).Assembly.Location);
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, "CalnoRix.dll"));
            Type type = FindProgId(new[] { assembly }, "CalnoRix.Connect");
            _addIn = (IDTExtensibility2)Activator.CreateInstance(type);
            object application = (object)Word ?? Outlook;
            _addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, new AddInObject(), ref _custom);
            if (!_noRibbon)
            {
                Try("CTPFactoryAvailable", () => ((Ui2007.Office.ICustomTaskPaneConsumer)_addIn).CTPFactoryAvailable(new TaskPaneFactory(this)));
                string ribbonId = Word != null ? "Microsoft.Word.Document" : "Microsoft.Outlook.Mail.Compose";
                Try("GetCustomUI", () => Ribbon = new Ribbon(this, ((Ui2007.Office.IRibbonExtensibility)_addIn).GetCustomUI(ribbonId)));
            }
            _addIn.OnStartupComplete(ref _custom);
            Say("[host] " + (Word != null ? "Word" : "Outlook") + (_noRibbon ? " 2003 (no ribbon)" : "") + " started with add-in " + type.FullName);
        }

        /// <summary>The type carrying [ProgId(progId)], as COM finds a registered class.</summary>
        public static Type FindProgId(IEnumerable<Assembly> assemblies, string progId)
        {
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                catch
                {
                    continue;
                }
                foreach (Type t in types)
                {
                    ProgIdAttribute p = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
                    if (p != null && p.Value == progId)
                    {
                        return t;
                    }
                }
            }
            throw new COMException("Class not registered: " + progId);
        }

        private void OpenDocument(string file, bool readOnly)
        {
            if (file == null || !File.Exists(file))
            {
                Say(file == null ? "[host] no document named: none is open" : "[host] no such file: " + file + "; no document is open");
                if (Outlook == null)
                {
                    return;
                }
            }
            string text = file != null && File.Exists(file) ? File.ReadAllText(file) : "";
            if (Word != null)
            {
                // Word shows Windows paths; the add-in keeps a path only if it has a backslash.
                string fullName = Path.GetFullPath(file).Replace('/', '\\');
                Document = Word.OpenDocument(text, fullName, readOnly);
                Say("[host] opened " + Path.GetFullPath(file) + (readOnly ? " (read-only)" : ""));
            }
            else
            {
                Inspector = Outlook.OpenInspector(text);
                Document = Inspector.Document;
                Say("[host] composing a mail" + (file != null ? " holding " + file : ""));
            }
        }

        public string DocumentPath { get { return Document == null ? null : Document.FullName.Replace('\\', Path.DirectorySeparatorChar); } }

        /// <summary>
        /// Reads a command a line and runs it on the UI thread. The next line is read when the command
        /// is done or when the UI waits for the user in a dialog the command opened (the UI thread goes
        /// idle inside it): the next command then acts in that dialog.
        /// </summary>
        private void ReadCommands(Commands commands)
        {
            bool echo = Console.IsInputRedirected;
            ManualResetEvent ready = new ManualResetEvent(false);
            bool running = false;
            _invoker.Invoke(new MethodInvoker(() => Application.Idle += (s, e) =>
            {
                // Only a dialog waiting for the user lets the next command in; a DoEvents does not.
                if (running && Application.OpenForms.Cast<Form>().Any(f => f.Modal && f.Visible))
                {
                    ready.Set();
                }
            }));
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (echo)
                {
                    Say("> " + line);
                }
                string[] parts = line.Split(new[] { ' ' }, 2);
                if (parts[0] == "wait")
                {
                    int ms;
                    Thread.Sleep(parts.Length > 1 && int.TryParse(parts[1], out ms) ? ms : 1000);
                    continue;
                }
                if (parts[0] == "quit")
                {
                    break;
                }
                ready.Reset();
                string command = line;
                _invoker.BeginInvoke(new MethodInvoker(() =>
                {
                    running = true;
                    try
                    {
                        commands.Run(command);
                    }
                    finally
                    {
                        running = false;
                        ready.Set();
                    }
                }));
                ready.WaitOne();
            }
            _invoker.BeginInvoke(new MethodInvoker(Quit));
        }

        /// <summary>
        /// Closes the dialogs still waiting for the user, then, once their loops are left, has the
        /// add-in shut down as Office does at exit, and ends.
        /// </summary>
        private void Quit()
        {
            ReportWindows();
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                f.Close();
            }
            BeginInvoke(() =>
            {
                Say("[host] shutting down the add-in");
                Try("OnBeginShutdown", () => _addIn.OnBeginShutdown(ref _custom));
                Try("OnDisconnection", () => _addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref _custom));
                Console.Out.Flush();
                Environment.Exit(0);
            });
        }

        /// <summary>Tells of windows the add-in opened or closed since the last look, with what they say.</summary>
        private void ReportWindows()
        {
            List<Form> open = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
            foreach (Form f in open)
            {
                if (_knownForms.Add(f))
                {
                    string says = UiText.Summary(f);
                    Say("[window] opened: \"" + f.Text + "\" (" + f.GetType().Name + ")" + (says.Length > 0 ? ": " + says : ""));
                }
            }
            foreach (Form f in _knownForms.ToList())
            {
                if (!open.Contains(f))
                {
                    _knownForms.Remove(f);
                    Say("[window] closed: \"" + f.Text + "\"");
                }
            }
        }

        public void BeginInvoke(MethodInvoker action)
        {
            _invoker.BeginInvoke(action);
        }

        public static void Say(string text)
        {
            Console.WriteLine(text);
        }

        public static void Try(string what, MethodInvoker action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Say("[error] " + what + " threw " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
            }
        }
    }

    /// <summary>The COMAddIn object Office passes to OnConnection.</summary>
    public class AddInObject
    {
        public string ProgId { get { return "CalnoRix.Connect"; } }
        public bool Connect { get { return true; } }
    }
}
