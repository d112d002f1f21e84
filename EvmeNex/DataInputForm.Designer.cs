namespace EvmeNex
{
    partial class DataInputForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelLeftVars = new System.Windows.Forms.TableLayoutPanel();
            this.panelsubLeftVarsList = new System.Windows.Forms.FlowLayoutPanel();
            this.sheetSelectorLabel = new System.Windows.Forms.Label();
            this.sheetSelector = new System.Windows.Forms.ComboBox();
            this.variableSourceSelector = new System.Windows.Forms.ComboBox();
            this.varsLabel = new System.Windows.Forms.Label();
            this.LeftVars = new System.Windows.Forms.ListBox();
            this.diLabelsInFirstRow = new System.Windows.Forms.CheckBox();
            this.InputFields = new System.Windows.Forms.TableLayoutPanel();
            this.panelMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.indicator = new System.Windows.Forms.PictureBox();
            this.ok = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.PrefsButton = new System.Windows.Forms.Button();
            this.FavoritesButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.panelDescription = new System.Windows.Forms.TableLayoutPanel();
            this.description = new System.Windows.Forms.Label();
            this.infoIcon = new System.Windows.Forms.Label();
            this.advGroupBox = new System.Windows.Forms.GroupBox();
            this.advOptionsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ResetLinkLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelLeftVars.SuspendLayout();
            this.panelsubLeftVarsList.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.indicator)).BeginInit();
            this.panelDescription.SuspendLayout();
            this.advGroupBox.SuspendLayout();
            this.SuspendLayout();
            //
            // DataInputForm
            //
            this.AutoScroll = false;
            this.HorizontalScroll.Enabled = false;
            this.HorizontalScroll.Visible = false;
            this.VerticalScroll.Enabled = false;
            this.VerticalScroll.Visible = false;

            //
            // panelLeftVars
            //
            this.panelLeftVars.AutoSize = true;
            this.panelLeftVars.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelLeftVars.ColumnCount = 2;
            this.panelLeftVars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelLeftVars.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelLeftVars.Controls.Add(this.panelsubLeftVarsList, 0, 0);
            this.panelLeftVars.Controls.Add(this.InputFields, 1, 0);
            this.panelLeftVars.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeftVars.Location = new System.Drawing.Point(10, 3);
            this.panelLeftVars.Margin = new System.Windows.Forms.Padding(10, 3, 0, 3);
            this.panelLeftVars.Name = "panelLeftVars";
            this.panelLeftVars.RowCount = 1;
            this.panelLeftVars.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelLeftVars.Size = new System.Drawing.Size(628, 313);
            this.panelLeftVars.TabIndex = 2;
            //
            // panelsubLeftVarsList
            //
            this.panelsubLeftVarsList.AutoSize = true;
            this.panelsubLeftVarsList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelsubLeftVarsList.Controls.Add(this.sheetSelectorLabel);
            this.panelsubLeftVarsList.Controls.Add(this.sheetSelector);
            this.panelsubLeftVarsList.Controls.Add(this.variableSourceSelector);
            this.panelsubLeftVarsList.Controls.Add(this.varsLabel);
            this.panelsubLeftVarsList.Controls.Add(this.LeftVars);
            this.panelsubLeftVarsList.Controls.Add(this.diLabelsInFirstRow);
            this.panelsubLeftVarsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelsubLeftVarsList.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panelsubLeftVarsList.Location = new System.Drawing.Point(3, 3);
            this.panelsubLeftVarsList.Name = "panelsubLeftVarsList";
            this.panelsubLeftVarsList.Size = new System.Drawing.Size(122, 307);
            this.panelsubLeftVarsList.TabIndex = 2;
            this.panelsubLeftVarsList.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            //
            // sheetSelectorLabel
            //
            this.sheetSelectorLabel.AutoSize = true;
            this.sheetSelectorLabel.Font = new System.Drawing.Font(this.sheetSelectorLabel.Font, System.Drawing.FontStyle.Bold);
            this.sheetSelectorLabel.Location = new System.Drawing.Point(3, 0);
            this.sheetSelectorLabel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.sheetSelectorLabel.Name = "sheetSelectorLabel";
            this.sheetSelectorLabel.Size = new System.Drawing.Size(116, 13);
            this.sheetSelectorLabel.TabIndex = 0;
            this.sheetSelectorLabel.Text = "sheetSelectorLabel";
            //
            // sheetSelector
            //
            this.sheetSelector.Cursor = System.Windows.Forms.Cursors.Default;
            this.sheetSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sheetSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sheetSelector.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sheetSelector.FormattingEnabled = true;
            this.sheetSelector.Location = new System.Drawing.Point(3, 16);
            this.sheetSelector.MaxDropDownItems = 4;
            this.sheetSelector.Name = "sheetSelector";
            this.sheetSelector.Size = new System.Drawing.Size(116, 21);
            this.sheetSelector.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.sheetSelector.TabIndex = 1;
            //
            // variableSourceSelector
            //
            this.variableSourceSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.variableSourceSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.variableSourceSelector.FormattingEnabled = true;
            this.variableSourceSelector.Location = new System.Drawing.Point(3, 43);
            this.variableSourceSelector.Name = "variableSourceSelector";
            this.variableSourceSelector.Size = new System.Drawing.Size(116, 21);
            this.variableSourceSelector.TabIndex = 3;
            this.variableSourceSelector.Visible = false;
            //
            // varsLabel
            //
            this.varsLabel.AutoSize = true;
            this.varsLabel.Font = new System.Drawing.Font(this.varsLabel.Font, System.Drawing.FontStyle.Bold);
            this.varsLabel.Location = new System.Drawing.Point(3, 67);
            this.varsLabel.Name = "varsLabel";
            this.varsLabel.Size = new System.Drawing.Size(101, 13);
            this.varsLabel.TabIndex = 2;
            this.varsLabel.Text = "ui.datainput.cols";
            //
            // LeftVars
            //
            this.LeftVars.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LeftVars.Location = new System.Drawing.Point(3, 83);
            this.LeftVars.Name = "LeftVars";
            this.LeftVars.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.LeftVars.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.LeftVars.Size = new System.Drawing.Size(116, 198);
            this.LeftVars.TabIndex = 0;
            this.LeftVars.DoubleClick += new System.EventHandler(this.variables_DoubleClick);
            //
            // diLabelsInFirstRow
            //
            this.diLabelsInFirstRow.AutoSize = true;
            this.diLabelsInFirstRow.Checked = true;
            this.diLabelsInFirstRow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.diLabelsInFirstRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diLabelsInFirstRow.Location = new System.Drawing.Point(3, LeftVars.Top + LeftVars.Height + 3);
            this.diLabelsInFirstRow.Name = "diLabelsInFirstRow";
            this.diLabelsInFirstRow.Size = new System.Drawing.Size(116, 17);
            this.diLabelsInFirstRow.TabIndex = 5;
            this.diLabelsInFirstRow.Text = "Labels In First Row";
            this.diLabelsInFirstRow.UseVisualStyleBackColor = true;
            this.diLabelsInFirstRow.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            //
            // InputFields
            //
            this.InputFields.AutoSize = true;
            this.InputFields.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.InputFields.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.InputFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InputFields.Location = new System.Drawing.Point(131, 3);
            this.InputFields.Name = "InputFields";
            this.InputFields.Size = new System.Drawing.Size(494, 307);
            this.InputFields.TabIndex = 1;
            this.InputFields.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);

            //
            // panelMain
            //
            this.panelMain.AutoScroll = false;
            this.panelMain.AutoSize = true;
            this.panelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelMain.ColumnCount = 1;
            this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelMain.Controls.Add(this.panelBottom, 0, 4);
            this.panelMain.Controls.Add(this.panelLeftVars, 0, 0);
            this.panelMain.Controls.Add(this.panelDescription, 0, 3);
            this.panelMain.Controls.Add(this.advGroupBox, 0, 1);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.RowCount = 5;
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.panelMain.Size = new System.Drawing.Size(641, 414);
            this.panelMain.TabIndex = 0;
            //
            // panelBottom
            //
            this.panelBottom.AutoSize = true;
            this.panelBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelBottom.Controls.Add(this.indicator);
            this.panelBottom.Controls.Add(this.ok);
            this.panelBottom.Controls.Add(this.cancelButton);
            this.panelBottom.Controls.Add(this.PrefsButton);
            this.panelBottom.Controls.Add(this.FavoritesButton);
            this.panelBottom.Controls.Add(this.helpButton);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(10, 369);
            this.panelBottom.Margin = new System.Windows.Forms.Padding(15, 3, 10, 3);
            this.panelBottom.MaximumSize = new System.Drawing.Size(0, 33);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(621, 33);
            this.panelBottom.TabIndex = 5;
            this.panelBottom.Paint += PanelBottom_Paint;

            //
            // indicator
            //
            this.indicator.Image = global::EvmeNex.Properties.Resources.indicator_progress;
            this.indicator.Location = new System.Drawing.Point(302, 2);
            this.indicator.Name = "indicator";
            this.indicator.Padding = new System.Windows.Forms.Padding(0, 5, 5, 3);
            this.indicator.Size = new System.Drawing.Size(16, 30);
            this.indicator.TabIndex = 3;
            this.indicator.TabStop = false;
            this.indicator.Visible = false;
            //
            // ok
            //
            this.ok.AutoSize = true;
            this.ok.Location = new System.Drawing.Point(100, 2);
            this.ok.MinimumSize = new System.Drawing.Size(75, 23);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 24);
            this.ok.TabIndex = 3;
            this.ok.Text = "O&K";
            this.ok.UseVisualStyleBackColor = true;
            //
            // cancelButton
            //
            this.cancelButton.AutoSize = true;
            this.cancelButton.Location = new System.Drawing.Point(150, 2);
            this.cancelButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 24);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            //
            // PrefsButton
            //
            this.PrefsButton.Location = new System.Drawing.Point(36, 2);
            this.PrefsButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.PrefsButton.Name = "PrefsButton";
            this.PrefsButton.Size = new System.Drawing.Size(90, 24);
            this.PrefsButton.TabIndex = 1;
            this.PrefsButton.Text = "Preferences";
            this.PrefsButton.UseVisualStyleBackColor = true;
            //
            // FavoritesButton
            //
            this.FavoritesButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.FavoritesButton.Image = global::EvmeNex.Properties.Resources.dropdown_triangle_r_20;
            this.FavoritesButton.AutoSize = false;
            this.FavoritesButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.FavoritesButton.Location = new System.Drawing.Point(138,2);
            this.FavoritesButton.MinimumSize = new System.Drawing.Size(90, 23);
            this.FavoritesButton.Name = "FavoritesButton";
            this.FavoritesButton.Size = new System.Drawing.Size(100, 24);
            this.FavoritesButton.TabIndex = 5;
            this.FavoritesButton.UseVisualStyleBackColor = true;
            //
            // helpButton
            //
            this.helpButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.helpButton.Image = UIHelper.getResourceImageForCmd("cmd_help", 16, false);
            this.helpButton.Location = new System.Drawing.Point(0, 2);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(24, 24);
            this.helpButton.TabIndex = 0;
            this.helpButton.UseVisualStyleBackColor = true;
            this.toolTip.SetToolTip(helpButton, EvmeNex.UIReader.LocalizationHelper.__("ui.menu.help.item"));

            //
            // ResetLinkLabel
            //
            this.ResetLinkLabel.Location = new System.Drawing.Point(400, 0);
            this.ResetLinkLabel.AutoSize = true;

            //
            // panelDescription
            //
            this.panelDescription.AutoSize = true;
            this.panelDescription.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelDescription.ColumnCount = 1;
            this.panelDescription.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelDescription.Controls.Add(this.description, 1, 0);
            this.panelDescription.Location = new System.Drawing.Point(3, 347);
            this.panelDescription.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
            this.panelDescription.Name = "panelDescription";
            this.panelDescription.RowCount = 1;
            this.panelDescription.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelDescription.TabIndex = 3;
            //
            // description
            //
            this.description.AutoSize = true;
            this.description.Dock = System.Windows.Forms.DockStyle.Top;
            this.description.Font = new System.Drawing.Font(this.description.Font.FontFamily, this.description.Font.Size, System.Drawing.FontStyle.Italic);
            this.description.Location = new System.Drawing.Point(23, 0);
            this.description.MaximumSize = new System.Drawing.Size(490, 500);
            this.description.Margin = new System.Windows.Forms.Padding(0);
            this.description.Name = "description";
            this.description.Size = new System.Drawing.Size(1, 13);
            this.description.TabIndex = 2;
            //
            // infoIcon
            //
            this.infoIcon.AutoSize = true;
            this.infoIcon.Image = global::EvmeNex.Properties.Resources.datinput_infoIcon16;
            this.infoIcon.Location = new System.Drawing.Point(3, 0);
            this.infoIcon.MaximumSize = new System.Drawing.Size(16, 16);
            this.infoIcon.MinimumSize = new System.Drawing.Size(16, 16);
            this.infoIcon.Name = "infoIcon";
            this.infoIcon.Size = new System.Drawing.Size(16, 16);
            this.infoIcon.TabIndex = 1;
            this.infoIcon.Visible = false;
            //
            // advGroupBox
            //
            this.advGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right;
            this.advGroupBox.AutoSize = true;
            this.advGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.advGroupBox.Controls.Add(this.advOptionsPanel);
            this.advGroupBox.Location = new System.Drawing.Point(15, diLabelsInFirstRow.Top + diLabelsInFirstRow.Height);
            this.advGroupBox.Margin = new System.Windows.Forms.Padding(15, 0, 8, 3);
            this.advGroupBox.Name = "advGroupBox";
            this.advGroupBox.Size = new System.Drawing.Size(618, 19);
            this.advGroupBox.TabIndex = 7;
            this.advGroupBox.TabStop = false;
            this.advGroupBox.Text = "groupBox1";
            this.advGroupBox.Controls.Add(this.ResetLinkLabel);
            //
            // advOptionsPanel
            //
            this.advOptionsPanel.AutoSize = true;
            this.advOptionsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.advOptionsPanel.BackColor = System.Drawing.Color.Transparent;
            this.advOptionsPanel.ColumnCount = 2;
            this.advOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.advOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 185F));
            this.advOptionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.advOptionsPanel.Location = new System.Drawing.Point(3, 16);
            this.advOptionsPanel.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.advOptionsPanel.Name = "advOptionsPanel";
            this.advOptionsPanel.RowCount = 2;
            this.advOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.advOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.advOptionsPanel.Size = new System.Drawing.Size(612, 0);
            this.advOptionsPanel.TabIndex = 6;
            //
            // ResetLinkLabel
            //
            this.ResetLinkLabel.AutoSize = true;
            this.ResetLinkLabel.Location = new System.Drawing.Point(400, 0);
            this.ResetLinkLabel.Name = "ResetLinkLabel";
            this.ResetLinkLabel.Size = new System.Drawing.Size(0, 13);
            this.ResetLinkLabel.TabIndex = 7;
            this.ResetLinkLabel.Font = new System.Drawing.Font(this.ResetLinkLabel.Font, System.Drawing.FontStyle.Underline);
            this.ResetLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            //
            // toolTip
            //
            this.toolTip.ShowAlways = true;
            //
            // DataInputForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(641, 414);
            this.Controls.Add(this.panelMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataInputForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DataInputForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataInput_FormClosing);
            this.Load += new System.EventHandler(this.DataInput_Load);
            this.Activated += new System.EventHandler(this.DataInputForm_Activated);
            this.panelLeftVars.ResumeLayout(false);
            this.panelLeftVars.PerformLayout();
            this.panelsubLeftVarsList.ResumeLayout(false);
            this.panelsubLeftVarsList.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.indicator)).EndInit();
            this.panelDescription.ResumeLayout(false);
            this.panelDescription.PerformLayout();
            this.advGroupBox.ResumeLayout(false);
            this.advGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public EvmeNex.Table.IWorkbook PrimaryWorkbook;
        public EvmeNex.UIReader.Model.Field ActiveDataField;
        private EvmeNex.UIReader.Model.Field[] VarsFields;

        private System.Windows.Forms.TableLayoutPanel panelLeftVars;
        public System.Windows.Forms.TableLayoutPanel panelMain;
        public System.Windows.Forms.TableLayoutPanel panelDescription;
        public System.Windows.Forms.TableLayoutPanel InputFields;
        private System.Windows.Forms.Panel panelBottom;
        public System.Windows.Forms.Button helpButton;
        public System.Windows.Forms.Button ok;
        public System.Windows.Forms.Button cancelButton;
        public System.Windows.Forms.Button PrefsButton;
        public System.Windows.Forms.Button FavoritesButton;
        public System.Windows.Forms.Label ResetLinkLabel;
        public System.Windows.Forms.Label description;
        public System.Windows.Forms.Label infoIcon;
        private System.Windows.Forms.FlowLayoutPanel panelsubLeftVarsList;
        public System.Windows.Forms.Label sheetSelectorLabel;
        public System.Windows.Forms.ComboBox sheetSelector;
        public System.Windows.Forms.Label varsLabel;
        public System.Windows.Forms.ComboBox variableSourceSelector;
        public System.Windows.Forms.CheckBox diLabelsInFirstRow;
        public System.Windows.Forms.PictureBox indicator;
        public System.Windows.Forms.TableLayoutPanel advOptionsPanel;
        public System.Windows.Forms.ListBox LeftVars;
        public System.Windows.Forms.GroupBox advGroupBox;
        public System.Windows.Forms.ToolTip toolTip;


    }
}
