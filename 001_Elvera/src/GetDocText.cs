/*
 * Declares a callback that returns document text for a given page count.
 */
namespace Elvera
{
	public delegate string GetDocText(int pagesCount);
}
