namespace EvmeNex {
    partial class HelpForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            toolStripButtonBack = new System.Windows.Forms.ToolStripButton();
            toolStripButtonForward = new System.Windows.Forms.ToolStripButton();
            toolStripButtonHome = new System.Windows.Forms.ToolStripButton();
            toolStripButtonDefaultBrowser = new System.Windows.Forms.ToolStripButton();
            webBrowser = new System.Windows.Forms.WebBrowser();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripButtonBack, toolStripButtonForward, toolStripButtonHome, toolStripButtonDefaultBrowser });
            toolStrip1.Location = new System.Drawing.Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new System.Drawing.Size(1000, 25);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonBack
            // 
            toolStripButtonBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonBack.Image = (System.Drawing.Image)Properties.Resources.help_arrow_Back;
            toolStripButtonBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonBack.Name = "toolStripButtonBack";
            toolStripButtonBack.Size = new System.Drawing.Size(23, 22);
            toolStripButtonBack.Text = "Back";
            toolStripButtonBack.Click += toolStripButtonBack_Click;
            // 
            // toolStripButtonForward
            // 
            toolStripButtonForward.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonForward.Image = (System.Drawing.Image)Properties.Resources.help_arrow_Forward;
            toolStripButtonForward.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonForward.Margin = new System.Windows.Forms.Padding(0, 0, 20, 0);
            toolStripButtonForward.Name = "toolStripButtonForward";
            toolStripButtonForward.Size = new System.Drawing.Size(23, 25);
            toolStripButtonForward.Text = "Forward";
            toolStripButtonForward.Click += toolStripButtonForward_Click;
            // 
            // toolStripButtonHome
            // 
            toolStripButtonHome.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonHome.Image = (System.Drawing.Image)Properties.Resources.help_Home;
            toolStripButtonHome.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonHome.Margin = new System.Windows.Forms.Padding(0, 0, 20, 0);
            toolStripButtonHome.Name = "toolStripButtonHome";
            toolStripButtonHome.Size = new System.Drawing.Size(23, 25);
            toolStripButtonHome.Text = "Home";
            toolStripButtonHome.Click += toolStripButtonHome_Click;
            // 
            // toolStripButtonDefaultBrowser
            // 
            toolStripButtonDefaultBrowser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            toolStripButtonDefaultBrowser.Image = (System.Drawing.Image)Properties.Resources.help_openBrowser;
            toolStripButtonDefaultBrowser.ImageTransparentColor = System.Drawing.Color.Magenta;
            toolStripButtonDefaultBrowser.Name = "toolStripButtonDefaultBrowser";
            toolStripButtonDefaultBrowser.Size = new System.Drawing.Size(23, 22);
            toolStripButtonDefaultBrowser.Text = "Default browser";
            toolStripButtonDefaultBrowser.Click += toolStripButtonDefaultBrowser_Click;
            // 
            // webBrowser
            // 
            webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            webBrowser.Location = new System.Drawing.Point(0, 25);
            webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser.Name = "webBrowser";
            webBrowser.Size = new System.Drawing.Size(1000, 675);
            webBrowser.TabIndex = 1;
            // 
            // HelpForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            ClientSize = new System.Drawing.Size(1000, 700);
            Controls.Add(webBrowser);
            Controls.Add(toolStrip1);
            Name = "HelpForm";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Help";
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonForward;
        private System.Windows.Forms.ToolStripButton toolStripButtonBack;
        private System.Windows.Forms.ToolStripButton toolStripButtonHome;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.ToolStripButton toolStripButtonDefaultBrowser;
    }
}
