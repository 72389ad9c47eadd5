using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Talvenia.Connection;

namespace BravoNix.Processes
{
    /// <summary>
    /// Lets the user give the proxy server (address and port) the sign-in goes through, after the
    /// connection to the Talvenia centre failed. A blank address means no proxy.
    /// </summary>
    public class ConfigureProxySettings : Form
    {
        private readonly TextBox txtAddress = new TextBox { Name = "txtAddress", Location = new Point(120, 12), Width = 198 };
        private readonly NumericUpDown numPort = new NumericUpDown { Name = "numPort", Location = new Point(120, 42), Maximum = 65535, Value = 8080 };

        public ConfigureProxySettings(UserVariables userVariables)
        {
            Text = Talvenia.General.SystemRes.SystemCaption + " Proxy Settings";
            Name = "ConfigureProxySettings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(330, 115);

            Controls.Add(new Label { Text = "Proxy address", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(txtAddress);
            Controls.Add(new Label { Text = "Port", Location = new Point(12, 45), AutoSize = true });
            Controls.Add(numPort);

            Button btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(162, 80) };
            btnOK.Click += btnOK_Click;
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(243, 80) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            string address = txtAddress.Text.Trim();
            // Later web calls in this process, the sign-in retry included, go through the default proxy.
            WebRequest.DefaultWebProxy = address.Length == 0 ? new WebProxy() : new WebProxy(new CustomProxy(address, (int)numPort.Value).FormattedProxy);
            DialogResult = DialogResult.OK;
        }
    }
}
