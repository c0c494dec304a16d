/*
 * Declares the interface through which the host hands an ICTPFactory to the consumer, which can
 * then create task panes with it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
	[Guid("000C033E-0000-0000-C000-000000000046")]
	[ComImport]
	public interface ICustomTaskPaneConsumer
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void CTPFactoryAvailable([In][MarshalAs(UnmanagedType.Interface)] ICTPFactory CTPFactoryInst);
	}
}
