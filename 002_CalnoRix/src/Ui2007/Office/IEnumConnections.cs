/*
 * Enumerates a connection point's current connections in the COM enumerator pattern.
 */
using System;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[Guid("B196B287-BAB4-101A-B69C-00AA00341D07")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnumConnections
	{
		/// <summary>
		/// Next fills up to celt entries; with PreserveSig a short fetch comes back as a return
		/// code.
		/// </summary>
		[PreserveSig]
		int Next(int celt, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] [Out] CONNECTDATA[] rgelt, IntPtr pceltFetched);

		[PreserveSig]
		int Skip(int celt);

		void Reset();

		void Clone(out IEnumConnections ppenum);
	}
}
