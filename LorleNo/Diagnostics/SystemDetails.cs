using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace LorleNo.Diagnostics
{
  public static class SystemDetails
  {
    public static IList<string> DisplayInstalledApplications()
    {
      const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

      var output = new List<string>();

      // Reads only the 64-bit or native view of HKLM for this process. OpenSubKey returns null if
      // the key is missing, and key is used without a check.
      using (var key = Registry.LocalMachine.OpenSubKey(UninstallKey))
      {
        output.AddRange(key
                          // First we get the array of stuff
                          .GetSubKeyNames()
                          // We then pair each name with its registry key
                          .Select(a => new {S = a, R = key.OpenSubKey(a)})
                          // and take the value DisplayName from that key
                          .Select(a => new {Application = a.R.GetValue("DisplayName")})
                          .ToList()
                          // We then remove any nulls
                          .Where(c => c.Application != null)
                          // And transform those that remain into a string
                          .Select(c => c.Application.ToString()));
      }

      return output;
    }
  }
}
