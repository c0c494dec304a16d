// Stands in for Office's Extensibility interop assembly: the add-in contract the Office host calls.
// Declared as in the original (ComImport), with stand-in GUIDs; see Word.cs for the shape.
using System;
using System.Runtime.InteropServices;

namespace Extensibility
{
    public enum ext_ConnectMode
    {
        ext_cm_AfterStartup = 0,
        ext_cm_Startup = 1
    }

    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown = 0,
        ext_dm_UserClosed = 1
    }

    [ComImport, Guid("E6ADEFA8-A570-47BE-97F6-F2D61A27BFA9")]
    public interface IDTExtensibility2
    {
        void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
        void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
        void OnAddInsUpdate(ref Array custom);
        void OnStartupComplete(ref Array custom);
        void OnBeginShutdown(ref Array custom);
    }
}
