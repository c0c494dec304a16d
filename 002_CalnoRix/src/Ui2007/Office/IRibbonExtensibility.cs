/*
 * Declares the interface through which the host asks an add-in for its ribbon markup, passing a
 * ribbon ID and getting the markup back as a string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[Guid("000C0396-0000-0000-C000-000000000046")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[ComImport]
	public interface IRibbonExtensibility
	{
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		string GetCustomUI([In][MarshalAs(UnmanagedType.BStr)] string RibbonID);
	}
}
