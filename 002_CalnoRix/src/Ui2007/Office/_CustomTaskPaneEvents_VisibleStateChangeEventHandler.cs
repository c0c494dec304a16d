/*
 * Delegate for handlers told that a pane was shown or hidden.
 */
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	public delegate void _CustomTaskPaneEvents_VisibleStateChangeEventHandler([In] [MarshalAs(UnmanagedType.Interface)] CustomTaskPane CustomTaskPaneInst);
}
