/*
 * Declares the dispatch-only event interface through which a custom task pane reports that it was
 * shown or hidden, or that its dock position changed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[Guid("000C033C-0000-0000-C000-000000000046")]
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[ComImport]
	public interface _CustomTaskPaneEvents
	{
		/// <summary>
		/// Each event passes the pane that changed, so one sink can tell several panes apart.
		/// </summary>
		[PreserveSig]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void VisibleStateChange([In] [MarshalAs(UnmanagedType.Interface)] CustomTaskPane CustomTaskPaneInst);

		[DispId(2)]
		[PreserveSig]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DockPositionStateChange([In] [MarshalAs(UnmanagedType.Interface)] CustomTaskPane CustomTaskPaneInst);
	}
}
