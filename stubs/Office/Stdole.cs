// Stands in for Office's stdole interop assembly. IPictureDisp keeps the OLE picture interface id,
// so that a picture made by Windows' OLE (AxHost.GetIPictureDispFromPicture) can still be cast to it;
// the add-in uses no member of it.
using System.Runtime.InteropServices;

namespace stdole
{
    [ComImport, Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPictureDisp
    {
    }
}
