namespace Talvenia.Connection
{
    /// <summary>
    /// The connection string of the Talvenia database that CredentialChecker's stored procedures run on.
    /// </summary>
    public class DBConnectionString
    {
        public DBConnectionString(string activeConnection)
        {
            ActiveConnection = activeConnection;
        }

        public string ActiveConnection { get; private set; }
    }
}
