using System;
using System.Linq;

namespace Talvenia.Entities
{
    /// <summary>
    /// A contact's mobile number in international form (e.g. 447700900123), empty until one is set.
    /// </summary>
    [Serializable]
    public class MobileNumber
    {
        private string _number = string.Empty;

        public string GetNumber
        {
            get { return _number; }
        }

        /// <summary>
        /// Takes a number as SYMETRO holds it ("07700 900123", "+44 7700 900123", "0044..."): keeps it,
        /// as 44 followed by the 10 digits from the 7, and returns true when it is a UK mobile (07 and
        /// 11 digits); otherwise leaves the number unchanged and returns false.
        /// </summary>
        public bool ConvertNumberFromSYMETRO(string symetroNumber)
        {
            string digits = new string((symetroNumber ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digits.StartsWith("0044"))
                digits = "0" + digits.Substring(4);
            else if (digits.StartsWith("44"))
                digits = "0" + digits.Substring(2);

            if (digits.Length != 11 || !digits.StartsWith("07"))
                return false;

            _number = "44" + digits.Substring(1);
            return true;
        }
    }
}
