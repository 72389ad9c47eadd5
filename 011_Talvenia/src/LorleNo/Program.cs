using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LorleNo
{
    public static class Program
    {
        /// <summary>
        /// The main window's menu: a row with ParentId 0 is a heading, the rows under it open the form named by ScreenFormName.
        /// </summary>
        public static readonly List<MenuData> MenuRows = new List<MenuData>();

        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmDashboard(MenuRows));
            return 0;
        }
    }
}
