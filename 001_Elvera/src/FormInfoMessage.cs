/*
 * Shows a top-most message window with an optional undo button. `ShowMessage` places the window
 * inside the given bounds, or inside the current screen, using offsets kept in application
 * settings. It closes any earlier message window, then shows the new one and starts the hide
 * timer. While the cursor is away, the timer counts down, fades the window and slides it toward
 * the edge it is anchored to, then closes it. Dragging the window, or moving it before the fade
 * starts, converts its position back into offsets and saves them, so the next message appears in
 * the same place.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Web;
using System.Xml.Linq;
using System.Net.Security;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;

namespace Elvera {
	public partial class FormInfoMessage : Form {
		/// <summary>
		/// Holds the most recent message; `FormClosing` clears it only when it still points to the
		/// closing form.
		/// </summary>
		public static FormInfoMessage _previousForm = null;
		private int _dir = 3;
		/// <summary>
		/// Ticks from 230 down to 201 only wait; below 200 the window fades and slides, and at 0 it
		/// closes.
		/// </summary>
		private int _counter = 230;
		private MethodInvoker _undoInvoker;
		private Rectangle _windowBounds;
		private bool _dragging;
		private Point _oldPos;
		private int _savedTop;
		private int _savedLeft;

		internal FormInfoMessage() {
			InitializeComponent();
		}

		private void UpdatePosition() {
			int offsetX = Properties.Settings.Default.FormInfoMessageHorisontalOffsetFromCenter;
			int offsetY = Properties.Settings.Default.FormInfoMessageVerticalOffset;
			// Centers the window and then shifts it: for bounds Left 0, Width 1000, form width 366
			// and offset 20, this gives 0 + 317 + 20 = 337.
			offsetX = _windowBounds.Left + (_windowBounds.Width - Width) / 2 + offsetX;
			if (offsetX < _windowBounds.Left) {
				offsetX = _windowBounds.Left;
			}
			if (offsetX + Width > _windowBounds.Right) {
				offsetX = _windowBounds.Right - Width;
			}
			// A positive offset is measured down from the top edge and the fade slides upward;
			// zero or a negative offset is measured from the bottom edge and the fade slides
			// downward.
			if (offsetY > 0) {
				offsetY = _windowBounds.Top + offsetY;
				_dir = -3;
			} else {
				offsetY = _windowBounds.Bottom - Height + offsetY;
				_dir = 3;
			}
			if (offsetY < _windowBounds.Top + 1) {
				offsetY = _windowBounds.Top + 1;
			}
			if (offsetY < 1) {
				offsetY = 1;
			}
			if (offsetY + Height > _windowBounds.Bottom - 1) {
				offsetY = _windowBounds.Bottom - 1 - Height;
			}
			Left = offsetX;
			Top = offsetY;
			_savedLeft = offsetX;
			_savedTop = offsetY;
		}

		public static void ShowMessage(string message, MethodInvoker undoInvoker) {
			ShowMessage(message, undoInvoker, null);
		}

		public static void ShowMessage(string message, MethodInvoker undoInvoker, Rectangle? windowBounds) {
			FormInfoMessage form = new FormInfoMessage();
			form._undoInvoker = undoInvoker;
			if (undoInvoker == null) {
				form.buttonUndo.Visible = false;
			}
			if (windowBounds.HasValue) {
				float dpiX = 96;
				float dpiY = 96;
				using (Graphics g = form.CreateGraphics()) {
					dpiX = g.DpiX;
					dpiY = g.DpiY;
				}
				// Incoming bounds are in points, 72 per inch; at 96 dpi a left of 72 becomes 96
				// pixels.
				form._windowBounds = new Rectangle(
					(int)(windowBounds.Value.Left * dpiX / 72),
					(int)(windowBounds.Value.Top * dpiY / 72),
					(int)(windowBounds.Value.Width * dpiX / 72),
					(int)(windowBounds.Value.Height * dpiY / 72));
			} else {
				form._windowBounds = Screen.FromControl(form).Bounds;
			}
			form.UpdatePosition();
			form.LabelMessage.Text = message;

			if (_previousForm != null) {
				_previousForm.Close();
			}
			_previousForm = form;
			form.Show();
			form.TimerHide.Start();
		}

		private void TimerHide_Tick(object sender, EventArgs e) {
			// Hovering restores full opacity but does not reset the counter, so the fade resumes
			// where it stopped.
			if (!DesktopBounds.Contains(Cursor.Position)) {
				_counter--;
				if (_counter < 200) {
					// At counter 199 this gives 0.95, and at 180 it gives 0.
					Opacity = 1 - (200 - _counter)*0.05;
					Top += _dir;
					if (_counter <= 0) {
						TimerHide.Stop();
						Close();
					}
				}
			} else {
				Opacity = 1;
			}
		}

		private void buttonUndo_Click(object sender, EventArgs e) {
			if (_undoInvoker != null) {
				_undoInvoker();
			}
			Close();
		}

		private void FormInfoMessage_MouseEnter(object sender, EventArgs e) {
			Opacity = 1;
		}

		private void FormInfoMessage_MouseLeave(object sender, EventArgs e) {
		}

		private void FormInfoMessage_FormClosing(object sender, FormClosingEventArgs e) {
			if (_previousForm == this) {
				_previousForm = null;
			}
		}

		private void FormInfoMessage_MouseDown(object sender, MouseEventArgs e) {
			_dragging = true;
			_oldPos = PointToScreen(new Point(e.X, e.Y));
		}

		private void FormInfoMessage_MouseUp(object sender, MouseEventArgs e) {
			_dragging = false;
			_savedTop = Top;
			_savedLeft = Left;
			SavePosition();
		}

		private void FormInfoMessage_MouseMove(object sender, MouseEventArgs e) {
			if (_dragging) {
				Point pos = PointToScreen(new Point(e.X, e.Y));
				Top += pos.Y - _oldPos.Y;
				Left += pos.X - _oldPos.X;
				_oldPos = pos;
			}
		}

		private void FormInfoMessage_Move(object sender, EventArgs e) {
			// Only moves made before the fade starts are saved, so the automatic slide from the
			// timer does not change the stored offsets.
			if (_counter > 200) {
				_savedTop = Top;
				_savedLeft = Left;
				SavePosition();
			}
		}

		private void SavePosition() {
			int offsetX = _savedLeft - _windowBounds.Left - (_windowBounds.Width - Width) / 2;
			int offsetY = 0;
			// This keeps whichever edge is nearer: with bounds Top 0 and Bottom 800, height 87 and
			// top 700, the offset becomes 700 + 87 - 800 = -13, which `UpdatePosition` turns back
			// into 800 - 87 - 13 = 700.
			if (_savedTop - _windowBounds.Top < (_windowBounds.Bottom - (_savedTop + Height))) {
				offsetY = _savedTop - _windowBounds.Top;
			} else {
				offsetY = _savedTop + Height - _windowBounds.Bottom;
			}
			// Settings are written only when an offset actually changes.
			if (Properties.Settings.Default.FormInfoMessageHorisontalOffsetFromCenter != offsetX ||
				Properties.Settings.Default.FormInfoMessageVerticalOffset != offsetY) {
				Properties.Settings.Default.FormInfoMessageHorisontalOffsetFromCenter = offsetX;
				Properties.Settings.Default.FormInfoMessageVerticalOffset = offsetY;
				Properties.Settings.Default.Save();
			}
		}
	}
}
