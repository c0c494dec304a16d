/*
 * Command that carries one XPlagiarism and a vertical scroll position. Its constructor always tags
 * it with the HighlightPlagiarism action.
 */
namespace Elvera
{
	public class XHighlightPlagiarismCommand : XCommand
	{
		private XPlagiarism _plagiarism;
		private int _yToScroll;


		public XPlagiarism Plagiarism
		{
			get { return _plagiarism; }
		}


		public int YToScroll
		{
			get { return _yToScroll; }
		}


		public XHighlightPlagiarismCommand(XPlagiarism plagiarism, int yToScroll)
			: base(Actions.HighlightPlagiarism)
		{
			_plagiarism = plagiarism;
			_yToScroll = yToScroll;
		}


	}
}
