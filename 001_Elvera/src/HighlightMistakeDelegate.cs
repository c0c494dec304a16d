/*
 * Declares a callback that highlights one mistake and can scroll it into view.
 */
namespace Elvera
{
	public delegate void HighlightMistakeDelegate(XMistake mistake, bool scrollToView);
}
