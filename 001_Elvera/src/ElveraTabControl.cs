using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// A tab control that paints each tab's background itself and leaves the text to the
    /// PaintTabText handler (SpellcheckControl draws the caption and the count badge there).
    /// </summary>
    public class ElveraTabControl : TabControl
    {
        public event EventHandler<XPaintTabTextEventArgs> PaintTabText;

        public ElveraTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The selected tab blends with its page; the others keep the control colour.
            Color back = e.Index == SelectedIndex ? SystemColors.ControlLightLight : SystemColors.Control;
            using (Brush b = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(b, e.Bounds);
            }
            base.OnDrawItem(e);
            if (PaintTabText != null)
                PaintTabText(this, new XPaintTabTextEventArgs(e.Graphics, e.Index));
        }
    }
}
