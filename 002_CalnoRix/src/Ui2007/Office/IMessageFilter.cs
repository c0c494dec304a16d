/*
 * Declares the OLE message filter interface, which a single-threaded COM apartment uses to accept
 * or reject incoming calls, retry calls a busy callee rejected and handle window messages while an
 * outgoing call waits.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[Guid("00000016-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComConversionLoss]
	[ComImport]
	public interface IMessageFilter
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[PreserveSig]
		int HandleInComingCall([In] uint dwCallType, [In] IntPtr htaskCaller, [In] uint dwTickCount, [In] [MarshalAs(UnmanagedType.LPArray)] INTERFACEINFO[] lpInterfaceInfo);

		/// <summary>
		/// With PreserveSig the raw value returned here tells COM whether to cancel the rejected
		/// call or retry it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[PreserveSig]
		int RetryRejectedCall([In] IntPtr htaskCallee, [In] uint dwTickCount, [In] uint dwRejectType);

		[PreserveSig]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int MessagePending([In] IntPtr htaskCallee, [In] uint dwTickCount, [In] uint dwPendingType);
	}
}
