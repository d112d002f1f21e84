namespace EvmeNex
{
    partial class AboutForm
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
            this.panelBottom = new System.Windows.Forms.Panel();
            this.supportCenterButton = new System.Windows.Forms.Button();
            this.viewLicense = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.registerButton = new System.Windows.Forms.Button();
            this.panelWhite = new System.Windows.Forms.Panel();
            this.CopyrightLabel = new System.Windows.Forms.Label();
            this.copyCitationButton = new System.Windows.Forms.Button();
            this.aboutVersion = new System.Windows.Forms.Label();
            this.aboutTitle = new System.Windows.Forms.Label();
            this.imageLogo = new System.Windows.Forms.PictureBox();
            this.licenseLabel = new System.Windows.Forms.Label();
            this.citationHeaderLabel = new System.Windows.Forms.Label();
            this.citationLabel = new System.Windows.Forms.Label();
            this.AboutUser = new System.Windows.Forms.Label();
            this.panelBottom.SuspendLayout();
            this.panelWhite.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.supportCenterButton);
            this.panelBottom.Controls.Add(this.viewLicense);
            this.panelBottom.Controls.Add(this.OkButton);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 233);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(538, 37);
            this.panelBottom.TabIndex = 19;
            // 
            // supportCenterButton
            // 
            this.supportCenterButton.AutoSize = true;
            this.supportCenterButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.supportCenterButton.Location = new System.Drawing.Point(18, 6);
            this.supportCenterButton.Margin = new System.Windows.Forms.Padding(18, 6, 3, 3);
            this.supportCenterButton.MinimumSize = new System.Drawing.Size(105, 23);
            this.supportCenterButton.Name = "supportCenterButton";
            this.supportCenterButton.Size = new System.Drawing.Size(105, 23);
            this.supportCenterButton.TabIndex = 15;
            this.supportCenterButton.Text = "Support Center";
            this.supportCenterButton.UseVisualStyleBackColor = true;
            this.supportCenterButton.Click += new System.EventHandler(this.supportCenterButton_Click);
            // 
            // viewLicense
            // 
            this.viewLicense.AutoSize = true;
            this.viewLicense.Location = new System.Drawing.Point(144, 6);
            this.viewLicense.Margin = new System.Windows.Forms.Padding(18, 6, 3, 3);
            this.viewLicense.MinimumSize = new System.Drawing.Size(105, 23);
            this.viewLicense.Name = "viewLicense";
            this.viewLicense.Size = new System.Drawing.Size(108, 23);
            this.viewLicense.TabIndex = 20;
            this.viewLicense.Text = "License Agreement";
            this.viewLicense.UseVisualStyleBackColor = true;
            this.viewLicense.Click += new System.EventHandler(this.viewLicense_Click);
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(410, 6);
            this.OkButton.Margin = new System.Windows.Forms.Padding(102, 6, 3, 3);
            this.OkButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.OkButton.Name = "OkButton";
            this.OkButton.Padding = new System.Windows.Forms.Padding(2);
            this.OkButton.Size = new System.Drawing.Size(114, 23);
            this.OkButton.TabIndex = 1;
            this.OkButton.Text = "O&K";
            this.OkButton.UseVisualStyleBackColor = true;
            // 
            // registerButton
            // 
            this.registerButton.Location = new System.Drawing.Point(145, 98);
            this.registerButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.registerButton.Name = "registerButton";
            this.registerButton.Size = new System.Drawing.Size(120, 23);
            this.registerButton.TabIndex = 2;
            this.registerButton.Text = "Register";
            this.registerButton.UseVisualStyleBackColor = true;
            this.registerButton.Click += new System.EventHandler(this.registerButton_Click);
            // 
            // panelWhite
            // 
            this.panelWhite.BackColor = System.Drawing.Color.White;
            this.panelWhite.Controls.Add(this.CopyrightLabel);
            this.panelWhite.Controls.Add(this.copyCitationButton);
            this.panelWhite.Controls.Add(this.aboutVersion);
            this.panelWhite.Controls.Add(this.aboutTitle);
            this.panelWhite.Controls.Add(this.registerButton);
            this.panelWhite.Controls.Add(this.imageLogo);
            this.panelWhite.Controls.Add(this.licenseLabel);
            this.panelWhite.Controls.Add(this.citationHeaderLabel);
            this.panelWhite.Controls.Add(this.citationLabel);
            this.panelWhite.Controls.Add(this.AboutUser);
            this.panelWhite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWhite.Location = new System.Drawing.Point(0, 0);
            this.panelWhite.Name = "panelWhite";
            this.panelWhite.Size = new System.Drawing.Size(538, 233);
            this.panelWhite.TabIndex = 21;
            // 
            // CopyrightLabel
            // 
            this.CopyrightLabel.AutoSize = true;
            this.CopyrightLabel.ForeColor = System.Drawing.SystemColors.GrayText;
            this.CopyrightLabel.Location = new System.Drawing.Point(142, 207);
            this.CopyrightLabel.Margin = new System.Windows.Forms.Padding(9, 0, 3, 0);
            this.CopyrightLabel.Name = "CopyrightLabel";
            this.CopyrightLabel.Size = new System.Drawing.Size(206, 13);
            this.CopyrightLabel.TabIndex = 31;
            this.CopyrightLabel.Text = "© 2017 SelreNo Inc. All rights reserved";
            // 
            // copyCitationButton
            // 
            this.copyCitationButton.AutoSize = true;
            this.copyCitationButton.Location = new System.Drawing.Point(145, 176);
            this.copyCitationButton.MinimumSize = new System.Drawing.Size(75, 23);
            this.copyCitationButton.Name = "copyCitationButton";
            this.copyCitationButton.Size = new System.Drawing.Size(120, 23);
            this.copyCitationButton.TabIndex = 3010;
            this.copyCitationButton.Text = "Copy to the clipboard";
            this.copyCitationButton.UseVisualStyleBackColor = true;
            this.copyCitationButton.Click += new System.EventHandler(this.copyToClipboard_Click);
            // 
            // aboutVersion
            // 
            this.aboutVersion.AutoSize = true;
            this.aboutVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.aboutVersion.ForeColor = System.Drawing.SystemColors.GrayText;
            this.aboutVersion.Location = new System.Drawing.Point(142, 30);
            this.aboutVersion.Margin = new System.Windows.Forms.Padding(9, 0, 3, 0);
            this.aboutVersion.Name = "aboutVersion";
            this.aboutVersion.Size = new System.Drawing.Size(80, 13);
            this.aboutVersion.TabIndex = 23;
            this.aboutVersion.Text = "Version number";
            // 
            // aboutTitle
            // 
            this.aboutTitle.AutoSize = true;
            this.aboutTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.aboutTitle.Location = new System.Drawing.Point(142, 11);
            this.aboutTitle.Margin = new System.Windows.Forms.Padding(9, 3, 3, 3);
            this.aboutTitle.Name = "aboutTitle";
            this.aboutTitle.Size = new System.Drawing.Size(130, 18);
            this.aboutTitle.TabIndex = 22;
            this.aboutTitle.Text = "StatPlus / StatFi";
            // 
            // imageLogo
            // 
            this.imageLogo.BackgroundImage = EvmeNex.Properties.Resources.about_logo192;
            this.imageLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.imageLogo.ErrorImage = null;
            this.imageLogo.Location = new System.Drawing.Point(12, 13);
            this.imageLogo.Name = "imageLogo";
            this.imageLogo.Size = new System.Drawing.Size(128, 128);
            this.imageLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imageLogo.TabIndex = 29;
            this.imageLogo.TabStop = false;
            // 
            // licenseLabel
            // 
            this.licenseLabel.AutoSize = true;
            this.licenseLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.licenseLabel.Location = new System.Drawing.Point(142, 59);
            this.licenseLabel.Margin = new System.Windows.Forms.Padding(9, 0, 3, 0);
            this.licenseLabel.Name = "licenseLabel";
            this.licenseLabel.Size = new System.Drawing.Size(134, 15);
            this.licenseLabel.TabIndex = 21;
            this.licenseLabel.Text = "License Information";
            // 
            // citationHeaderLabel
            // 
            this.citationHeaderLabel.AutoSize = true;
            this.citationHeaderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.8F, System.Drawing.FontStyle.Bold);
            this.citationHeaderLabel.Location = new System.Drawing.Point(142, 124);
            this.citationHeaderLabel.Name = "citationHeaderLabel";
            this.citationHeaderLabel.Size = new System.Drawing.Size(56, 15);
            this.citationHeaderLabel.TabIndex = 25;
            this.citationHeaderLabel.Text = "Citation";
            // 
            // citationLabel
            // 
            this.citationLabel.AutoSize = true;
            this.citationLabel.Location = new System.Drawing.Point(142, 142);
            this.citationLabel.MaximumSize = new System.Drawing.Size(320, 0);
            this.citationLabel.Name = "citationLabel";
            this.citationLabel.Size = new System.Drawing.Size(318, 26);
            this.citationLabel.TabIndex = 26;
            this.citationLabel.Text = "StatPlus, SelreNo Inc. - statistical analysis program. Version v6. See http://www.selreno.com/en/";
            this.citationLabel.Click += new System.EventHandler(this.copyToClipboard_Click);
            // 
            // AboutUser
            // 
            this.AboutUser.AutoSize = true;
            this.AboutUser.Location = new System.Drawing.Point(142, 78);
            this.AboutUser.Margin = new System.Windows.Forms.Padding(9, 0, 3, 0);
            this.AboutUser.Name = "AboutUser";
            this.AboutUser.Size = new System.Drawing.Size(73, 13);
            this.AboutUser.TabIndex = 27;
            this.AboutUser.Text = "License name";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(538, 270);
            this.Controls.Add(this.panelWhite);
            this.Controls.Add(this.panelBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 45);
            this.Name = "AboutForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AboutForm_FormClosing);
            this.Load += new System.EventHandler(this.AboutForm_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelWhite.ResumeLayout(false);
            this.panelWhite.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageLogo)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button supportCenterButton;
        private System.Windows.Forms.Button registerButton;
        private System.Windows.Forms.Panel panelWhite;
        private System.Windows.Forms.Label aboutVersion;
        private System.Windows.Forms.Label aboutTitle;
        private System.Windows.Forms.PictureBox imageLogo;
        private System.Windows.Forms.Label licenseLabel;
        private System.Windows.Forms.Label citationHeaderLabel;
        public System.Windows.Forms.Label citationLabel;
        public System.Windows.Forms.Label AboutUser;
        private System.Windows.Forms.Button viewLicense;
        private System.Windows.Forms.Button copyCitationButton;
        public System.Windows.Forms.Label CopyrightLabel;
        private System.Windows.Forms.Button OkButton;
    }
}
