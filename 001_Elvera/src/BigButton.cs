/*
 * Makes a user control act as one large clickable button. Its header label, comment label and
 * arrow picture all send their mouse events to the same handlers as the control itself. Hovering
 * sets `_focused`, which picks a highlight background. Pressing paints a stronger color. Releasing
 * restores the hover or normal color and raises `ButtonClick`.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using System.Net.Security;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;

namespace Elvera {
	[DefaultEvent("ButtonClick")]
	public partial class BigButton : UserControl {
		private bool _focused = false;
		private string _headerText = "";
		private string _commentText = "";

		public BigButton() {
			InitializeComponent();
		}

		/// <summary>
		/// The arrow picture box is recolored together with the control because the designer gives
		/// it its own fixed background color.
		/// </summary>
		private void UpdateBackground() {
			if (_focused) {
				BackColor = SystemColors.GradientInactiveCaption;
				pictureBoxArrow.BackColor = SystemColors.GradientInactiveCaption;
			} else {
				BackColor = SystemColors.ControlLightLight;
				pictureBoxArrow.BackColor = SystemColors.ControlLightLight;
			}
		}

		private void BigButton_MouseEnter(object sender, EventArgs e) {
			_focused = true;
			UpdateBackground();
		}

		private void BigButton_MouseLeave(object sender, EventArgs e) {
			_focused = false;
			UpdateBackground();
		}

		public string HeaderText {
			get { return _headerText; }
			// A null value is stored and returned by the getter, but the label keeps its previous
			// text.
			set {
				_headerText = value;
				if (_headerText != null) {
					labelHeader.Text = _headerText;
				}
			}
		}

		public string CommentText {
			get { return _commentText; }
			set {
				_commentText = value;
				if (_commentText != null) {
					labelComment.Text = _commentText;
				}
			}
		}

		public event EventHandler ButtonClick;

		private void BigButton_MouseDown(object sender, MouseEventArgs e) {
			BackColor = SystemColors.GradientActiveCaption;
			pictureBoxArrow.BackColor = SystemColors.GradientActiveCaption;
		}

		private void BigButton_MouseUp(object sender, MouseEventArgs e) {
			UpdateBackground();
			if (ButtonClick != null) {
				ButtonClick(this, EventArgs.Empty);
			}
		}
	}
}
