using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using LorleNo.Screens.Login;
using Talvenia.General;
using Talvenia.Security;

namespace LorleNo
{
    public static class Program
    {
        /// <summary>
        /// The main window's menu: a row with ParentId 0 is a heading, the rows under it open the form named by ScreenFormName.
        /// </summary>
        public static readonly List<MenuData> MenuRows = new List<MenuData>
        {
            new MenuData { ParentId = 0, ItemId = 70, Description = "&Members", SortOrder = 70 },
            new MenuData { ParentId = 70, ItemId = 71, Description = "Import members and groups from a CSV file", ScreenFormName = "frmImportFromSIMSorCSV", SortOrder = 1 },
            new MenuData { ParentId = 0, ItemId = 75, Description = "&Replies", SortOrder = 75 },
            new MenuData { ParentId = 75, ItemId = 76, Description = "Inbound replies", ScreenFormName = "frmInboundMessages", SortOrder = 1 },
        };

        /// <summary>
        /// Talvenia.exe: the sign-in screen, then the main window.
        /// Talvenia.exe &lt;user&gt; &lt;memorable&gt; &lt;sessionId&gt; (the BravoNix plug-in's launch): straight to the main window
        /// when the server knows that session.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            UserVariables userVariables = new UserVariables();

            if (args.Length > 0 && args[0].Equals("/scheduler", StringComparison.OrdinalIgnoreCase))
            {
                // Talvenia.exe /scheduler <user> <password> <memorable> <symetroUser> <symetroPassword>: the unattended MIS
                // import, no window (StringArgExtensionMethods; its own issue).
                return 1;
            }

            if (!StartSessionFromArguments(args, userVariables))
            {
                using (frmSignIn signIn = new frmSignIn(userVariables))
                {
                    if (signIn.ShowDialog() != DialogResult.OK) return 1;
                }
            }

            userVariables.Dashboard = new frmDashboard(MenuRows, userVariables);
            Application.Run(userVariables.Dashboard);
            return 0;
        }

        /// <summary>
        /// With the arguments &lt;user&gt; &lt;memorable&gt; &lt;sessionId&gt;, takes on that session if the server knows it.
        /// </summary>
        public static bool StartSessionFromArguments(string[] args, UserVariables userVariables)
        {
            int sessionId;
            if (args.Length != 3 || !int.TryParse(args[2], out sessionId)) return false;
            try
            {
                userVariables.StartSession(new SessionCredential(args[0], args[1], sessionId));
                return true;
            }
            catch (Exception ex) when (ex is SoapException || ex is WebException)
            {
                ErrorHandling.fWriteErrorLog("Launch with session " + sessionId + ": " + ex.Message);
                return false;
            }
        }
    }
}
