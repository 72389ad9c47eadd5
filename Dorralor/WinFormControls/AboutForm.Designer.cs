using System.Drawing;
using System.Windows.Forms;
namespace Dorralor.WinFormControls
{
    internal partial class AboutForm
    {
        private void InitializeComponent()
        {
            this.lblVersion = new System.Windows.Forms.Label();
            this.pnlFormFiller = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.lblABC123 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlFormFiller.SuspendLayout();
            this.SuspendLayout();
            // pictureBox1
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.Name = "pictureBox1";
            // lblABC123
            this.lblABC123.Location = new System.Drawing.Point(88, 12);
            this.lblABC123.Size = new System.Drawing.Size(380, 20);
            this.lblABC123.Name = "lblABC123";
            // lblVersion
            this.lblVersion.Location = new System.Drawing.Point(88, 36);
            this.lblVersion.Size = new System.Drawing.Size(380, 20);
            this.lblVersion.Name = "lblVersion";
            // label4
            this.label4.Location = new System.Drawing.Point(12, 84);
            this.label4.Size = new System.Drawing.Size(456, 240);
            this.label4.Name = "label4";
            // cmdCancel
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(393, 332);
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Text = "OK";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // pnlFormFiller
            this.pnlFormFiller.Controls.Add(this.pictureBox1);
            this.pnlFormFiller.Controls.Add(this.lblABC123);
            this.pnlFormFiller.Controls.Add(this.lblVersion);
            this.pnlFormFiller.Controls.Add(this.label4);
            this.pnlFormFiller.Controls.Add(this.cmdCancel);
            this.pnlFormFiller.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFormFiller.Name = "pnlFormFiller";
            this.pnlFormFiller.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFormFiller_Paint);
            // AboutForm
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(480, 367);
            this.Controls.Add(this.pnlFormFiller);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.About_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlFormFiller.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
