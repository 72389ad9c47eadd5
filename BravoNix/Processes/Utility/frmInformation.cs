using System.Drawing;
using System.Windows.Forms;

namespace BravoNix.Processes.Utility
{
    /// <summary>
    /// Tells the user the new message was created and where Talvenia shows it, before the running
    /// Talvenia is raised (BravoNixProcess.Send/SendHtml). The message text is the service's.
    /// </summary>
    public class frmInformation : Form
    {
        public frmInformation(BravoNix.Entities.Devices devices, string message)
        {
            Text = Talvenia.General.SystemRes.SystemCaption;
            Name = "frmInformation";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(380, 130);

            string screen = (devices & BravoNix.Entities.Devices.EMail) == BravoNix.Entities.Devices.EMail ? "'Send an email' screen" : "'Send a text' screen";
            Controls.Add(new Label { Name = "lblMessage", Text = message + "\r\n\r\nYour new message will be displayed on the " + screen + ".", Location = new Point(12, 12), Size = new Size(356, 76) });
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(293, 95) };
            Controls.Add(btnOK);
            AcceptButton = CancelButton = btnOK;
        }
    }
}
