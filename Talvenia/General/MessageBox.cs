using System.Windows.Forms;

namespace Talvenia.General
{
    /// <summary>
    /// The program's own alert boxes (Talvenia caption, OK or Yes/No), kept apart from the WinForms MessageBox.
    /// </summary>
    public static class MessageBox
    {
        private const string Caption = "Talvenia";

        public static void ShowSimpleAlertBox(string message)
        {
            ShowSimpleAlertBox(null, message);
        }

        public static void ShowSimpleAlertBox(IWin32Window owner, string message)
        {
            System.Windows.Forms.MessageBox.Show(owner, message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public static DialogResult ShowYesNoAlertBox(IWin32Window owner, string message)
        {
            return ShowYesNoAlertBox(owner, message, true);
        }

        /// <summary>
        /// defaultYes picks the button that Enter presses: Yes, or No when false.
        /// </summary>
        public static DialogResult ShowYesNoAlertBox(IWin32Window owner, string message, bool defaultYes)
        {
            return System.Windows.Forms.MessageBox.Show(owner, message, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                defaultYes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2);
        }
    }
}
