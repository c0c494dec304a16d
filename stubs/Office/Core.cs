// Stands in for Office's core interop assembly (office.dll, namespace Microsoft.Office.Core): the
// command bars of Word 2003-style menus and of Outlook 2003 inspectors. Only the members the add-in
// calls, in the original's shape (ComImport interfaces, [Optional] parameters); see Word.cs. The
// host's command bars that implement them are in Host/CommandBars.cs.
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlButton = 1,
        msoControlPopup = 10
    }

    public enum MsoBarPosition
    {
        msoBarTop = 1,
        msoBarPopup = 5
    }

    public enum MsoBarType
    {
        msoBarTypeNormal = 0,
        msoBarTypeMenuBar = 1,
        msoBarTypePopup = 2
    }

    public enum MsoButtonStyle
    {
        msoButtonAutomatic = 0,
        msoButtonCaption = 2,
        msoButtonIconAndCaption = 3
    }

    [ComImport, Guid("0D7D9F25-C419-448E-8ECE-37BC6CD604CE")]
    public interface CommandBars : IEnumerable
    {
        int Count { get; }
        CommandBar this[object Index] { get; }
        CommandBar Add([Optional] object Name, [Optional] object Position, [Optional] object MenuBar, [Optional] object Temporary);
        CommandBarControl FindControl([Optional] object Type, [Optional] object Id, [Optional] object Tag, [Optional] object Visible);
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("7FB3964A-8F5A-4E5F-96F4-58A085A211F4")]
    public interface CommandBar
    {
        string Name { get; }
        MsoBarType Type { get; }
        bool Visible { get; set; }
        CommandBarControls Controls { get; }
        void Delete();
        void Reset();
        CommandBarControl FindControl([Optional] object Type, [Optional] object Id, [Optional] object Tag, [Optional] object Visible, [Optional] object Recursive);
    }

    [ComImport, Guid("FDC36324-5E94-42AD-81DD-BF7CC21E369B")]
    public interface CommandBarControls : IEnumerable
    {
        int Count { get; }
        CommandBarControl this[object Index] { get; }
        CommandBarControl Add([Optional] object Type, [Optional] object Id, [Optional] object Parameter, [Optional] object Before, [Optional] object Temporary);
        new IEnumerator GetEnumerator();
    }

    [ComImport, Guid("CB3B0409-D0DC-49CA-8134-B501D9DB507A")]
    public interface CommandBarControl
    {
        string Caption { get; set; }
        string Tag { get; set; }
        MsoControlType Type { get; }
        int Id { get; }
        bool Visible { get; set; }
        bool BeginGroup { get; set; }
        string Parameter { get; set; }
        void Delete([Optional] object Temporary);
        /// <summary>Runs the control as a click does (a button raises Click).</summary>
        void Execute();
    }

    [ComImport, Guid("1CC28169-D945-48FC-A964-C33D67AB2BF2")]
    public interface _CommandBarButton : CommandBarControl
    {
        MsoButtonStyle Style { get; set; }
        stdole.IPictureDisp Picture { get; set; }
        stdole.IPictureDisp Mask { get; set; }
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    [ComVisible(false)]
    public interface _CommandBarButtonEvents_Event
    {
        /// <summary>
        /// Unlike Office's interop, which links this event to the COM object's connection point
        /// through a ComEventInterface attribute, this stub declares it without that attribute. It
        /// is a plain .NET event, so whatever class implements CommandBarButton has to raise Click
        /// itself.
        /// </summary>
        event _CommandBarButtonEvents_ClickEventHandler Click;
    }

    [ComImport, Guid("7E24502A-1499-4EA1-AE9C-61F8536D64AD")]
    public interface CommandBarButton : _CommandBarButton, _CommandBarButtonEvents_Event
    {
    }

    [ComImport, Guid("AF197769-BB19-41FE-9D23-B6F37A76A7FB")]
    public interface CommandBarPopup : CommandBarControl
    {
        CommandBarControls Controls { get; }
    }
}
