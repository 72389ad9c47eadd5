using System.Drawing;
using System.Windows.Forms;

namespace BravoNix.Processes
{
    /// <summary>
    /// Asks for the Talvenia user name, password and memorable data when the host's credential is
    /// missing or was refused (BravoNixProcess.CheckLoginCredentials).
    /// </summary>
    public class frmLogin : Form
    {
        private readonly TextBox txtUserName = new TextBox();
        private readonly TextBox txtPassword = new TextBox();
        private readonly TextBox txtMemorableData = new TextBox();

        public frmLogin()
        {
            // The caption follows the shared system caption, so it changes with SystemRes.
            Text = Talvenia.General.SystemRes.SystemCaption + " Login";
            Name = "frmLogin";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(330, 150);

            txtUserName.Name = "txtUserName";
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '*';
            txtMemorableData.Name = "txtMemorableData";
            txtMemorableData.PasswordChar = '*';
            AddRow("User name", txtUserName, 12);
            AddRow("Password", txtPassword, 42);
            AddRow("Memorable data", txtMemorableData, 72);

            // The OK button closes the dialog with DialogResult.OK at once; nothing entered is
            // checked here.
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(162, 112) };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(243, 112) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // Enter and Escape act as OK and Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The label sits 3 pixels lower than its box so their text lines up; callers space rows 30
        /// pixels apart.
        /// </summary>
        private void AddRow(string caption, TextBox box, int top)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), AutoSize = true });
            box.Location = new Point(120, top);
            box.Width = 198;
            Controls.Add(box);
        }

        public BravoNix.Entities.LoginCredential GetLoginCredential()
        {
            // Only the user name is trimmed; the password and memorable data are passed on exactly
            // as typed, spaces included.
            return new BravoNix.Entities.LoginCredential(txtUserName.Text.Trim(), txtPassword.Text, txtMemorableData.Text);
        }
    }
}
