/*
 * Lists three button states: none, pressed and selected.
 */
namespace Elvera
{
	public enum ButtonState
	{
		None,
		Pressed, 
		Selected
	}
}
