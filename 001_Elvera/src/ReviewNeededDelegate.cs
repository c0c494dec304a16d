/*
 * Declares a predicate that tells, for one mistake, whether it needs review.
 */
namespace Elvera
{
	public delegate bool ReviewNeededDelegate(XMistake m);
}
