/*
 * Builds a split button from two FlatSideButtonEx children. The left one shows the caption and
 * icon of the selected record, and the right one opens a context menu holding the other record.
 * Two ControlRecord entries hold the captions, icons and activation handlers. The selection field
 * picks the record shown on the left, and getHiddenIndex gives the other one. Every text or icon
 * setter writes into a record and then calls updateButtons, which refreshes both the left button
 * and the menu. Hover and enabled state are copied to both children so the pair behaves like one
 * control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Elvera.Properties;

namespace Elvera
{
    public class OfficeButtonWithDropDown : UserControl
    {
        #region Constants

        /// <summary>
        /// showMenu uses these bounds: a control strictly taller than 40 and shorter than 128
        /// pixels passes its own height to the menu, and any other height gives the menu 300.
        /// </summary>
        private const int LOW_HEIGHT_BOUND = 40;
        private const int UPPER_HEIGHT_BOUND = 128;
        private const int DEFAULT_MENU_HEIGHT = 300;

        #endregion

        public delegate void UserClickEvent(object o, EventArgs e);

        /// <summary>
        /// Raised through the first record's handler, onActivateFirst.
        /// </summary>
        public event UserClickEvent MainButtonClick;

        /// <summary>
        /// Raised by the second record's handler and by a click on any menu item.
        /// </summary>
        public event UserClickEvent ButtonInDropDownClick;

        /// <summary>
        /// Order matters here: InitializeComponent creates the children that the later lines
        /// subscribe to, and createMenu must run before updateButtons, because updateButtons
        /// removes menu item 0 and would fail on a null or empty menu.
        /// </summary>
        public OfficeButtonWithDropDown()
        {
            InitializeComponent();
            initButtons();

            fsLeftButton.syncHoverOn += syncHoverHandlerOn;
            fsLeftButton.syncHoverOff += syncHoverHandlerOff;

            fsRightButton.syncHoverOn += syncHoverHandlerOn;
            fsRightButton.syncHoverOff += syncHoverHandlerOff;


            popupMenu = createMenu();

            fsRightButton.Click += showMenu;
            fsLeftButton.Click += buttonClicked;

            isFocused = Focused;

            updateButtons();
        }

        #region Class members
        /// <summary>
        /// Its values equal the ControlIdx values, so casting a selection to int indexes records
        /// directly; the field starts at First, which is 0.
        /// </summary>
        private enum SelectedButton
        {
            First = (int)ControlIdx.First,
            Second = (int)ControlIdx.Second
        }

        private enum ControlIdx
        {
            /// <summary>
            /// Active is an alias of First, so both equal 0.
            /// </summary>
            Active = ControlIdx.First,
            First = 0,
            Second = 1
        }

        /// <summary>
        /// Index 0 is the first record and index 1 the second; each entry gets its own bitmap made
        /// from a system icon.
        /// </summary>
        private ControlRecord[] records = { new ControlRecord( "Execute...",
                                                               SystemIcons.Hand.ToBitmap() ),
                                            new ControlRecord( "Cancel",
                                                               SystemIcons.Information.ToBitmap() )
                                          };

        private SelectedButton selection;


        /// <summary>
        /// Pairs a caption and an icon with an activation event. Invoke raises onActivate only when
        /// it has subscribers, so a record with no handler ignores the call.
        /// </summary>
        private class ControlRecord
        {
            private string caption;
            private Bitmap icon;
            public delegate void ActivateDelegate(object o, EventArgs e);
            public event ActivateDelegate onActivate;

            public ControlRecord(string cap, Bitmap icn)
            {
                caption = cap;
                icon = icn;
            }

            public void Invoke(object o, EventArgs e)
            {
                if (onActivate != null)
                    onActivate(o, e);
            }

            public string Caption
            {
                get
                {
                    return caption;
                }

                set
                {
                    caption = value;
                }
            }

            public Bitmap Icon
            {
                get
                {
                    return icon;
                }

                set
                {
                    icon = value;
                }
            }
        }
        #endregion

        #region Private data

        private int getSelectedIndex()
        {
            return (int)selection;
        }

        /// <summary>
        /// Returns whichever index is not selected: First gives 1, and Second gives 0.
        /// </summary>
        private int getHiddenIndex()
        {
            return ((selection == SelectedButton.First) ? (int)ControlIdx.Second : (int)ControlIdx.First);
        }

        /// <summary>
        /// When either child reports hover, ParentHovered is set on both so the two halves draw
        /// hovered together.
        /// </summary>
        private void syncHoverHandlerOn(object o, EventArgs e)
        {
            fsLeftButton.ParentHovered = true;
            fsRightButton.ParentHovered = true;
        }

        private void syncHoverHandlerOff(object o, EventArgs e)
        {
            fsLeftButton.ParentHovered = false;
            fsRightButton.ParentHovered = false;
        }

        /// <summary>
        /// Created once in the constructor and reused by every showMenu call.
        /// </summary>
        ContextMenuStrip popupMenu;

        /// <summary>
        /// A left-button click runs the selected record's handler; with selection at First, that is
        /// onActivateFirst and then MainButtonClick.
        /// </summary>
        private void buttonClicked(object o, EventArgs e)
        {
            records[(int)selection].Invoke(o, e);
        }

        /// <summary>
        /// Builds the menu with a single item for the hidden record, and updateButtons relies on
        /// that item sitting at index 0. A click on any item goes to onActivateSecond.
        /// </summary>
        ContextMenuStrip createMenu()
        {
            ContextMenuStrip rc = new ContextMenuStrip();

            rc.BackColor = SystemColors.ControlLightLight;
            rc.AutoSize = true;

            int idx = getHiddenIndex();

            rc.Items.Add(records[idx].Caption, records[idx].Icon);

            rc.ItemClicked += onActivateSecond;

            return rc;
        }

        /// <summary>
        /// Opens the menu just below the control, at (0, Height) in control coordinates, as wide as
        /// the control. At the designer size of 123x66 the menu is 123 wide and 66 high; a height
        /// of exactly 40 or 128 falls outside the open range and gives 300.
        /// </summary>
        void showMenu(object o, EventArgs e)
        {
            Point p = new Point(0, Height);

            popupMenu.Width = Width;
            
            if (Height > LOW_HEIGHT_BOUND && Height < UPPER_HEIGHT_BOUND)
                popupMenu.Height = Height;
            else
                popupMenu.Height = DEFAULT_MENU_HEIGHT;

            popupMenu.Show(this, p);
        }

        private void onActivateFirst(object o, EventArgs e)
        {
            if (MainButtonClick != null)
                MainButtonClick(o, e);
        }

        private void onActivateSecond(object o, EventArgs e)
        {
            if (ButtonInDropDownClick != null)
                ButtonInDropDownClick(o, e);
        }

        /// <summary>
        /// Copies the enabled state to both children and repaints them at once;
        /// base.OnEnabledChanged raises EnabledChanged, so the handler added in initButtons also
        /// runs, before these lines.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            fsLeftButton.Enabled = Enabled;
            fsRightButton.Enabled = Enabled;
            fsLeftButton.Refresh();
            fsRightButton.Refresh();
        }

        /// <summary>
        /// Connects record 0 to onActivateFirst and record 1 to onActivateSecond.
        /// </summary>
        private void initButtons()
        {
            records[(int)ControlIdx.First].onActivate += onActivateFirst;
            records[(int)ControlIdx.Second].onActivate += onActivateSecond;
            EnabledChanged += OfficeButtonWithDropDown_EnabledChanged;
        }

        private void OfficeButtonWithDropDown_EnabledChanged(object sender, EventArgs e)
        {
            fsLeftButton.Enabled = fsRightButton.Enabled = Enabled;
        }

        /// <summary>
        /// Puts the selected record on the left button and replaces the menu's only item with the
        /// hidden record; removing before adding keeps the menu at exactly one item.
        /// </summary>
        private void updateButtons()
        {
            int idx = (int)selection;
            int nidx = getHiddenIndex();

            fsLeftButton.Text = records[idx].Caption;
            fsLeftButton.Image = records[idx].Icon;

            popupMenu.Items.RemoveAt(0);
            popupMenu.Items.Add(records[nidx].Caption, records[nidx].Icon);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private FlatSideButtonEx flatSideButton1;
        private FlatSideButtonEx fsLeftButton;
        private FlatSideButtonEx fsRightButton;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // popupMenu is not part of components, so it is disposed on its own here.
            if (disposing && popupMenu != null)
                popupMenu.Dispose();
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.fsLeftButton = new Elvera.FlatSideButtonEx( this.components );
            this.fsRightButton = new Elvera.FlatSideButtonEx( this.components );
            this.flatSideButton1 = new Elvera.FlatSideButtonEx( this.components );
            this.SuspendLayout();
            // 
            // fsLeftButton
            // 
            this.fsLeftButton.AutoSize = true;
            this.fsLeftButton.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.fsLeftButton.Corners = Elvera.RoundedRectangle.RectangleCorners.Left;
            this.fsLeftButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fsLeftButton.FlatAppearance.BorderSize = 0;
            this.fsLeftButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fsLeftButton.HorizontalOrientation = false;
            this.fsLeftButton.Hovered = false;
            this.fsLeftButton.ImageOffset = -1;
            this.fsLeftButton.Location = new System.Drawing.Point(0, 0);
            this.fsLeftButton.Margin = new System.Windows.Forms.Padding(2);
            this.fsLeftButton.Name = "fsLeftButton";
            this.fsLeftButton.ParentHovered = false;
            this.fsLeftButton.Pressed = false;
            this.fsLeftButton.Sides = Elvera.RoundedRectangle.RectangleSides.All;
            this.fsLeftButton.Size = new System.Drawing.Size(101, 66);
            this.fsLeftButton.Slider = false;
            this.fsLeftButton.State = Elvera.FlatSideButtonEx.ButtonState.None;
            this.fsLeftButton.TabIndex = 2;
            this.fsLeftButton.TextOffset = -1;
            this.fsLeftButton.UseVisualStyleBackColor = true;
            // 
            // fsRightButton
            // 
            this.fsRightButton.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.fsRightButton.Corners = Elvera.RoundedRectangle.RectangleCorners.Right;
            this.fsRightButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.fsRightButton.FlatAppearance.BorderSize = 0;
            this.fsRightButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fsRightButton.HorizontalOrientation = false;
            this.fsRightButton.Hovered = false;
            this.fsRightButton.Image = global::Elvera.Properties.Resources.DropDownTriangle;
            this.fsRightButton.ImageOffset = -1;
            this.fsRightButton.Location = new System.Drawing.Point(101, 0);
            this.fsRightButton.Margin = new System.Windows.Forms.Padding(2);
            this.fsRightButton.Name = "fsRightButton";
            this.fsRightButton.ParentHovered = false;
            this.fsRightButton.Pressed = false;
            this.fsRightButton.Sides = Elvera.RoundedRectangle.RectangleSides.Right;
            this.fsRightButton.Size = new System.Drawing.Size(22, 66);
            this.fsRightButton.Slider = true;
            this.fsRightButton.State = Elvera.FlatSideButtonEx.ButtonState.None;
            this.fsRightButton.TabIndex = 3;
            this.fsRightButton.TextOffset = -1;
            this.fsRightButton.UseVisualStyleBackColor = true;
            // 
            // flatSideButton1
            // 
            this.flatSideButton1.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.flatSideButton1.Corners = Elvera.RoundedRectangle.RectangleCorners.All;
            this.flatSideButton1.FlatAppearance.BorderSize = 0;
            this.flatSideButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.flatSideButton1.HorizontalOrientation = false;
            this.flatSideButton1.Hovered = false;
            this.flatSideButton1.ImageOffset = -1;
            this.flatSideButton1.Location = new System.Drawing.Point(0, 0);
            this.flatSideButton1.Name = "flatSideButton1";
            this.flatSideButton1.ParentHovered = false;
            this.flatSideButton1.Pressed = false;
            this.flatSideButton1.Sides = Elvera.RoundedRectangle.RectangleSides.All;
            this.flatSideButton1.Size = new System.Drawing.Size(75, 23);
            this.flatSideButton1.Slider = false;
            this.flatSideButton1.State = Elvera.FlatSideButtonEx.ButtonState.None;
            this.flatSideButton1.TabIndex = 0;
            this.flatSideButton1.TextOffset = -1;
            // 
            // OfficeButtonWithDropDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.fsLeftButton );
            this.Controls.Add( this.fsRightButton );
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "OfficeButtonWithDropDown";
            this.Size = new System.Drawing.Size(123, 66);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private bool isFocused;

        public Bitmap ActiveButtonBitmap
        {
            get
            {
                return records[getSelectedIndex()].Icon;
            }

            // Stores the icon in the selected record, then updateButtons shows it on the left
            // button.
            set
            {
                records[getSelectedIndex()].Icon = value;
                updateButtons();
            }
        }

        public Bitmap HiddenButtonBitmap
        {
            get
            {
                return records[getHiddenIndex()].Icon;
            }

            // The hidden icon appears only on the menu item, which updateButtons rebuilds.
            set
            {
                records[getHiddenIndex()].Icon = value;
                updateButtons();
            }
        }

        public string ActiveButtonText
        {
            get
            {
                return records[getSelectedIndex()].Caption;
            }

            set
            {
                records[getSelectedIndex()].Caption = value;
                updateButtons();
            }
        }

        public string HiddenButtonText
        {
            get
            {
                return records[getHiddenIndex()].Caption;
            }

            set
            {
                // The new caption reaches the user through the menu item that updateButtons
                // re-adds.
                records[getHiddenIndex()].Caption = value;
                updateButtons();
            }
        }

        public bool HorizontalOrientation
        {
            get
            {
                return fsLeftButton.HorizontalOrientation;
            }

            set
            {
                fsLeftButton.HorizontalOrientation = value;
            }
        }

        /// <summary>
        /// The offset applies only to the left button; Refresh repaints the control together with
        /// its children.
        /// </summary>
        public int ImageOffset
        {
            get
            {
                return fsLeftButton.ImageOffset;
            }

            set
            {
                fsLeftButton.ImageOffset = value;
                this.Refresh();
            }
        }

        public int TextOffset
        {
            get
            {
                return fsLeftButton.TextOffset;
            }

            set
            {
                fsLeftButton.TextOffset = value;
                this.Refresh();
            }
        }
    }
}
