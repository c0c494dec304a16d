/*
 * Lists three outcomes of choosing between login and registration, including cancel.
 */
namespace Elvera
{
	public enum LoginOrRegisterResult
	{
		Login,
		Register,  
		Cancel
	}
}
