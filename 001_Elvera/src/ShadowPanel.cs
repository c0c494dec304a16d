/*
 * Paints the whole panel itself. Each property setter stores its value and calls Invalidate, so a
 * change shows on the next paint. OnPaint builds one rounded path from RoundedRectangle.Create
 * with radius 3. It fills that path with PanelColor and then draws its outline in BorderColor.
 * When DropsShadow is set, a translucent copy of the path, shifted by ShadowSize, is filled first,
 * so the panel covers all of it except the offset strip.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elvera
{
    /// <summary>
    /// A panel filled with PanelColor inside a rounded BorderColor outline. With DropsShadow the
    /// outline shrinks by ShadowSize and a translucent shadow is drawn below and to the right of it.
    /// </summary>
    public class ShadowPanel : Panel
    {
        private const int ShadowSize = 5;
        private const int Radius = 3;
        private Color _borderColor = SystemColors.WindowFrame;
        private Color _panelColor = SystemColors.ControlLightLight;
        private bool _dropsShadow;

        public ShadowPanel()
        {
            // ResizeRedraw repaints the whole outline after every resize rather than only the
            // newly exposed area, and double buffering keeps the repaint from flickering.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; Invalidate(); }
        }

        public Color PanelColor
        {
            get { return _panelColor; }
            set { _panelColor = value; Invalidate(); }
        }

        public bool DropsShadow
        {
            get { return _dropsShadow; }
            set { _dropsShadow = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Using Width-1 and Height-1 keeps the one-pixel outline's right and bottom edges
            // inside the client area.
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            if (_dropsShadow)
            {
                // For example, a 100×50 panel gives r = 99×49, which shrinks to 94×44. The shadow
                // has the same size at (5,5), so a 5-pixel strip of it shows on the right and
                // bottom.
                r.Width -= ShadowSize;
                r.Height -= ShadowSize;
                // The shadow is black at alpha 60. It is filled before the panel so that the panel
                // paints over it.
                using (GraphicsPath shadow = RoundedRectangle.Create(r.X + ShadowSize, r.Y + ShadowSize, r.Width, r.Height, Radius))
                using (Brush b = new SolidBrush(Color.FromArgb(60, Color.Black)))
                {
                    e.Graphics.FillPath(b, shadow);
                }
            }
            using (GraphicsPath p = RoundedRectangle.Create(r, Radius))
            {
                using (Brush b = new SolidBrush(_panelColor))
                {
                    e.Graphics.FillPath(b, p);
                }
                using (Pen pen = new Pen(_borderColor))
                {
                    e.Graphics.DrawPath(pen, p);
                }
            }
        }
    }
}
