/*
 * Declares a callback that replaces a mistake's text, with an undo flag, and reports success.
 */
namespace Elvera
{
	public delegate bool ReplaceMistakeTextDelegate(XMistake mistake, string replacement, bool undoMode);
}
