/*
 * Lists the stages of a check run: not started, checking, rechecking and stopped.
 */
namespace Elvera
{
	public enum CheckState
	{
		NotStarted,
		Checking,
		Rechecking,
		Stopped
	}
}
