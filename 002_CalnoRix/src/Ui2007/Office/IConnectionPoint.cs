/*
 * Declares the standard COM connection point interface, through which an event source accepts and
 * drops sink objects.
 */
using System;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("B196B286-BAB4-101A-B69C-00AA00341D07")]
	[ComImport]
	public interface IConnectionPoint
	{
		void GetConnectionInterface(out Guid pIID);

		void GetConnectionPointContainer(out IConnectionPointContainer ppCPC);

		/// <summary>
		/// Advise returns a cookie that must be kept, since Unadvise needs that same cookie to
		/// disconnect the sink.
		/// </summary>
		void Advise([MarshalAs(UnmanagedType.Interface)] object pUnkSink, out int pdwCookie);

		void Unadvise(int dwCookie);

		void EnumConnections(out IEnumConnections ppEnum);
	}
}
