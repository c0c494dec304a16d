/*
 * Draws a WinForms button with its own rounded-rectangle look. Mouse and key handlers update the
 * Hovered and Pressed flags and then raise matching sync events, so paired controls can mirror
 * this button's state. OnPaint builds an outer and an inner path from the Corners and Sides
 * settings and paints three layers in order: the background gradient clipped to the inner path,
 * the border for the current state, and the image and text clipped to the inner path. Most layout
 * and state setters call Refresh, so a change repaints at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Elvera
{
    public class FlatSideButtonEx : Button
    {
        /// <summary>
        /// Shared signature for the sync events. Each one fires after the base handler has run and
        /// the local state has been updated.
        /// </summary>
        public delegate void SyncEvent(object sender, EventArgs e);
        public event SyncEvent syncHoverOn;
        public event SyncEvent syncHoverOff;
        public event SyncEvent syncPressedOn;
        public event SyncEvent syncPressedOff;
        public event SyncEvent syncFocusOn;
        public event SyncEvent syncFocusOff;

		/// <summary>
		/// Set from outside through ParentHovered. It gives the hover border without the control's
		/// own Hovered flag, but the background gradient checks only Hovered.
		/// </summary>
		private bool parentHovered;

		/// <summary>
		/// When set, OnPaint moves both paths one pixel left and widens them by one, so the left
		/// edge sits flush against a neighbouring control.
		/// </summary>
		private bool slider;
		private readonly Color LightColor1 = Color.FromArgb(242, 242, 242);
		private readonly Color DarkColor1 = Color.FromArgb(235, 235, 235);
		private readonly Color LightColor2 = Color.FromArgb(221, 221, 221);
		private readonly Color DarkColor2 = Color.FromArgb(209, 209, 209);
		private readonly Color HoverLightColor1 = Color.FromArgb(232, 246, 253);
		private readonly Color HoverDarkColor1 = Color.FromArgb(217, 240, 252);
		private readonly Color HoverLightColor2 = Color.FromArgb(190, 230, 253);
		private readonly Color HoverDarkColor2 = Color.FromArgb(169, 219, 246);
		private readonly Color PressedLightColor1 = Color.FromArgb(228, 243, 251);
		private readonly Color PressedDarkColor1 = Color.FromArgb(196, 229, 246);
		private readonly Color PressedLightColor2 = Color.FromArgb(152, 209, 239);
		private readonly Color PressedDarkColor2 = Color.FromArgb(114, 185, 223);
		private readonly Color normalBgColor1 = SystemColors.ControlLightLight;
		private readonly Color normalBgColor2 = SystemColors.Control;
		private readonly Color pressedBgColor1 = Color.FromArgb(251, 214, 120);
		private readonly Color pressedBgColor2 = Color.FromArgb(254, 226, 135);
		private readonly Color hoveredBgColor1 = Color.FromArgb(253, 226, 119);
		private readonly Color hoveredBgColor2 = Color.FromArgb(253, 251, 222);
		private readonly Pen normalInnerBrd = new Pen(Color.FromArgb(250, 250, 250));
		private readonly Pen normalOuterBrd = new Pen(Color.FromArgb(180, 180, 180));
		private readonly Pen hoveredInnerBrd = (Pen)Pens.WhiteSmoke.Clone();
		private readonly Pen hoveredOuterBrd = new Pen(Color.FromArgb(244, 208, 83));
		private readonly Pen pressedInnerBrd = new Pen(Color.FromArgb(245, 245, 245));
		private readonly Pen pressedOuterBrd = new Pen(Color.FromArgb(194, 118, 43));
		private readonly Color disabledOuterBrd = SystemColors.ActiveBorder;
		private Color _borderColor = SystemColors.ActiveBorder;
		private readonly SolidBrush triangleOuterBrush = new SolidBrush(Color.FromArgb(158, 158, 158));
		private readonly SolidBrush triangleInnerBrush = new SolidBrush(Color.FromArgb(180, 180, 180));
		private readonly Pen HoverBrdPen = new Pen(Color.FromArgb(60, 127, 177));
		private readonly Pen PressedInnerBrdPen = new Pen(Color.FromArgb(154, 186, 203));
		private readonly Pen PressedOuterBrdPen = new Pen(Color.FromArgb(44, 48, 139));
		private readonly Pen FocusedInnerBrdPen = new Pen(Color.FromArgb(72, 215, 251));
		private readonly Pen FocusedOuterBrdPen = new Pen(Color.FromArgb(60, 127, 177));
		/// <summary>
		/// Passed with sides to RoundedRectangle.makePath for both paths. It starts with all
		/// corners rounded.
		/// </summary>
		private RoundedRectangle.RectangleCorners corners = RoundedRectangle.RectangleCorners.All;
		private RoundedRectangle.RectangleSides sides;
		private ButtonState _buttonState = ButtonState.None;
		private ColorBlend _selectionBlend;
		/// <summary>
		/// Filled on first read by InterpolationColors and reused on every hover paint.
		/// </summary>
		private Color[] _interpolationColors;
		private Color[] _interpolationNotActiveColors;
		/// <summary>
		/// Grayscale matrix built once in the static constructor and shared by all instances for
		/// drawing disabled images.
		/// </summary>
		private static ColorMatrix _disabledMatrix;
		private bool _horizontalOrientation;
		/// <summary>
		/// -1 means the image position is computed automatically; any other value replaces one
		/// coordinate, which coordinate depending on HorizontalOrientation.
		/// </summary>
		private int _imageOffset = -1;
		/// <summary>
		/// Same -1 rule as _imageOffset, applied to the text position.
		/// </summary>
		private int _textOffset = -1;
		private IContainer components;
		/// <summary>
		/// A flags enum, so Pressed and Hovered can be set at the same time; drawBorderEx and
		/// selectBrush give Pressed priority.
		/// </summary>
		[Flags]
		public enum ButtonState
		{
			None = 0,
			Pressed = 1,
			Selected = 2,
			Hovered = 4
		}
		/// <summary>
		/// CustomInitPrec runs before InitializeComponent, so the style flags are set before the
		/// components container exists.
		/// </summary>
		public FlatSideButtonEx()
		{
			this.CustomInitPrec();
			this.InitializeComponent();
		}
		public FlatSideButtonEx(IContainer container)
		{
			this.CustomInitPrec();
            // Registering with the container makes the container dispose this button along with
            // its other components.
            container.Add(this);
			this.InitializeComponent();
		}
        private void CustomInitPrec()
        {
            // Clears these style bits and, on the next line, Opaque. A flat style with a
            // zero-width border leaves no default border around the custom drawing.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.DoubleBuffer,
                false);
            this.SetStyle(ControlStyles.Opaque, false);
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;
        }
        protected override void OnMouseEnter(EventArgs e)
		{
		    // A disabled button ignores the event completely: no state change, no base handling
		    // and no sync event.
		    if (!this.Enabled)
		    {
                return;
		    }

		    // Setting Hovered repaints at once, before base handlers and subscribers run, so they
		    // see the new state.
		    this.Hovered = true;
            base.OnMouseEnter(e);
			this.syncHoverOn?.Invoke(this, e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
		    if (!this.Enabled)
		    {
                return;
		    }

		    this.Hovered = false;
            base.OnMouseLeave(e);
			this.syncHoverOff?.Invoke(this, e);
		}
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
		    if (!this.Enabled)
		    {
                return;
		    }

		    this.Pressed = true;
            base.OnMouseDown(mevent);
			this.syncPressedOn?.Invoke(this, mevent);
		}
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
		    if (!this.Enabled)
		    {
                return;
		    }

		    this.Pressed = false;
            base.OnMouseUp(mevent);
			this.syncPressedOff?.Invoke(this, mevent);
		}
		protected override void OnKeyDown(KeyEventArgs kevent)
		{
		    if (!this.Enabled)
		    {
                return;
		    }

		    // Any key press counts as a press here, not only Space or Enter, and shows the pressed
		    // look until the key is released.
		    this.Pressed = true;
            base.OnKeyDown(kevent);
			this.syncPressedOn?.Invoke(this, kevent);
		}
		protected override void OnKeyUp(KeyEventArgs kevent)
		{
		    if (!this.Enabled)
		    {
                return;
		    }

		    this.Pressed = false;
            base.OnKeyUp(kevent);
			this.syncPressedOff?.Invoke(this, kevent);
		}
		protected override void OnGotFocus(EventArgs e)
		{
			// Unlike the mouse and key handlers, the focus handlers have no Enabled check and
			// always raise the sync event.
			base.OnGotFocus(e);
			this.syncFocusOn?.Invoke(this, e);
		}
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.syncFocusOff?.Invoke(this, e);
		}
		protected override void OnTabIndexChanged(EventArgs e)
		{
			base.OnTabIndexChanged(e);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			if (e == null)
			{
				return;
			}
			// Clears only the invalidated area with the system control colour before the rounded
			// shape is drawn over it.
			this.clearControl(e.Graphics, e.ClipRectangle);
			// Leaves one pixel clear at the top and two at the bottom. Worked example: a 100x30
			// button gives an outer rect at (0,1) sized 99x27 and an inner rect at (1,2) sized
			// 97x25.
			Rectangle rectangle = new Rectangle(0, 1, this.Width - 1, this.Height - 3);
			Rectangle outerRect = new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
			Rectangle innerRect = new Rectangle(rectangle.Left + 1, rectangle.Top + 1, rectangle.Width - 2, rectangle.Height - 2);
			if (this.slider)
			{
				// For the example above, the outer rect becomes x=-1 with width 100, so the left
				// rounded edge falls outside the control.
				innerRect.X--;
				innerRect.Width++;
				outerRect.X--;
				outerRect.Width++;
			}
			using (GraphicsPath outerPath = RoundedRectangle.makePath(outerRect, this.Corners, this.Sides))
			{
				using (GraphicsPath innerPath = RoundedRectangle.makePath(innerRect, this.Corners, this.Sides))
				{
					// Order matters: the border is drawn over the background, and the caption is
					// drawn last so the border cannot cover it.
					this.drawBackgroundEx(e.Graphics, innerPath, outerRect);
					this.drawBorderEx(e.Graphics, outerPath, innerPath, rectangle);
					this.drawCaption(e.Graphics, innerPath);
				}
			}
		}
		private void clearControl(Graphics g, Rectangle r)
		{
			g.FillRectangle(SystemBrushes.Control, r);
		}
		/// <summary>
		/// Chooses pens by priority: disabled, then pressed, then hovered (own or parent), then
		/// normal. Disabled and pressed states draw no inner line.
		/// </summary>
		private void drawBorderEx(Graphics g, GraphicsPath gpout, GraphicsPath gpin, Rectangle r)
		{
            Pen outerPen;
            Pen innerPen;

            if (!this.Enabled)
            {
                outerPen = this.normalOuterBrd;
                innerPen = null;
            }
            else if (this.Pressed)
            {
                innerPen = null;
                outerPen = this.pressedOuterBrd;
            }
            else if (this.Hovered || this.ParentHovered)
            {
                innerPen = this.hoveredInnerBrd;
                outerPen = this.hoveredOuterBrd;
            }
            else
            {
                innerPen = this.normalInnerBrd;
                outerPen = this.normalOuterBrd;
            }
            
            if (innerPen != null) g.DrawPath(innerPen, gpin);
            g.DrawPath(outerPen, gpout);
        }
        private void drawCaption(Graphics g, GraphicsPath gp)
        {
            SizeF stringSize = g.MeasureString(this.Text, this.Font);

            // Clipping to the inner path keeps the image and text inside the border.
            g.SetClip(gp);
            
            PointF imagePoint;
            PointF textPoint;
            
            if (this.Image != null)
            {
                Size imgSize = this.Image.Size;
                // In vertical layout, both image and text move right by 5% of the width.
                int shiftX = (int)(this.Width * 0.05f);
                int x;

                if (!_horizontalOrientation)
                {
                    // Example for vertical layout: width 100, height 80 and a 32x32 image give
                    // shiftX=5. The image lands at (39,12), with its bottom 4 px below the middle,
                    // and the text top lands at y=48.
                    imagePoint = new PointF((this.Width - imgSize.Width) / 2 + shiftX,
                        this._imageOffset == -1 ? this.Height / 2 - imgSize.Height + 4 : _imageOffset);
                    textPoint = new PointF((this.Width - stringSize.Width) / 2f + shiftX,
                        this._textOffset == -1 ? this.Height / 2 + 8 : _textOffset);
                }
                else
                {
                    // Centres image plus text as one block, with an 8 px gap between them.
                    // Example: width 120, a 16 px image and 56 px of text give x=24, so the text
                    // starts at 24+16+8=48.
                    x = (this.Width - imgSize.Width - (int)stringSize.Width) / 2;
                    imagePoint = new PointF(_imageOffset == -1 ? x : _imageOffset, (this.Height - imgSize.Height) / 2);
                    textPoint = new PointF(_textOffset == -1 ? x + imgSize.Width + 8 : _textOffset,
                        (this.Height - stringSize.Height) / 2f);
                }

                // The image is drawn at its native size; only its position comes from the layout
                // above.
                var imgArea = new Rectangle(Point.Round(imagePoint), new Size(this.Image.Width, this.Image.Height));

                if (this.Enabled)
                {
                    g.DrawImage(this.Image, imgArea);
                }
                else
                {
                    // The shared matrix sets each colour channel to 0.3R+0.59G+0.11B and scales
                    // alpha by 0.7, giving a faded gray image.
                    using var ia = new ImageAttributes();
                    ia.SetColorMatrix(_disabledMatrix);
                    g.DrawImage(this.Image, 
                        imgArea,
                        0, 0, imgArea.Width, imgArea.Height, 
                        GraphicsUnit.Pixel, 
                        ia);
                }
            }
            else
            {
                // With no image, the text is centred on both axes using its measured size.
                textPoint = new PointF((this.Width - stringSize.Width) / 2f, (this.Height - stringSize.Height) / 2f);
            }

            using Brush brush = Enabled ? new SolidBrush(this.ForeColor) : new SolidBrush(Color.DarkGray);
            g.DrawString(this.Text, this.Font, brush, textPoint);
            g.ResetClip();
        }
        /// <summary>
        /// Returns a new brush that the caller must dispose. Pressed beats hovered, and
        /// ParentHovered is not checked here.
        /// </summary>
        private Brush selectBrush(Rectangle r)
        {
            if (!this.Enabled)
            {
                return new SolidBrush(this.BackColor);
            }

            if (this.Pressed)
            {
                return new LinearGradientBrush(r, this.pressedBgColor1, this.pressedBgColor2,
                    LinearGradientMode.Vertical);
            }

            if (this.Hovered)
            {
                LinearGradientBrush brush = new LinearGradientBrush(r, this.hoveredBgColor1,
                    this.hoveredBgColor2, LinearGradientMode.Vertical);
                // The shared blend gets this button's colours again on each hover paint, so the
                // gradient follows SelectionBlend's seven positions instead of the plain
                // two-colour ramp.
                this.SelectionBlend.Colors = this.InterpolationColors;
                brush.InterpolationColors = this.SelectionBlend;
                return brush;
            }

            // A vertical brush starts with its first colour, so the normal look runs from Control
            // at the top to ControlLightLight at the bottom.
            return new LinearGradientBrush(r, this.normalBgColor2, this.normalBgColor1,
                LinearGradientMode.Vertical);
        }
        private void drawBackgroundEx(Graphics g, GraphicsPath gp, Rectangle r)
		{
			// The rectangle is filled but clipped to the inner path, so only the rounded interior
			// gets coloured.
			g.SetClip(gp);

			using (Brush myBrush = this.selectBrush(r))
			{
				g.FillRectangle(myBrush, r);
			}
			g.ResetClip();
		}

        public RoundedRectangle.RectangleCorners Corners
        {
            get => this.corners;
            set
            {
                this.corners = value;
                this.Refresh();
            }
        }

        public RoundedRectangle.RectangleSides Sides
        {
            get => this.sides;
            set
            {
                this.sides = value;
                this.Refresh();
            }
        }

        public bool ParentHovered
        {
            get => this.parentHovered;
            set
            {
                this.parentHovered = value;
                this.Refresh();
            }
        }

        public bool Hovered
        {
            // Reads only the Hovered bit of State and leaves Pressed untouched.
            get => (this.State & ButtonState.Hovered) == ButtonState.Hovered;
            set
            {
                if (value)
                {
                    this.State |= ButtonState.Hovered;
                }
                else
                {
                    // Clearing with the complement leaves the other flags as they were.
                    this.State &= ~ButtonState.Hovered;
                }

                this.Refresh();
            }
        }

        public bool Pressed
        {
            get => (this.State & ButtonState.Pressed) == ButtonState.Pressed;
            set
            {
                if (value)
                {
                    this.State |= ButtonState.Pressed;
                }
                else
                {
                    this.State &= ~ButtonState.Pressed;
                }

                this.Refresh();
            }
        }

        public bool Slider
        {
            get => this.slider;
            set
            {
                this.slider = value;
                this.Refresh();
            }
        }

        internal Color[] InterpolationColors
        {
            get
            {
                if (this._interpolationColors == null)
                {
                    this._interpolationColors = new[]
                    {
                        Color.FromArgb(253, 226, 119),
                        Color.FromArgb(253, 227, 124),
                        Color.FromArgb(253, 229, 133),
                        Color.FromArgb(253, 238, 164),
                        Color.FromArgb(253, 244, 192),
                        Color.FromArgb(253, 250, 214),
                        Color.FromArgb(253, 252, 224)
                    };
                }

                return this._interpolationColors;
            }
        }

        internal Color[] InterpolationNotActiveColors
        {
            get
            {
                if (this._interpolationNotActiveColors == null)
                {
                    this._interpolationNotActiveColors = new[]
                    {
                        Color.FromArgb(0, this.BackColor),
                        Color.FromArgb(83, this.BackColor),
                        Color.FromArgb(86, this.BackColor),
                        Color.FromArgb(90, this.BackColor),
                        Color.FromArgb(93, this.BackColor),
                        Color.FromArgb(96, this.BackColor),
                        Color.FromArgb(100, this.BackColor)
                    };
                }

                return this._interpolationNotActiveColors;
            }
        }

        /// <summary>
        /// Unlike the boolean wrappers, setting State directly does not repaint.
        /// </summary>
        public ButtonState State
        {
            get => this._buttonState;
            set => this._buttonState = value;
        }

        internal ColorBlend SelectionBlend
        {
            get
            {
                if (this._selectionBlend == null)
                {
                    // Seven positions that line up with the seven interpolation colours. 83% of
                    // the height keeps the first colour range, and the last 17% blends quickly
                    // toward the pale end.
                    this._selectionBlend = new ColorBlend(7) {Positions = new[] {0f, 0.83f, 0.86f, 0.9f, 0.93f, 0.96f, 1f}};
                }

                return this._selectionBlend;
            }
        }

        public Color BorderColor
        {
            get => this._borderColor;
            set => this._borderColor = value;
        }

        public bool HorizontalOrientation
        {
            get => this._horizontalOrientation;
            set
            {
                this._horizontalOrientation = value;
                this.Refresh();
            }
        }

        public int ImageOffset
        {
            get => this._imageOffset;
            set
            {
                this._imageOffset = value;
                this.Refresh();
            }
        }

        public int TextOffset
        {
            get => this._textOffset;
            set
            {
                this._textOffset = value;
                this.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        static FlatSideButtonEx()
		{
			// Row i gives input channel i's weight in each output channel. The first three rows
			// feed the same luminance weights into R, G and B, and row four scales alpha to 70%.
			float[][] matrix = new float[5][];
			matrix[0] = new float[] { 0.3f, 0.3f, 0.3f, 0f, 0f };
			matrix[1] = new float[] { 0.59f, 0.59f, 0.59f, 0f, 0f };
			matrix[2] = new float[] { 0.11f, 0.11f, 0.11f, 0f, 0f };
			matrix[3] = new float[] { 0f, 0f, 0f, 0.7f, 0f };
			matrix[4] = new float[] { 0f, 0f, 0f, 0f, 1f };
			_disabledMatrix = new ColorMatrix(matrix);
		}
	}
}
