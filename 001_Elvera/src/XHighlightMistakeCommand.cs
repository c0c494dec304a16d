/*
 * Carries a mistake to highlight, whether to scroll and a vertical scroll position, always tagged
 * as HighlightMistake.
 */
namespace Elvera
{
	public class XHighlightMistakeCommand : XCommand
	{
		private XMistake _mistake;
		private int _yToScroll;
		private bool _scrollToView;

		public XMistake Mistake
		{
			get { return _mistake; }
		}

		public int YToScroll
		{
			get { return _yToScroll; }
		}

		public bool ScrollToView
		{
			get { return _scrollToView; }
		}

		/// <summary>
		/// The parameter order, scroll flag before position, differs from the field order.
		/// </summary>
		public XHighlightMistakeCommand(XMistake mistake, bool scrollToView, int yToScroll)
			: base(Actions.HighlightMistake)
		{
			_mistake = mistake;
			_yToScroll = yToScroll;
			_scrollToView = scrollToView;
		}
	}
}
