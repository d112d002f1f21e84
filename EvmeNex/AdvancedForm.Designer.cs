namespace EvmeNex
{
    partial class AdvancedForm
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
            this.mainDataPanel = new System.Windows.Forms.TableLayoutPanel();
            this.cancel = new System.Windows.Forms.Button();
            this.ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainDataPanel
            // 
            this.mainDataPanel.AutoSize = true;
            this.mainDataPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainDataPanel.ColumnCount = 2;
            this.mainDataPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainDataPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainDataPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainDataPanel.Location = new System.Drawing.Point(0, 0);
            this.mainDataPanel.Name = "mainDataPanel";
            this.mainDataPanel.Size = new System.Drawing.Size(284, 262);
            this.mainDataPanel.TabIndex = 0;
            // 
            // cancel
            // 
            this.cancel.AutoSize = true;
            this.cancel.Dock = System.Windows.Forms.DockStyle.Left;
            this.cancel.Location = new System.Drawing.Point(0, 0);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(49, 24);
            this.cancel.TabIndex = 1;
            this.cancel.Text = "Cancel";
            // 
            // ok
            // 
            this.ok.AutoSize = true;
            this.ok.Dock = System.Windows.Forms.DockStyle.Left;
            this.ok.Location = new System.Drawing.Point(0, 0);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(29, 24);
            this.ok.TabIndex = 1;
            this.ok.Text = "O&K";
            // 
            // AdvancedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.mainDataPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AdvancedForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AdvancedForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.TableLayoutPanel mainDataPanel;
        public System.Windows.Forms.Button cancel;
        public System.Windows.Forms.Button ok;
    }
}
