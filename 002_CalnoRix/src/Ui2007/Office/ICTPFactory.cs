/*
 * Declares the COM dispatch interface through which the host's task pane factory creates a custom
 * task pane.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[Guid("000C033D-0000-0000-C000-000000000046")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
	[ComImport]
	public interface ICTPFactory
	{
		/// <summary>
		/// CreateCTP takes the control ID and the title as BSTR strings, plus an optional parent
		/// window, and returns the new pane.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CustomTaskPane CreateCTP([In][MarshalAs(UnmanagedType.BStr)] string CTPAxID, [In][MarshalAs(UnmanagedType.BStr)] string CTPTitle, [In][MarshalAs(UnmanagedType.Struct)][Optional] object CTPParentWindow);
	}
}
