using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Talvenia.General
{
    public static class Networking
    {
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        /// <summary>
        /// Turns a path on a mapped network drive ("S:\SYMETRO") into its UNC form
        /// ("\\server\share\SYMETRO"). Any other path (local drive, UNC already, empty, or a system
        /// with no drive mappings) comes back unchanged.
        /// </summary>
        public static string ConvertNetworkDriveForUncPath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.Length < 2 || path[1] != ':' || Environment.OSVersion.Platform != PlatformID.Win32NT)
                return path;

            StringBuilder remoteName = new StringBuilder(512);
            int length = remoteName.Capacity;
            if (WNetGetConnection(path.Substring(0, 2), remoteName, ref length) != 0)
                return path;
            return remoteName.ToString().TrimEnd('\\') + path.Substring(2);
        }
    }
}
