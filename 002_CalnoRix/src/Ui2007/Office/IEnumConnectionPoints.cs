/*
 * Enumerates connection points in the COM enumerator pattern of Next, Skip, Reset and Clone.
 */
using System;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[Guid("B196B285-BAB4-101A-B69C-00AA00341D07")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface IEnumConnectionPoints
	{
		/// <summary>
		/// PreserveSig makes Next return its HRESULT, so a short fetch is a return code, not an
		/// exception.
		/// </summary>
		[PreserveSig]
		int Next(int celt, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] [Out] IConnectionPoint[] rgelt, IntPtr pceltFetched);

		[PreserveSig]
		int Skip(int celt);

		void Reset();

		void Clone(out IEnumConnectionPoints ppenum);
	}
}
