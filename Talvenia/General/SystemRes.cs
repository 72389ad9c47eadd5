using System;
using System.IO;
using Talvenia.FileHandling;

namespace Talvenia.General
{
    /// <summary>
    /// The program's name and version, the SyncGateway address from the program's Talvenia.config, and the user's
    /// Talvenia folder (its log, stored SYMETRO login and the profile's Talvenia.config, which the plug-in reads too).
    /// </summary>
    public static class SystemRes
    {
        public const string SystemCaption = "Talvenia";

        public static string SystemVersion
        {
            get { return typeof(SystemRes).Assembly.GetName().Version.ToString(); }
        }

        public static string UserProfileDirectoryPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Talvenia"); }
        }

        public static string SyncGatewayUrl
        {
            get { return new AppSettingsManager(AppDomain.CurrentDomain.BaseDirectory, "Talvenia.config").GetValue("SyncGatewayUrl"); }
        }
    }
}
