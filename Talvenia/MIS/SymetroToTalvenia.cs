/*
 * Exposes one shared instance that holds a debug path, an offline data path and a logging flag. It
 * logs in by initializing the gateway, clearing the cached data, then passing the credentials to
 * the gateway's data interface.
 */
namespace Talvenia.MIS
{
    public class SymetroToTalvenia
    {
        private static readonly SymetroToTalvenia Instance = new SymetroToTalvenia();

        private string debugPath = string.Empty;

        private SymetroToTalvenia()
        {
        }

        public static SymetroToTalvenia Current
        {
            get
            {
                return Instance;
            }
        }

        public string DebugPath
        {
            get
            {
                return debugPath;
            }
            set
            {
                // A path to a directory that does not exist is ignored and the previous value is
                // kept.
                if (!System.IO.Directory.Exists(value))
                    return;

                debugPath = value;
            }
        }

        public string OfflineDataPath
        {
            set
            {
                if (!System.IO.Directory.Exists(value))
                    return;

                GetData.SYMETRODataInterface.OfflineDataPath = value;
            }
        }

        public bool ExtendedLogging { get; set; }

        public void Login(string symetroPath, string username, string password, int? symetroSignature)
        {
            SymetroGateway.Initialise(symetroPath);
            // Clearing here means data cached during an earlier session is fetched again on the
            // next import.
            SymetroDataCache.Current.ClearSymetroCache();
            SymetroGateway.DataInterface.Login(username, password, symetroSignature);
        }
    }
}
