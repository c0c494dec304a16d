using System.Runtime.InteropServices;

namespace Ui2007.Office
{
	/// <summary>
	/// Sink advised on the pane's connection point; each call of the source interface is passed to
	/// the delegate hooked for it. The cookie is kept for Unadvise.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _CustomTaskPaneEvents_SinkHelper : _CustomTaskPaneEvents
	{
		public int m_dwCookie;

		public _CustomTaskPaneEvents_VisibleStateChangeEventHandler m_VisibleStateChangeDelegate;

		public _CustomTaskPaneEvents_DockPositionStateChangeEventHandler m_DockPositionStateChangeDelegate;

		public void VisibleStateChange(CustomTaskPane CustomTaskPaneInst)
		{
			if (m_VisibleStateChangeDelegate != null)
			{
				m_VisibleStateChangeDelegate(CustomTaskPaneInst);
			}
		}

		public void DockPositionStateChange(CustomTaskPane CustomTaskPaneInst)
		{
			if (m_DockPositionStateChangeDelegate != null)
			{
				m_DockPositionStateChangeDelegate(CustomTaskPaneInst);
			}
		}
	}
}
