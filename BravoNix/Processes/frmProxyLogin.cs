using System.Drawing;
using System.Net;
using System.Windows.Forms;
using Talvenia.Connection;
using Talvenia.Security;

namespace BravoNix.Processes
{
    /// <summary>
    /// Asks for the proxy server's user name, password and domain when the proxy answers
    /// "Proxy Authentication Required" (BravoNixProcess.CheckConnectionAndLoginCredential).
    /// </summary>
    public class frmProxyLogin : Form
    {
        private readonly TextBox txtUserName = new TextBox { Name = "txtUserName" };
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", PasswordChar = '*' };
        private readonly TextBox txtDomain = new TextBox { Name = "txtDomain" };

        public frmProxyLogin(UserVariables userVariables)
        {
            Text = "Proxy Server Login";
            Name = "frmProxyLogin";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(330, 150);

            AddRow("User name", txtUserName, 12);
            AddRow("Password", txtPassword, 42);
            AddRow("Domain", txtDomain, 72);

            // Unlike frmLogin, OK has no DialogResult, so the dialog stays open until btnOK_Click
            // accepts the input.
            Button btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(162, 112) };
            btnOK.Click += btnOK_Click;
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(243, 112) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void AddRow(string caption, TextBox box, int top)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), AutoSize = true });
            box.Location = new Point(120, top);
            box.Width = 198;
            Controls.Add(box);
        }

        /// <summary>
        /// The credentials entered, set once OK has passed ProxyCredentials.Validate.
        /// </summary>
        public NetworkCredential Credentials { get; private set; }

        /// <summary>
        /// A failed ProxyCredentials.Validate shows the readable errors and leaves the dialog open
        /// with Credentials unchanged.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            ProxyCredentials credentials = new ProxyCredentials(txtUserName.Text, txtPassword.Text, txtDomain.Text);
            ValidationErrors errors = new ValidationErrors();
            if (!credentials.Validate(ref errors))
            {
                Talvenia.General.MessageBox.ShowSimpleAlertBox(errors.GenerateReadableString());
                return;
            }
            // Credentials is set before DialogResult, so a caller that sees OK always finds a
            // validated value.
            Credentials = credentials;
            // Setting DialogResult closes a modal form; this is the only path that yields OK.
            DialogResult = DialogResult.OK;
        }
    }
}
