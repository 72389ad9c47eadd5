using System;

namespace Talvenia.SYMETROLinking
{
    /// <summary>
    /// The SYMETRO user and password the program signs in to SYMETRO with, or the current Windows user
    /// (trusted connection) when UseCurrentWindowsUser is set. New credentials hold empty strings.
    /// </summary>
    [Serializable]
    public class SYMETROCredentials
    {
        public string Username = string.Empty;
        public string Password = string.Empty;
        public bool UseCurrentWindowsUser;
    }
}
