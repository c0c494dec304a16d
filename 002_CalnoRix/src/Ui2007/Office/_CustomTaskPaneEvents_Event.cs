/*
 * Exposes the pane's two COM events as .NET events; the named event provider ties handlers to the
 * pane's event source.
 */
using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComEventInterface(typeof(_CustomTaskPaneEvents), typeof(_CustomTaskPaneEvents_EventProvider))]
	public interface _CustomTaskPaneEvents_Event
	{
		event _CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;

		event _CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;
	}
}
