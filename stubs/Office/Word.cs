// Stands in for Office's Word interop assembly (namespace Microsoft.Office.Interop.Word): the same
// type names and member shapes, with only the members the add-in calls. The Word host behind them
// (document model, windows, events) is in Host/.
//
// Shape of this stand-in (all five namespaces): as the original interop assemblies, the objects are
// [ComImport] interfaces and the optional parameters are [Optional] (ref object where the original
// has ref object), so the add-in's calls compile unchanged: C# lets callers of a ComImport
// interface omit `ref` (r.Next(WdUnits.wdSentence), w.SmallScroll(Missing.Value, n, ...)) and the
// [Optional] arguments (they arrive as Type.Missing). The event interfaces (ApplicationEvents4_Event,
// InspectorsEvents_Event, ...) are plain interfaces with .NET events, as in the original. The host
// classes in Host/ are plain managed classes implementing these interfaces. Checked under Mono 6.8:
// a managed class behind a ComImport interface (including the add-in's own Ui2007.Office ones, with
// InternalCall and IDispatch attributes) takes method and property calls, ref-omitting calls,
// events, `as` casts, foreach and indexers; Marshal.ReleaseComObject on it throws ArgumentException
// (as on .NET), which XUtilities.Release catches. The GUIDs are the stand-in's own.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdColor
    {
        wdColorAutomatic = -16777216,
        wdColorRed = 255,
        wdColorGreen = 32768,
        wdColorTan = 10079487,
        wdColorLavender = 16751052,
        wdColorBlue = 16711680,
        wdColorWhite = 16777215
    }

    public enum WdUnderline
    {
        wdUnderlineNone = 0,
        wdUnderlineSingle = 1,
        wdUnderlineWavy = 11
    }

    public enum WdUnits
    {
        wdCharacter = 1,
        wdSentence = 3,
        wdCell = 12
    }

    public enum WdStoryType
    {
        wdMainTextStory = 1
    }

    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforePrintEventHandler(Document Doc, ref bool Cancel);
    public delegate void ApplicationEvents4_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);
    public delegate void ApplicationEvents4_WindowActivateEventHandler(Document Doc, Window Wn);
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void ApplicationEvents4_WindowBeforeRightClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void ApplicationEvents4_WindowSizeEventHandler(Document Doc, Window Wn);

    [ComVisible(false)]
    public interface ApplicationEvents4_Event
    {
        event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        event ApplicationEvents4_DocumentBeforePrintEventHandler DocumentBeforePrint;
        event ApplicationEvents4_DocumentBeforeSaveEventHandler DocumentBeforeSave;
        event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        event ApplicationEvents4_WindowSelectionChangeEventHandler WindowSelectionChange;
        event ApplicationEvents4_WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        event ApplicationEvents4_WindowSizeEventHandler WindowSize;
    }

    [ComImport, Guid("79FFA303-19FF-474B-BD2C-0983D9A71459")]
    public interface _Application
    {
        string Build { get; }
        Document ActiveDocument { get; }
        Window ActiveWindow { get; }
        Documents Documents { get; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        object CustomizationContext { get; set; }
        Template NormalTemplate { get; }
        Options Options { get; }
        float PixelsToPoints(float Pixels, [Optional] ref object fVertical);
        float PointsToLines(float Points);
    }

    [ComImport, Guid("032B57C5-BDCC-4A24-9BA8-5A855794AC08")]
    public interface Application : _Application, ApplicationEvents4_Event
    {
    }

    [ComImport, Guid("86033738-50E5-4C08-A07F-ADD86BD7A8C6")]
    public interface Documents : IEnumerable
    {
        int Count { get; }
        new IEnumerator GetEnumerator();
    }

    public delegate void DocumentEvents2_CloseEventHandler();

    [ComVisible(false)]
    public interface DocumentEvents2_Event
    {
        event DocumentEvents2_CloseEventHandler Close;
    }

    [ComImport, Guid("06995192-8896-4A99-97F3-78053D6A576C")]
    public interface _Document
    {
        Application Application { get; }
        string Name { get; }
        string FullName { get; }
        bool ReadOnly { get; }
        Window ActiveWindow { get; }
        /// <summary>A Template, typed object as in the original.</summary>
        object AttachedTemplate { get; }
        StoryRanges StoryRanges { get; }
        Range Content { get; }
        Range Range([Optional] ref object Start, [Optional] ref object End);
        void Save();
    }

    [ComImport, Guid("A8B3FAA0-FE8D-43FE-9475-859BE971F51D")]
    public interface Document : _Document, DocumentEvents2_Event
    {
    }

    [ComImport, Guid("1CCB23CA-A67F-4DDD-9358-E6AF3D45AFCB")]
    public interface Template
    {
        void Save();
    }

    [ComImport, Guid("A6479DDA-7EB1-436D-9B68-9DF456CEDE0B")]
    public interface Options
    {
        int SaveInterval { get; set; }
    }

    [ComImport, Guid("E2CF7ED4-58B5-419B-9A1D-745348D209BB")]
    public interface Window
    {
        Application Application { get; }
        Document Document { get; }
        Selection Selection { get; }
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }
        void GetPoint(out int ScreenPixelsLeft, out int ScreenPixelsTop, out int ScreenPixelsWidth, out int ScreenPixelsHeight, object obj);
        void SmallScroll([Optional] ref object Down, [Optional] ref object Up, [Optional] ref object ToRight, [Optional] ref object ToLeft);
    }

    [ComImport, Guid("F054A8CE-3481-476E-8E0A-42E170DB0849")]
    public interface Selection
    {
        Document Document { get; }
        Range Range { get; }
        int Start { get; }
        int End { get; }
    }

    [ComImport, Guid("2960172A-C223-4EEE-A0CE-765F52B9807C")]
    public interface Range
    {
        string Text { get; set; }
        int Start { get; set; }
        int End { get; set; }
        int StoryLength { get; }
        WdStoryType StoryType { get; }
        Document Document { get; }
        Range Duplicate { get; }
        Font Font { get; }
        Sentences Sentences { get; }
        Tables Tables { get; }
        void SetRange(int Start, int End);
        void Select();
        float Calculate();
        int Expand([Optional] ref object Unit);
        Range Next([Optional] ref object Unit, [Optional] ref object Count);
        Range Previous([Optional] ref object Unit, [Optional] ref object Count);
        int MoveStart([Optional] ref object Unit, [Optional] ref object Count);
        int MoveEnd([Optional] ref object Unit, [Optional] ref object Count);
    }

    [ComImport, Guid("0BD555E5-D116-453F-915F-88EEAF1D765E")]
    public interface Font
    {
        WdUnderline Underline { get; set; }
        WdColor UnderlineColor { get; set; }
        Shading Shading { get; }
    }

    [ComImport, Guid("3696203F-C2F3-484F-8F5D-481D12AA7CDC")]
    public interface Shading
    {
        WdColor BackgroundPatternColor { get; set; }
    }

    [ComImport, Guid("8A46CCF3-54F9-4AAF-89DF-E13218BDD043")]
    public interface Sentences
    {
        Range First { get; }
    }

    [ComImport, Guid("7A2762AB-F191-4606-B7FB-7BA37F85618F")]
    public interface StoryRanges : IEnumerable
    {
        int Count { get; }
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("CF4E2596-977C-4C6D-A16C-E493D03C9034")]
    public interface Tables
    {
        int Count { get; }
        Table this[int Index] { get; }
    }

    [ComImport, Guid("E10302D0-3475-4874-9022-EFC78B4045BA")]
    public interface Table
    {
        Range Range { get; }
    }
}
