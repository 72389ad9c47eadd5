using System;
using Talvenia.FileHandling;

namespace Talvenia.General
{
    /// <summary>
    /// The program's name and version, and the SyncGateway address from the program's Talvenia.config.
    /// </summary>
    public static class SystemRes
    {
        public const string SystemCaption = "Talvenia";

        public static string SystemVersion
        {
            get { return typeof(SystemRes).Assembly.GetName().Version.ToString(); }
        }

        public static string SyncGatewayUrl
        {
            get { return new AppSettingsManager(AppDomain.CurrentDomain.BaseDirectory, "Talvenia.config").GetValue("SyncGatewayUrl"); }
        }
    }
}
