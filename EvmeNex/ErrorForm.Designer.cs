using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvmeNex
{
    partial class ErrorForm
    {
        private IContainer components = null;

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
            this.panelBottom = new Panel();
            this.reportBug = new Button();
            this.cancel = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.labelSupport = new Label();
            this.image = new PictureBox();
            this.message = new Label();
            this.labelHeader = new Label();
            this.labelEmail = new Label();
            this.buttonOpenTicket = new Button();
            this.textEmail = new TextBox();
            this.panelBottom.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.image)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.reportBug);
            this.panelBottom.Controls.Add(this.cancel);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(0, 146);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(439, 40);
            this.panelBottom.TabIndex = 1;
            // 
            // reportBug
            // 
            this.reportBug.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.reportBug.DialogResult = DialogResult.OK;
            this.reportBug.Location = new Point(241, 7);
            this.reportBug.MinimumSize = new Size(75, 23);
            this.reportBug.Name = "reportBug";
            this.reportBug.Size = new Size(90, 25);
            this.reportBug.TabIndex = 3;
            this.reportBug.Text = "Yes";
            this.reportBug.UseVisualStyleBackColor = true;
            // 
            // cancel
            // 
            this.cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancel.DialogResult = DialogResult.Cancel;
            this.cancel.Location = new Point(337, 7);
            this.cancel.MinimumSize = new Size(75, 23);
            this.cancel.Name = "cancel";
            this.cancel.Size = new Size(90, 25);
            this.cancel.TabIndex = 4;
            this.cancel.Text = "No";
            this.cancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labelSupport, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.image, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.message, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelHeader, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelEmail, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.buttonOpenTicket, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.textEmail, 2, 4);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Margin = new Padding(0);
            this.tableLayoutPanel1.MinimumSize = new Size(465, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(465, 146);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // labelSupport
            // 
            this.labelSupport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelSupport.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labelSupport, 4);
            this.labelSupport.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.labelSupport.Location = new Point(8, 51);
            this.labelSupport.Margin = new Padding(8, 8, 3, 0);
            this.labelSupport.Name = "labelSupport";
            this.labelSupport.Size = new Size(342, 13);
            this.labelSupport.TabIndex = 15;
            this.labelSupport.Text = "If you feel it is a bug, please open a ticket so we can fix it.";
            // 
            // image
            // 
            this.image.Anchor = AnchorStyles.Top;
            this.image.Location = new Point(13, 8);
            this.image.Margin = new Padding(13, 8, 3, 3);
            this.image.Name = "image";
            this.image.Size = new Size(32, 32);
            this.image.SizeMode = PictureBoxSizeMode.StretchImage;
            this.image.TabIndex = 10;
            this.image.TabStop = false;
            // 
            // message
            // 
            this.message.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.message, 3);
            this.message.Dock = DockStyle.Top;
            this.message.Location = new Point(51, 0);
            this.message.MaximumSize = new Size(380, 0);
            this.message.MinimumSize = new Size(0, 32);
            this.message.Name = "message";
            this.message.Padding = new Padding(5, 8, 15, 5);
            this.message.Size = new Size(380, 32);
            this.message.TabIndex = 11;
            this.message.Text = "Message";
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labelHeader, 4);
            this.labelHeader.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.labelHeader.Location = new Point(8, 103);
            this.labelHeader.Margin = new Padding(8, 8, 3, 0);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new Size(243, 13);
            this.labelHeader.TabIndex = 12;
            this.labelHeader.Text = "May we contact you to resolve the issue?";
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new Point(56, 126);
            this.labelEmail.Margin = new Padding(8, 10, 3, 0);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new Size(35, 13);
            this.labelEmail.TabIndex = 13;
            this.labelEmail.Text = "Email:";
            // 
            // buttonOpenTicket
            // 
            this.buttonOpenTicket.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.buttonOpenTicket, 2);
            this.buttonOpenTicket.DialogResult = DialogResult.OK;
            this.buttonOpenTicket.Location = new Point(56, 67);
            this.buttonOpenTicket.Margin = new Padding(8, 3, 3, 3);
            this.buttonOpenTicket.MinimumSize = new Size(90, 25);
            this.buttonOpenTicket.Name = "buttonOpenTicket";
            this.buttonOpenTicket.Size = new Size(90, 25);
            this.buttonOpenTicket.TabIndex = 16;
            this.buttonOpenTicket.Text = "Open Ticket";
            this.buttonOpenTicket.UseVisualStyleBackColor = true;
            this.buttonOpenTicket.Click += new System.EventHandler(this.buttonOpenTicket_Click);
            // 
            // textEmail
            // 
            this.textEmail.Location = new Point(102, 119);
            this.textEmail.Margin = new Padding(8, 3, 3, 3);
            this.textEmail.Name = "textEmail";
            this.textEmail.Size = new Size(202, 20);
            this.textEmail.TabIndex = 14;
            // 
            // ErrorForm
            // 
            this.AcceptButton = this.reportBug;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.CancelButton = this.cancel;
            this.ClientSize = new Size(439, 186);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelBottom);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(550, 500);
            this.MinimizeBox = false;
            this.Name = "ErrorForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Report an issue";
            this.panelBottom.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this.image)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Panel panelBottom;
        private Button reportBug;
        private Button cancel;
        private TableLayoutPanel tableLayoutPanel1;
        private Label message;
        private PictureBox image;
        private Label labelHeader;
        private Label labelEmail;
        private TextBox textEmail;
        private Label labelSupport;
        private Button buttonOpenTicket;
    }
}
