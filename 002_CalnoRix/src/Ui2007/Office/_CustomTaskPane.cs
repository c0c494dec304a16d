/*
 * Declares the dual COM interface of a custom task pane: title, owning application and window,
 * hosted content control, size, dock position, dock restriction, and Delete. Calls through a dual
 * interface can go by table slot as well as by dispatch ID, so the members must stay in this
 * order.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	/// <summary>
	/// DefaultMember names Title, which also holds dispatch ID 0, the default dispatch member.
	/// </summary>
	[Guid("000C033B-0000-0000-C000-000000000046")]
	[DefaultMember("Title")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
	public interface _CustomTaskPane
	{
		[DispId(0)]
		string Title
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1)]
		object Application
		{
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(2)]
		object Window
		{
			[DispId(2)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// Visible can be both read and set; the set accessor takes the new state as an input-only
		/// parameter.
		/// </summary>
		[DispId(3)]
		bool Visible
		{
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[param: In]
			[DispId(3)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(4)]
		object ContentControl
		{
			[DispId(4)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// Height and Width are plain integers with no range check on this side, so the host
		/// decides which values it accepts.
		/// </summary>
		[DispId(5)]
		int Height
		{
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(5)]
			[param: In]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(6)]
		int Width
		{
			[DispId(6)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(6)]
			[param: In]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// DockPosition reads and writes one of the MsoCTPDockPosition values.
		/// </summary>
		[DispId(7)]
		MsoCTPDockPosition DockPosition
		{
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[param: In]
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		[DispId(8)]
		MsoCTPDockPositionRestrict DockPositionRestrict
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(8)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(8)]
			[param: In]
			set;
		}

		/// <summary>
		/// Delete is the only method here; every other member is a property.
		/// </summary>
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Delete();
	}
}
