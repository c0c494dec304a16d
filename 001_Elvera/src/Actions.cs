/*
 * Lists the kinds of action an XCommand can carry, from navigation and replacement to
 * highlighting.
 */
namespace Elvera
{
	public enum Actions
	{
		Navigate,
		Replace,
		Ignore,
		IgnoreAll,
		GetFirst,
		MoveToNextStory,
		UpdateMistakes,
		GetNext,
		MarkMistakes,
		CheckPlagiarism,
		ReviewMistake,
		HighlightMistake,
		HighlightPlagiarism,
		SelectionChanged
	}
}
