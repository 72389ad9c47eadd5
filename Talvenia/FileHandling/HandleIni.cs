using System;
using System.IO;

namespace Talvenia.FileHandling
{
    /// <summary>
    /// Reads values from an ini file ([Section] lines, then key=value lines; ';' starts a comment).
    /// Section and key names match in any case.
    /// </summary>
    public class HandleIni
    {
        private readonly string path;

        public HandleIni(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The trimmed value of key in section, or defaultValue when the file, section or key is absent.
        /// </summary>
        public string ReadValue(string section, string key, string defaultValue)
        {
            if (!File.Exists(path))
                return defaultValue;

            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int equals = line.IndexOf('=');
                if (inSection && equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(equals + 1).Trim();
            }
            return defaultValue;
        }
    }
}
