namespace Elvera
{
    /// <summary>
    /// The flat button of the mistake list and the info message: FlatSideButtonEx's look, with its
    /// state set through the top-level Elvera.ButtonState the designers use.
    /// </summary>
    public class OfficeButton : FlatSideButtonEx
    {
        /// <summary>
        /// Maps onto the drawing state's Pressed and Selected bits (same values, None=0, Pressed=1,
        /// Selected=2); the Hovered bit is left as the mouse set it.
        /// </summary>
        public new Elvera.ButtonState ButtonState
        {
            get
            {
                if (this.Pressed)
                {
                    return Elvera.ButtonState.Pressed;
                }
                return (this.State & FlatSideButtonEx.ButtonState.Selected) != 0 ? Elvera.ButtonState.Selected : Elvera.ButtonState.None;
            }
            set
            {
                this.State = (this.State & FlatSideButtonEx.ButtonState.Hovered) | (FlatSideButtonEx.ButtonState)value;
                this.Refresh();
            }
        }
    }
}
