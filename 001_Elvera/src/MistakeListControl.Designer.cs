namespace Elvera
{
    partial class MistakeListControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.buttonReviewChange = new Elvera.OfficeButton();
            this.buttonIgnore = new Elvera.OfficeButton();
            this.buttonPrevious = new Elvera.OfficeButton();
            this.buttonNext = new Elvera.OfficeButton();
            this.textBoxCaption = new System.Windows.Forms.TextBox();
            this.bindingSourceMistake = new System.Windows.Forms.BindingSource(this.components);
            this.panelMistakeType = new System.Windows.Forms.Panel();
            this.panelIgnoreMistakesByType = new System.Windows.Forms.Panel();
            this.buttonIgnoreMistakesType = new Elvera.OfficeButton();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelExplanation = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabelShowDetails = new System.Windows.Forms.LinkLabel();
            this.browserDescription = new Elvera.Browser();
            this.panelSpellingDetails = new System.Windows.Forms.Panel();
            this.panelReplacements = new System.Windows.Forms.Panel();
            this.labelSuggestedCorrections = new System.Windows.Forms.Label();
            this.textBoxIncorrectText = new System.Windows.Forms.TextBox();
            this.labelIncorrect = new System.Windows.Forms.Label();
            this.timerHideDropDown = new System.Windows.Forms.Timer(this.components);
            this.panelDetails = new System.Windows.Forms.Panel();
            this.panelReviewMistakes = new System.Windows.Forms.Panel();
            this.radioButtonByType = new System.Windows.Forms.RadioButton();
            this.radioButtonByOrder = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.panelViewMistake = new System.Windows.Forms.Panel();
            this.panelDropDown = new Elvera.ShadowPanel();
            this.mistakeTypesControlByType = new Elvera.MistakeTypesControl();
            this.labelMistakeType = new System.Windows.Forms.Label();
            this.buttonMistakeType = new System.Windows.Forms.Button();
            this.panelInfoMessage = new System.Windows.Forms.Panel();
            this.panelMistakeTypesLastMistake = new System.Windows.Forms.Panel();
            this.mistakeTypesControlLastMistake = new Elvera.MistakeTypesControl();
            this.panelInfoMessageTop = new System.Windows.Forms.Panel();
            this.buttonUndo = new Elvera.OfficeButton();
            this.textBoxInfoMessage = new System.Windows.Forms.TextBox();
            this.panelCaption = new System.Windows.Forms.Panel();
            this.panelMistakeTypesList = new System.Windows.Forms.Panel();
            this.mistakeTypesControlBigList = new Elvera.MistakeTypesControl();
            this.panelSelectMistakeType = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.timerCheckReviewNeeded = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMistake)).BeginInit();
            this.panelIgnoreMistakesByType.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelExplanation.SuspendLayout();
            this.panelSpellingDetails.SuspendLayout();
            this.panelDetails.SuspendLayout();
            this.panelReviewMistakes.SuspendLayout();
            this.panelViewMistake.SuspendLayout();
            this.panelDropDown.SuspendLayout();
            this.panelInfoMessage.SuspendLayout();
            this.panelMistakeTypesLastMistake.SuspendLayout();
            this.panelInfoMessageTop.SuspendLayout();
            this.panelCaption.SuspendLayout();
            this.panelMistakeTypesList.SuspendLayout();
            this.panelSelectMistakeType.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelButtons
            // 
            this.tableLayoutPanelButtons.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tableLayoutPanelButtons.ColumnCount = 4;
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanelButtons.Controls.Add(this.buttonReviewChange, 0, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonIgnore, 1, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonPrevious, 2, 0);
            this.tableLayoutPanelButtons.Controls.Add(this.buttonNext, 3, 0);
            this.tableLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelButtons.Location = new System.Drawing.Point(4, 10);
            this.tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            this.tableLayoutPanelButtons.RowCount = 1;
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelButtons.Size = new System.Drawing.Size(318, 50);
            this.tableLayoutPanelButtons.TabIndex = 24;
            this.tableLayoutPanelButtons.SizeChanged += new System.EventHandler(this.tableLayoutPanelButtons_SizeChanged);
            // 
            // buttonReviewChange
            // 
            this.buttonReviewChange.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonReviewChange.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonReviewChange.ButtonState = Elvera.ButtonState.None;
            this.buttonReviewChange.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonReviewChange.Enabled = false;
            this.buttonReviewChange.FlatAppearance.BorderSize = 0;
            this.buttonReviewChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonReviewChange.HorizontalOrientation = false;
            this.buttonReviewChange.Image = Elvera.Properties.Resources.review;
            this.buttonReviewChange.ImageOffset = 4;
            this.buttonReviewChange.Location = new System.Drawing.Point(3, 3);
            this.buttonReviewChange.Name = "buttonReviewChange";
            this.buttonReviewChange.Size = new System.Drawing.Size(73, 44);
            this.buttonReviewChange.TabIndex = 12;
            this.buttonReviewChange.Text = "Review";
            this.buttonReviewChange.TextOffset = 27;
            this.buttonReviewChange.UseVisualStyleBackColor = false;
            this.buttonReviewChange.Click += new System.EventHandler(this.buttonReviewChange_Click);
            // 
            // buttonIgnore
            // 
            this.buttonIgnore.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonIgnore.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonIgnore.ButtonState = Elvera.ButtonState.None;
            this.buttonIgnore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonIgnore.FlatAppearance.BorderSize = 0;
            this.buttonIgnore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonIgnore.HorizontalOrientation = false;
            this.buttonIgnore.Image = Elvera.Properties.Resources.ignore;
            this.buttonIgnore.ImageOffset = 4;
            this.buttonIgnore.Location = new System.Drawing.Point(82, 3);
            this.buttonIgnore.Name = "buttonIgnore";
            this.buttonIgnore.Size = new System.Drawing.Size(73, 44);
            this.buttonIgnore.TabIndex = 11;
            this.buttonIgnore.Text = "Ignore";
            this.buttonIgnore.TextOffset = 27;
            this.buttonIgnore.UseVisualStyleBackColor = false;
            this.buttonIgnore.Click += new System.EventHandler(this.buttonIgnore_Click);
            // 
            // buttonPrevious
            // 
            this.buttonPrevious.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonPrevious.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonPrevious.ButtonState = Elvera.ButtonState.None;
            this.buttonPrevious.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonPrevious.FlatAppearance.BorderSize = 0;
            this.buttonPrevious.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPrevious.HorizontalOrientation = false;
            this.buttonPrevious.Image = Elvera.Properties.Resources.left;
            this.buttonPrevious.ImageOffset = 4;
            this.buttonPrevious.Location = new System.Drawing.Point(161, 3);
            this.buttonPrevious.Name = "buttonPrevious";
            this.buttonPrevious.Size = new System.Drawing.Size(73, 44);
            this.buttonPrevious.TabIndex = 10;
            this.buttonPrevious.Text = "Previous";
            this.buttonPrevious.TextOffset = 27;
            this.buttonPrevious.UseVisualStyleBackColor = false;
            this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonNext.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonNext.ButtonState = Elvera.ButtonState.None;
            this.buttonNext.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonNext.FlatAppearance.BorderSize = 0;
            this.buttonNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonNext.HorizontalOrientation = false;
            this.buttonNext.Image = Elvera.Properties.Resources.right;
            this.buttonNext.ImageOffset = 4;
            this.buttonNext.Location = new System.Drawing.Point(240, 3);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 44);
            this.buttonNext.TabIndex = 9;
            this.buttonNext.Text = "Next";
            this.buttonNext.TextOffset = 27;
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // textBoxCaption
            // 
            this.textBoxCaption.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBoxCaption.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxCaption.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceMistake, "Caption", true));
            this.textBoxCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxCaption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.textBoxCaption.Location = new System.Drawing.Point(9, 3);
            this.textBoxCaption.Multiline = true;
            this.textBoxCaption.Name = "textBoxCaption";
            this.textBoxCaption.Size = new System.Drawing.Size(313, 32);
            this.textBoxCaption.TabIndex = 23;
            // 
            // bindingSourceMistake
            // 
            this.bindingSourceMistake.DataSource = typeof(Elvera.XMistake);
            // 
            // panelMistakeType
            // 
            this.panelMistakeType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMistakeType.Location = new System.Drawing.Point(0, 0);
            this.panelMistakeType.Name = "panelMistakeType";
            this.panelMistakeType.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.panelMistakeType.Size = new System.Drawing.Size(322, 38);
            this.panelMistakeType.TabIndex = 28;
            // 
            // panelIgnoreMistakesByType
            // 
            this.panelIgnoreMistakesByType.Controls.Add(this.buttonIgnoreMistakesType);
            this.panelIgnoreMistakesByType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelIgnoreMistakesByType.Location = new System.Drawing.Point(0, 38);
            this.panelIgnoreMistakesByType.Name = "panelIgnoreMistakesByType";
            this.panelIgnoreMistakesByType.Size = new System.Drawing.Size(322, 25);
            this.panelIgnoreMistakesByType.TabIndex = 29;
            // 
            // buttonIgnoreMistakesType
            // 
            this.buttonIgnoreMistakesType.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonIgnoreMistakesType.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonIgnoreMistakesType.ButtonState = Elvera.ButtonState.None;
            this.buttonIgnoreMistakesType.FlatAppearance.BorderSize = 0;
            this.buttonIgnoreMistakesType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonIgnoreMistakesType.HorizontalOrientation = true;
            this.buttonIgnoreMistakesType.Image = Elvera.Properties.Resources.ignore_all;
            this.buttonIgnoreMistakesType.ImageOffset = 4;
            this.buttonIgnoreMistakesType.Location = new System.Drawing.Point(7, 1);
            this.buttonIgnoreMistakesType.Name = "buttonIgnoreMistakesType";
            this.buttonIgnoreMistakesType.Size = new System.Drawing.Size(202, 23);
            this.buttonIgnoreMistakesType.TabIndex = 13;
            this.buttonIgnoreMistakesType.Text = "Ignore all mistakes of this type";
            this.buttonIgnoreMistakesType.TextOffset = 20;
            this.buttonIgnoreMistakesType.UseVisualStyleBackColor = false;
            this.buttonIgnoreMistakesType.Click += new System.EventHandler(this.buttonIgnoreMistakesType_Click);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.tableLayoutPanelButtons);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 98);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Padding = new System.Windows.Forms.Padding(4, 10, 0, 10);
            this.panelButtons.Size = new System.Drawing.Size(322, 70);
            this.panelButtons.TabIndex = 30;
            // 
            // panelExplanation
            // 
            this.panelExplanation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelExplanation.Controls.Add(this.label1);
            this.panelExplanation.Controls.Add(this.linkLabelShowDetails);
            this.panelExplanation.Controls.Add(this.browserDescription);
            this.panelExplanation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelExplanation.Location = new System.Drawing.Point(0, 104);
            this.panelExplanation.Name = "panelExplanation";
            this.panelExplanation.Size = new System.Drawing.Size(322, 90);
            this.panelExplanation.TabIndex = 31;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(6, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 14);
            this.label1.TabIndex = 30;
            this.label1.Text = "Explanation And Examples:";
            // 
            // linkLabelShowDetails
            // 
            this.linkLabelShowDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelShowDetails.AutoSize = true;
            this.linkLabelShowDetails.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabelShowDetails.Location = new System.Drawing.Point(240, 4);
            this.linkLabelShowDetails.Name = "linkLabelShowDetails";
            this.linkLabelShowDetails.Size = new System.Drawing.Size(72, 14);
            this.linkLabelShowDetails.TabIndex = 29;
            this.linkLabelShowDetails.TabStop = true;
            this.linkLabelShowDetails.Text = "More details";
            this.linkLabelShowDetails.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkLabelShowDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelShowDetails_LinkClicked);
            // 
            // browserDescription
            // 
            this.browserDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browserDescription.Location = new System.Drawing.Point(0, 23);
            this.browserDescription.Name = "browserDescription";
            this.browserDescription.Size = new System.Drawing.Size(322, 64);
            this.browserDescription.TabIndex = 28;
            // 
            // panelSpellingDetails
            // 
            this.panelSpellingDetails.Controls.Add(this.panelReplacements);
            this.panelSpellingDetails.Controls.Add(this.labelSuggestedCorrections);
            this.panelSpellingDetails.Controls.Add(this.textBoxIncorrectText);
            this.panelSpellingDetails.Controls.Add(this.labelIncorrect);
            this.panelSpellingDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSpellingDetails.Location = new System.Drawing.Point(0, 0);
            this.panelSpellingDetails.MaximumSize = new System.Drawing.Size(0, 400);
            this.panelSpellingDetails.Name = "panelSpellingDetails";
            this.panelSpellingDetails.Size = new System.Drawing.Size(322, 104);
            this.panelSpellingDetails.TabIndex = 28;
            this.panelSpellingDetails.Visible = false;
            this.panelSpellingDetails.MouseEnter += new System.EventHandler(this.panelSpellingDetails_MouseEnter);
            // 
            // panelReplacements
            // 
            this.panelReplacements.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelReplacements.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelReplacements.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelReplacements.Font = new System.Drawing.Font("Georgia", 11.25F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic) 
            | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.panelReplacements.ForeColor = System.Drawing.Color.Green;
            this.panelReplacements.Location = new System.Drawing.Point(4, 76);
            this.panelReplacements.Name = "panelReplacements";
            this.panelReplacements.Size = new System.Drawing.Size(312, 10);
            this.panelReplacements.TabIndex = 26;
            // 
            // labelSuggestedCorrections
            // 
            this.labelSuggestedCorrections.AutoSize = true;
            this.labelSuggestedCorrections.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSuggestedCorrections.Location = new System.Drawing.Point(7, 59);
            this.labelSuggestedCorrections.Name = "labelSuggestedCorrections";
            this.labelSuggestedCorrections.Size = new System.Drawing.Size(271, 14);
            this.labelSuggestedCorrections.TabIndex = 25;
            this.labelSuggestedCorrections.Text = "Suggested corrections (click to accept change):";
            // 
            // textBoxIncorrectText
            // 
            this.textBoxIncorrectText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxIncorrectText.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBoxIncorrectText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxIncorrectText.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSourceMistake, "TextContainingMistake", true));
            this.textBoxIncorrectText.Font = new System.Drawing.Font("Georgia", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.textBoxIncorrectText.ForeColor = System.Drawing.Color.Red;
            this.textBoxIncorrectText.Location = new System.Drawing.Point(9, 22);
            this.textBoxIncorrectText.Name = "textBoxIncorrectText";
            this.textBoxIncorrectText.Size = new System.Drawing.Size(307, 18);
            this.textBoxIncorrectText.TabIndex = 24;
            // 
            // labelIncorrect
            // 
            this.labelIncorrect.AutoSize = true;
            this.labelIncorrect.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelIncorrect.Location = new System.Drawing.Point(7, 5);
            this.labelIncorrect.Name = "labelIncorrect";
            this.labelIncorrect.Size = new System.Drawing.Size(61, 14);
            this.labelIncorrect.TabIndex = 0;
            this.labelIncorrect.Text = "Incorrect:";
            // 
            // timerHideDropDown
            // 
            this.timerHideDropDown.Enabled = true;
            this.timerHideDropDown.Tick += new System.EventHandler(this.timerHideDropDown_Tick);
            // 
            // panelDetails
            // 
            this.panelDetails.Controls.Add(this.panelExplanation);
            this.panelDetails.Controls.Add(this.panelSpellingDetails);
            this.panelDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDetails.Location = new System.Drawing.Point(0, 168);
            this.panelDetails.Name = "panelDetails";
            this.panelDetails.Size = new System.Drawing.Size(322, 194);
            this.panelDetails.TabIndex = 33;
            // 
            // panelReviewMistakes
            // 
            this.panelReviewMistakes.Controls.Add(this.radioButtonByType);
            this.panelReviewMistakes.Controls.Add(this.radioButtonByOrder);
            this.panelReviewMistakes.Controls.Add(this.label5);
            this.panelReviewMistakes.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelReviewMistakes.Location = new System.Drawing.Point(8, 8);
            this.panelReviewMistakes.Name = "panelReviewMistakes";
            this.panelReviewMistakes.Size = new System.Drawing.Size(322, 28);
            this.panelReviewMistakes.TabIndex = 27;
            // 
            // radioButtonByType
            // 
            this.radioButtonByType.AutoSize = true;
            this.radioButtonByType.Location = new System.Drawing.Point(201, 3);
            this.radioButtonByType.Name = "radioButtonByType";
            this.radioButtonByType.Size = new System.Drawing.Size(62, 17);
            this.radioButtonByType.TabIndex = 7;
            this.radioButtonByType.Text = "by type";
            this.radioButtonByType.UseVisualStyleBackColor = true;
            this.radioButtonByType.CheckedChanged += new System.EventHandler(this.radioButtonByType_CheckedChanged);
            // 
            // radioButtonByOrder
            // 
            this.radioButtonByOrder.AutoSize = true;
            this.radioButtonByOrder.Checked = true;
            this.radioButtonByOrder.Location = new System.Drawing.Point(115, 3);
            this.radioButtonByOrder.Name = "radioButtonByOrder";
            this.radioButtonByOrder.Size = new System.Drawing.Size(62, 17);
            this.radioButtonByOrder.TabIndex = 6;
            this.radioButtonByOrder.TabStop = true;
            this.radioButtonByOrder.Text = "in order";
            this.radioButtonByOrder.UseVisualStyleBackColor = true;
            this.radioButtonByOrder.CheckedChanged += new System.EventHandler(this.radioButtonByOrder_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(86, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Review mistakes";
            // 
            // panelViewMistake
            // 
            this.panelViewMistake.Controls.Add(this.panelDropDown);
            this.panelViewMistake.Controls.Add(this.panelInfoMessage);
            this.panelViewMistake.Controls.Add(this.panelDetails);
            this.panelViewMistake.Controls.Add(this.panelButtons);
            this.panelViewMistake.Controls.Add(this.panelCaption);
            this.panelViewMistake.Controls.Add(this.panelIgnoreMistakesByType);
            this.panelViewMistake.Controls.Add(this.panelMistakeType);
            this.panelViewMistake.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelViewMistake.Location = new System.Drawing.Point(8, 36);
            this.panelViewMistake.Name = "panelViewMistake";
            this.panelViewMistake.Size = new System.Drawing.Size(322, 362);
            this.panelViewMistake.TabIndex = 0;
            // 
            // panelDropDown
            // 
            this.panelDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelDropDown.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelDropDown.BorderColor = System.Drawing.SystemColors.WindowFrame;
            this.panelDropDown.Controls.Add(this.mistakeTypesControlByType);
            this.panelDropDown.Controls.Add(this.labelMistakeType);
            this.panelDropDown.Controls.Add(this.buttonMistakeType);
            this.panelDropDown.DropsShadow = false;
            this.panelDropDown.Location = new System.Drawing.Point(0, 0);
            this.panelDropDown.Name = "panelDropDown";
            this.panelDropDown.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this.panelDropDown.PanelColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelDropDown.Size = new System.Drawing.Size(316, 34);
            this.panelDropDown.TabIndex = 1;
            // 
            // mistakeTypesControlByType
            // 
            this.mistakeTypesControlByType.AutoScroll = true;
            this.mistakeTypesControlByType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mistakeTypesControlByType.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.mistakeTypesControlByType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mistakeTypesControlByType.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.mistakeTypesControlByType.Location = new System.Drawing.Point(1, 63);
            this.mistakeTypesControlByType.MistakeTypesList = null;
            this.mistakeTypesControlByType.Name = "mistakeTypesControlByType";
            this.mistakeTypesControlByType.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.mistakeTypesControlByType.Size = new System.Drawing.Size(315, 0);
            this.mistakeTypesControlByType.TabIndex = 0;
            this.mistakeTypesControlByType.Visible = false;
            // 
            // labelMistakeType
            // 
            this.labelMistakeType.AutoEllipsis = true;
            this.labelMistakeType.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.labelMistakeType.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelMistakeType.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelMistakeType.Location = new System.Drawing.Point(1, 38);
            this.labelMistakeType.Name = "labelMistakeType";
            this.labelMistakeType.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.labelMistakeType.Size = new System.Drawing.Size(315, 25);
            this.labelMistakeType.TabIndex = 1;
            this.labelMistakeType.Text = "Checking...";
            this.labelMistakeType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonMistakeType
            // 
            this.buttonMistakeType.AutoEllipsis = true;
            this.buttonMistakeType.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.buttonMistakeType.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonMistakeType.FlatAppearance.BorderSize = 0;
            this.buttonMistakeType.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonMistakeType.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonMistakeType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonMistakeType.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonMistakeType.Image = Elvera.Properties.Resources.DropDownTriangle;
            this.buttonMistakeType.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonMistakeType.Location = new System.Drawing.Point(1, 1);
            this.buttonMistakeType.Name = "buttonMistakeType";
            this.buttonMistakeType.Size = new System.Drawing.Size(315, 37);
            this.buttonMistakeType.TabIndex = 0;
            this.buttonMistakeType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonMistakeType.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonMistakeType.UseVisualStyleBackColor = false;
            this.buttonMistakeType.Visible = false;
            this.buttonMistakeType.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonMistakeType_MouseDown);
            // 
            // panelInfoMessage
            // 
            this.panelInfoMessage.BackColor = System.Drawing.SystemColors.Info;
            this.panelInfoMessage.Controls.Add(this.panelMistakeTypesLastMistake);
            this.panelInfoMessage.Controls.Add(this.panelInfoMessageTop);
            this.panelInfoMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelInfoMessage.Location = new System.Drawing.Point(0, 168);
            this.panelInfoMessage.Name = "panelInfoMessage";
            this.panelInfoMessage.Size = new System.Drawing.Size(322, 194);
            this.panelInfoMessage.TabIndex = 25;
            this.panelInfoMessage.Visible = false;
            // 
            // panelMistakeTypesLastMistake
            // 
            this.panelMistakeTypesLastMistake.Controls.Add(this.mistakeTypesControlLastMistake);
            this.panelMistakeTypesLastMistake.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMistakeTypesLastMistake.Location = new System.Drawing.Point(0, 56);
            this.panelMistakeTypesLastMistake.Name = "panelMistakeTypesLastMistake";
            this.panelMistakeTypesLastMistake.Size = new System.Drawing.Size(322, 138);
            this.panelMistakeTypesLastMistake.TabIndex = 26;
            this.panelMistakeTypesLastMistake.Visible = false;
            // 
            // mistakeTypesControlLastMistake
            // 
            this.mistakeTypesControlLastMistake.AutoScroll = true;
            this.mistakeTypesControlLastMistake.AutoSize = true;
            this.mistakeTypesControlLastMistake.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mistakeTypesControlLastMistake.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.mistakeTypesControlLastMistake.Dock = System.Windows.Forms.DockStyle.Top;
            this.mistakeTypesControlLastMistake.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.mistakeTypesControlLastMistake.Location = new System.Drawing.Point(0, 0);
            this.mistakeTypesControlLastMistake.MistakeTypesList = null;
            this.mistakeTypesControlLastMistake.Name = "mistakeTypesControlLastMistake";
            this.mistakeTypesControlLastMistake.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.mistakeTypesControlLastMistake.Size = new System.Drawing.Size(322, 0);
            this.mistakeTypesControlLastMistake.TabIndex = 0;
            // 
            // panelInfoMessageTop
            // 
            this.panelInfoMessageTop.Controls.Add(this.buttonUndo);
            this.panelInfoMessageTop.Controls.Add(this.textBoxInfoMessage);
            this.panelInfoMessageTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfoMessageTop.Location = new System.Drawing.Point(0, 0);
            this.panelInfoMessageTop.Name = "panelInfoMessageTop";
            this.panelInfoMessageTop.Size = new System.Drawing.Size(322, 56);
            this.panelInfoMessageTop.TabIndex = 27;
            // 
            // buttonUndo
            // 
            this.buttonUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonUndo.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonUndo.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonUndo.ButtonState = Elvera.ButtonState.None;
            this.buttonUndo.FlatAppearance.BorderSize = 0;
            this.buttonUndo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUndo.HorizontalOrientation = true;
            this.buttonUndo.Image = Elvera.Properties.Resources.undo;
            this.buttonUndo.ImageOffset = 4;
            this.buttonUndo.Location = new System.Drawing.Point(8, 25);
            this.buttonUndo.Name = "buttonUndo";
            this.buttonUndo.Size = new System.Drawing.Size(60, 23);
            this.buttonUndo.TabIndex = 25;
            this.buttonUndo.Text = "Undo";
            this.buttonUndo.TextOffset = 20;
            this.buttonUndo.UseVisualStyleBackColor = false;
            this.buttonUndo.Click += new System.EventHandler(this.buttonUndo_Click);
            // 
            // textBoxInfoMessage
            // 
            this.textBoxInfoMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxInfoMessage.BackColor = System.Drawing.SystemColors.Info;
            this.textBoxInfoMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInfoMessage.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.textBoxInfoMessage.Location = new System.Drawing.Point(11, 10);
            this.textBoxInfoMessage.Multiline = true;
            this.textBoxInfoMessage.Name = "textBoxInfoMessage";
            this.textBoxInfoMessage.ReadOnly = true;
            this.textBoxInfoMessage.Size = new System.Drawing.Size(306, 2);
            this.textBoxInfoMessage.TabIndex = 24;
            this.textBoxInfoMessage.Text = "sdfdsdf";
            this.textBoxInfoMessage.TextChanged += new System.EventHandler(this.textBoxInfoMessage_TextChanged);
            this.textBoxInfoMessage.Resize += new System.EventHandler(this.textBoxInfoMessage_Resize);
            // 
            // panelCaption
            // 
            this.panelCaption.Controls.Add(this.textBoxCaption);
            this.panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCaption.Location = new System.Drawing.Point(0, 63);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Padding = new System.Windows.Forms.Padding(9, 3, 0, 0);
            this.panelCaption.Size = new System.Drawing.Size(322, 35);
            this.panelCaption.TabIndex = 25;
            // 
            // panelMistakeTypesList
            // 
            this.panelMistakeTypesList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMistakeTypesList.AutoScroll = true;
            this.panelMistakeTypesList.Controls.Add(this.mistakeTypesControlBigList);
            this.panelMistakeTypesList.Location = new System.Drawing.Point(1, 25);
            this.panelMistakeTypesList.Name = "panelMistakeTypesList";
            this.panelMistakeTypesList.Size = new System.Drawing.Size(320, 334);
            this.panelMistakeTypesList.TabIndex = 2;
            // 
            // mistakeTypesControlBigList
            // 
            this.mistakeTypesControlBigList.AutoScroll = true;
            this.mistakeTypesControlBigList.AutoSize = true;
            this.mistakeTypesControlBigList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mistakeTypesControlBigList.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.mistakeTypesControlBigList.Dock = System.Windows.Forms.DockStyle.Top;
            this.mistakeTypesControlBigList.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.mistakeTypesControlBigList.Location = new System.Drawing.Point(0, 0);
            this.mistakeTypesControlBigList.MistakeTypesList = null;
            this.mistakeTypesControlBigList.Name = "mistakeTypesControlBigList";
            this.mistakeTypesControlBigList.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.mistakeTypesControlBigList.Size = new System.Drawing.Size(320, 0);
            this.mistakeTypesControlBigList.TabIndex = 0;
            // 
            // panelSelectMistakeType
            // 
            this.panelSelectMistakeType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSelectMistakeType.Controls.Add(this.panelMistakeTypesList);
            this.panelSelectMistakeType.Controls.Add(this.label4);
            this.panelSelectMistakeType.Location = new System.Drawing.Point(8, 39);
            this.panelSelectMistakeType.Name = "panelSelectMistakeType";
            this.panelSelectMistakeType.Size = new System.Drawing.Size(322, 359);
            this.panelSelectMistakeType.TabIndex = 22;
            this.panelSelectMistakeType.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(4, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(151, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Select type of mistake to view";
            // 
            // timerCheckReviewNeeded
            // 
            this.timerCheckReviewNeeded.Enabled = true;
            this.timerCheckReviewNeeded.Interval = 500;
            this.timerCheckReviewNeeded.Tick += new System.EventHandler(this.timerCheckReviewNeeded_Tick);
            // 
            // MistakeListControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.panelViewMistake);
            this.Controls.Add(this.panelSelectMistakeType);
            this.Controls.Add(this.panelReviewMistakes);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "MistakeListControl";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(338, 406);
            this.VisibleChanged += new System.EventHandler(this.MistakeListControl_VisibleChanged);
            this.tableLayoutPanelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceMistake)).EndInit();
            this.panelIgnoreMistakesByType.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelExplanation.ResumeLayout(false);
            this.panelExplanation.PerformLayout();
            this.panelSpellingDetails.ResumeLayout(false);
            this.panelSpellingDetails.PerformLayout();
            this.panelDetails.ResumeLayout(false);
            this.panelReviewMistakes.ResumeLayout(false);
            this.panelReviewMistakes.PerformLayout();
            this.panelViewMistake.ResumeLayout(false);
            this.panelDropDown.ResumeLayout(false);
            this.panelInfoMessage.ResumeLayout(false);
            this.panelMistakeTypesLastMistake.ResumeLayout(false);
            this.panelMistakeTypesLastMistake.PerformLayout();
            this.panelInfoMessageTop.ResumeLayout(false);
            this.panelInfoMessageTop.PerformLayout();
            this.panelCaption.ResumeLayout(false);
            this.panelCaption.PerformLayout();
            this.panelMistakeTypesList.ResumeLayout(false);
            this.panelMistakeTypesList.PerformLayout();
            this.panelSelectMistakeType.ResumeLayout(false);
            this.panelSelectMistakeType.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelButtons;
        private System.Windows.Forms.TextBox textBoxCaption;
        private System.Windows.Forms.BindingSource bindingSourceMistake;
        private System.Windows.Forms.Panel panelMistakeType;
        private System.Windows.Forms.Panel panelIgnoreMistakesByType;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelExplanation;
        private System.Windows.Forms.Panel panelSpellingDetails;
        private System.Windows.Forms.Label labelSuggestedCorrections;
        private System.Windows.Forms.TextBox textBoxIncorrectText;
        private System.Windows.Forms.Label labelIncorrect;
        private System.Windows.Forms.Panel panelReplacements;
        private System.Windows.Forms.Button buttonMistakeType;
        private MistakeTypesControl mistakeTypesControlByType;
        private ShadowPanel panelDropDown;
        private System.Windows.Forms.Timer timerHideDropDown;
        private System.Windows.Forms.Panel panelDetails;
        private System.Windows.Forms.Panel panelReviewMistakes;
        private System.Windows.Forms.Panel panelViewMistake;
        private System.Windows.Forms.Panel panelMistakeTypesList;
        private MistakeTypesControl mistakeTypesControlBigList;
        private System.Windows.Forms.RadioButton radioButtonByType;
        private System.Windows.Forms.RadioButton radioButtonByOrder;
        private System.Windows.Forms.Label label5;
        private Browser browserDescription;
        private System.Windows.Forms.Panel panelInfoMessage;
        private System.Windows.Forms.TextBox textBoxInfoMessage;
        private System.Windows.Forms.Label labelMistakeType;
        private System.Windows.Forms.Panel panelCaption;
        private System.Windows.Forms.Panel panelInfoMessageTop;
        private System.Windows.Forms.Panel panelMistakeTypesLastMistake;
        private MistakeTypesControl mistakeTypesControlLastMistake;
        private System.Windows.Forms.Panel panelSelectMistakeType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel linkLabelShowDetails;
        private OfficeButton buttonNext;
        private OfficeButton buttonPrevious;
        private OfficeButton buttonIgnore;
        private OfficeButton buttonReviewChange;
        private OfficeButton buttonIgnoreMistakesType;
        private OfficeButton buttonUndo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timerCheckReviewNeeded;
    }
}
