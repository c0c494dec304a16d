/*
 * Describes an incoming call for a message filter: target object, interface ID and method number.
 */
using System;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct INTERFACEINFO
	{
		[MarshalAs(UnmanagedType.IUnknown)]
		public object punk;

		public Guid iid;

		public ushort wMethod;
	}
}
