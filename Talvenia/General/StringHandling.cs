using System.Linq;
using System.Text.RegularExpressions;

namespace Talvenia.General
{
    /// <summary>
    /// Checks and clean-up of text typed in or read from the MIS.
    /// </summary>
    public static class StringHandling
    {
        private static readonly Regex emailAddress = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static bool IsEmailAddressValid(string address)
        {
            return address != null && emailAddress.IsMatch(address.Trim());
        }

        /// <summary>
        /// True for a non-empty string of the digits 0-9 only.
        /// </summary>
        public static bool ContainsOnlyNumbers(string toInspect)
        {
            return !string.IsNullOrEmpty(toInspect) && toInspect.All(c => c >= '0' && c <= '9');
        }

        /// <summary>
        /// True for a non-empty string of the letters A-Z, a-z and the digits 0-9 only.
        /// </summary>
        public static bool ContainsOnlyNumbersAndLetters(string toInspect)
        {
            return !string.IsNullOrEmpty(toInspect) && toInspect.All(c => (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'));
        }

        public static bool ContainsOneCapitalOneLowerOneNumber(string toInspect)
        {
            return toInspect != null && toInspect.Any(c => c >= 'A' && c <= 'Z') && toInspect.Any(c => c >= 'a' && c <= 'z') && toInspect.Any(c => c >= '0' && c <= '9');
        }

        /// <summary>
        /// Trims the text and drops control characters (tabs, line breaks); null gives an empty string.
        /// </summary>
        public static string CleanUpInput(string input)
        {
            return input == null ? string.Empty : new string(input.Where(c => !char.IsControl(c)).ToArray()).Trim();
        }
    }
}
