/*
 * Lists the three kinds of mistake: grammar, spelling and enhancement.
 */
namespace Elvera
{
	public enum MistakeCategory
	{
		Grammar,
		Spelling,
		Enhancement
	}
}
