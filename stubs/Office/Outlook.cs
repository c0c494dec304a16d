// Stands in for Office's Outlook interop assembly (namespace Microsoft.Office.Interop.Outlook).
// Only the members the add-in calls, in the original's shape; see Word.cs. The host's Outlook that
// implements them is in Host/OutlookApplication.cs.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    [ComImport, Guid("435727AC-741E-4EAA-9199-10DCD8349C24")]
    public interface _Application
    {
        string Version { get; }
        Inspectors Inspectors { get; }
        Inspector ActiveInspector();
    }

    [ComImport, Guid("33700BB1-CD0B-417E-95D1-273D781455A3")]
    public interface Application : _Application
    {
    }

    [ComImport, Guid("AC0381B0-EBBC-40A4-918B-0673262C10ED")]
    public interface _Inspectors
    {
        int Count { get; }
    }

    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    [ComVisible(false)]
    public interface InspectorsEvents_Event
    {
        event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    [ComImport, Guid("26B4B9DF-90DF-4696-A57E-4DBC494D0D1A")]
    public interface Inspectors : _Inspectors, InspectorsEvents_Event
    {
    }

    [ComImport, Guid("37A5D5A1-9D62-4D64-9261-99F4AA48870E")]
    public interface _Inspector
    {
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        object WordEditor { get; }
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }
    }

    public delegate void InspectorEvents_10_CloseEventHandler();

    [ComVisible(false)]
    public interface InspectorEvents_10_Event
    {
        event InspectorEvents_10_CloseEventHandler Close;
    }

    [ComImport, Guid("83742A3B-0CE5-4318-8095-6C7D18DAB15E")]
    public interface Inspector : _Inspector, InspectorEvents_10_Event
    {
    }
}
