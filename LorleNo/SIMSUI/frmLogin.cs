using System.Drawing;
using System.Windows.Forms;
using Talvenia.SYMETROLinking;

namespace LorleNo.SIMSUI
{
    /// <summary>
    /// Asks for the SYMETRO user name and password (ImportData's SYMETRO link), and whether to
    /// remember them.
    /// </summary>
    public class frmLogin : Form
    {
        /// <summary>
        /// OK and Cancel close the dialog through their DialogResult alone, and Enter and Esc reach
        /// them through AcceptButton and CancelButton.
        /// </summary>
        internal readonly TextBox txtUsername = new TextBox { Name = "txtUsername", Location = new Point(120, 16), Width = 180 };
        internal readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Location = new Point(120, 48), Width = 180, UseSystemPasswordChar = true };
        internal readonly CheckBox chkRemember = new CheckBox { Name = "chkRemember", Location = new Point(120, 80), Width = 200, Text = "Remember my SYMETRO login" };
        internal readonly Button cmdOK = new Button { Name = "cmdOK", Location = new Point(144, 112), Text = "OK", DialogResult = DialogResult.OK };
        internal readonly Button cmdCancel = new Button { Name = "cmdCancel", Location = new Point(225, 112), Text = "Cancel", DialogResult = DialogResult.Cancel };

        public frmLogin(UserVariables mUV)
        {
            Text = "Log in to SYMETRO";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 150);
            AcceptButton = cmdOK;
            CancelButton = cmdCancel;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "User name", Location = new Point(16, 19), Width = 100 }, txtUsername,
                new Label { Text = "Password", Location = new Point(16, 51), Width = 100 }, txtPassword,
                chkRemember, cmdOK, cmdCancel
            });
            // Only the user name is filled in. The password box always starts empty, so a
            // remembered password is never shown here.
            if (mUV.SYMETROCredentials != null)
            {
                txtUsername.Text = mUV.SYMETROCredentials.Username;
            }
        }

        public bool PersistSYMETROCredentials
        {
            get { return chkRemember.Checked; }
        }

        /// <summary>
        /// Builds a new object on each call. The user name is trimmed, but the password is kept
        /// exactly as typed.
        /// </summary>
        public SYMETROCredentials GetCredentials()
        {
            return new SYMETROCredentials { Username = txtUsername.Text.Trim(), Password = txtPassword.Text };
        }
    }
}
