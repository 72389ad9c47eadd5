/*
 * Extension methods that read a six-item argument list. Check scheduled mode first, because the
 * capture methods index positions 1 to 5 without checking the count.
 */
using System.Collections.Generic;
using BravoNix.Entities;

namespace LorleNo
{
    public static class StringArgExtensionMethods
    {
        public static bool CheckIfLaunchedInScheduledMode(this IList<string> strArgs)
        {
            // The flag comparison ignores case, so "/Scheduler" also matches.
            return strArgs.Count == 6 && strArgs[0].ToLower() == "/scheduler";
        }

        public static LoginCredential CaptureTalveniaCredentials(this IList<string> strArgs)
        {
            return new LoginCredential(strArgs[1], strArgs[2], strArgs[3]);
        }

        public static Talvenia.SYMETROLinking.SYMETROCredentials CaptureSymetroCredentials(this IList<string> strArgs)
        {
            // "[trusted]" in position 4, in any case, selects the current Windows user; otherwise
            // the username is lowercased.
            return strArgs[4].ToLower() == "[trusted]"
                ? new Talvenia.SYMETROLinking.SYMETROCredentials {UseCurrentWindowsUser = true}
                : new Talvenia.SYMETROLinking.SYMETROCredentials {Username = strArgs[4].ToLower(), Password = strArgs[5]};
        }   
    }
}
