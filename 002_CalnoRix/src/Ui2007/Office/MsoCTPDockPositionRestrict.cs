/*
 * Lists the limits on how a custom task pane may be re-docked.
 */
namespace Ui2007.Office
{
	public enum MsoCTPDockPositionRestrict
	{
		msoCTPDockPositionRestrictNone,
		msoCTPDockPositionRestrictNoChange,
		msoCTPDockPositionRestrictNoHorizontal,
		msoCTPDockPositionRestrictNoVertical
	}
}
