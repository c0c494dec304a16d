/*
 * Names two ways of executing work, Post and Send, for internal use.
 */
namespace Elvera
{
	internal enum ExecutionType
	{
		Post,
		Send
	}
}
