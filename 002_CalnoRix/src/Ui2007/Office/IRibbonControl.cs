/*
 * Declares the control object passed to ribbon callbacks, with read-only Id, Context and Tag
 * properties fetched by dispatch ID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[Guid("000C0395-0000-0000-C000-000000000046")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	[ComImport]
	public interface IRibbonControl
	{
		[DispId(1)]
		string Id
		{
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Context is marshalled as IDispatch, so its concrete type is known only at run time and
		/// callers must cast it or late-bind it.
		/// </summary>
		[DispId(2)]
		object Context
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(2)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(3)]
		string Tag
		{
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
}
