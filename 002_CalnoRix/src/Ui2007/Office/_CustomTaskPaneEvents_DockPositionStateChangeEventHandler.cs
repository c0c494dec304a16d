/*
 * Delegate for handlers told that a pane's dock position changed.
 */
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	public delegate void _CustomTaskPaneEvents_DockPositionStateChangeEventHandler([In] [MarshalAs(UnmanagedType.Interface)] CustomTaskPane CustomTaskPaneInst);
}
