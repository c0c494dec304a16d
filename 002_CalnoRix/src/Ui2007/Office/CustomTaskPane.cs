using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	/// <summary>
	/// The task pane as ICTPFactory.CreateCTP returns it: the pane's members and its events in one
	/// type. A host that is not Office implements this interface on its own pane object and raises
	/// VisibleStateChange whenever Visible changes.
	/// </summary>
	[Guid("000C033B-0000-0000-C000-000000000046")]
	[ComImport]
	public interface CustomTaskPane : _CustomTaskPane, _CustomTaskPaneEvents_Event
	{
	}
}
