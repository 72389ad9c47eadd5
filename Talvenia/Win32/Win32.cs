using System;
using System.Runtime.InteropServices;

namespace Talvenia.Win32
{
    /// <summary>
    /// Win32 - get rid of inbuilt close buttons on the standard Form
    /// </summary>
    public class Win32
    {
        /// <summary>
        /// Win32 standard defn for closing the form
        /// </summary>
        public const Int32 WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// Win32 standard defn for command to close the form
        /// </summary>
        public const Int32 SC_CLOSE = 0xF060;

        /// <summary>
        /// Search alghorithm 
        /// </summary>
        /// <param name="lpClassName"></param>
        /// <param name="lpWindowName"></param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public extern static int FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// Handles are passed as int, so a caller sending SC_CLOSE with WM_SYSCOMMAND uses the
        /// value FindWindow returned.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public extern static int SendMessage(int hWnd, uint Msg,
                                        int wParam, int lParam);
    }
}
