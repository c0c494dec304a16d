// Stands in for the Outlook host: the application, its inspectors (NewInspector) and each inspector
// (its Close, its own command bars, and a stand-in Word document as WordEditor, kept by a Word
// stand-in of its own as Outlook's editor is). Host side: OutlookApplication.OpenInspector,
// ActivateInspector, CloseInspector; OutlookInspector.Document, ClickControl.
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

namespace OfficeStandIn
{
    public class OutlookApplication : Microsoft.Office.Interop.Outlook.Application
    {
        private readonly OutlookInspectors _inspectors = new OutlookInspectors();
        private readonly WordApplication _editor = new WordApplication();
        private OutlookInspector _active;

        /// <summary>Host side: settable, e.g. "11.0" for an Outlook 2003 without a ribbon.</summary>
        public string Version { get; set; } = "16.0.0.0 (stand-in)";
        public Inspectors Inspectors { get { return _inspectors; } }

        /// <summary>Null when no inspector is open, as in Outlook.</summary>
        public Inspector ActiveInspector()
        {
            return _active;
        }

        // ---- host side ----

        /// <summary>Opens a compose inspector whose body holds text, makes it active and raises NewInspector.</summary>
        public OutlookInspector OpenInspector(string text)
        {
            OutlookInspector inspector = new OutlookInspector(_editor.OpenDocument(text, "Untitled Message"));
            _inspectors.List.Add(inspector);
            _active = inspector;
            _inspectors.OnNewInspector(inspector);
            return inspector;
        }

        public void ActivateInspector(OutlookInspector inspector)
        {
            _active = inspector;
            _editor.ActivateDocument(inspector.Document);
        }

        /// <summary>Raises the inspector's Close and drops it; the last other one becomes active.</summary>
        public void CloseInspector(OutlookInspector inspector)
        {
            inspector.OnClose();
            _inspectors.List.Remove(inspector);
            _editor.CloseDocument(inspector.Document);
            if (_active == inspector)
            {
                _active = _inspectors.List.Count > 0 ? _inspectors.List[_inspectors.List.Count - 1] : null;
            }
        }
    }

    public class OutlookInspectors : Inspectors
    {
        internal readonly List<OutlookInspector> List = new List<OutlookInspector>();

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public int Count { get { return List.Count; } }

        internal void OnNewInspector(OutlookInspector inspector)
        {
            if (NewInspector != null)
            {
                NewInspector(inspector);
            }
        }
    }

    public class OutlookInspector : Inspector
    {
        private readonly OfficeCommandBars _commandBars = new OfficeCommandBars();

        internal OutlookInspector(WordDocument document)
        {
            Document = document;
            _commandBars.AddBuiltIn("Standard", MsoBarType.msoBarTypeNormal, "Send", "Save", "Attach File");
            Left = 100;
            Top = 100;
            Width = 800;
            Height = 600;
        }

        public event InspectorEvents_10_CloseEventHandler Close;

        public CommandBars CommandBars { get { return _commandBars; } }
        public object WordEditor { get { return Document; } }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        // ---- host side ----

        /// <summary>The message body: the stand-in Word document behind WordEditor.</summary>
        public WordDocument Document { get; private set; }

        /// <summary>Clicks the visible control with this caption on the inspector's bars; false if none.</summary>
        public bool ClickControl(string caption)
        {
            return _commandBars.ClickControl(caption);
        }

        internal void OnClose()
        {
            if (Close != null)
            {
                Close();
            }
        }
    }
}
