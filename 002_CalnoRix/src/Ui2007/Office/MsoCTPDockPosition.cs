/*
 * Lists the dock sides for a custom task pane, and floating.
 */
namespace Ui2007.Office
{
	public enum MsoCTPDockPosition
	{
		msoCTPDockPositionLeft,
		msoCTPDockPositionTop,
		msoCTPDockPositionRight,
		msoCTPDockPositionBottom,
		msoCTPDockPositionFloating
	}
}
