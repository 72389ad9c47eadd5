using BravoNix.Processes.SymetroControlWebService;
using Talvenia.FileHandling;

namespace BravoNix.Processes
{
    /// <summary>
    /// The plug-in's settings: Talvenia.config in the user's Talvenia profile folder (the one the program uses), which
    /// holds where Talvenia is installed (applicationPath), the SymetroControl web service's address and the user who
    /// last signed in to Talvenia (User, written by the program).
    /// </summary>
    public class UserVariables
    {
        private SymetroControl symetroControl;

        public UserVariables()
        {
            appConfigFile = new AppSettingsManager(UserProfileDirectoryPath, "Talvenia.config");
        }

        public string UserProfileDirectoryPath
        {
            get { return Talvenia.General.SystemRes.UserProfileDirectoryPath; }
        }

        public AppSettingsManager appConfigFile { get; private set; }

        /// <summary>The service at the settings' SymetroControlUrl, made on first use.</summary>
        public SymetroControl SymetroControlWebReference
        {
            get { return symetroControl ?? (symetroControl = new SymetroControl(appConfigFile.GetValue("SymetroControlUrl"))); }
        }
    }
}
