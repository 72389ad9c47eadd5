/*
 * Provides extension helpers that turn loosely formatted strings into a priority, a long, or a
 * digits-only international mobile number. Parsing falls back to null, 99 or 0 instead of
 * throwing. The public mobile conversion passes a fixed "44" to a private overload, which strips
 * non-digits, drops a leading "00" and swaps a leading "0" for the country code.
 */
namespace Talvenia.MIS.ExtensionMethods
{
    using System;
    using System.Linq;

    public static class StringExtensionMethods
    {
        /// <summary>
        /// Non-numeric input gives null, and zero or negative values become 99, so "5" gives 5
        /// while "0" and "-3" both give 99.
        /// </summary>
        public static int? ParsePriority(this string value)
        {
            int priority;

            if (!int.TryParse(value, out priority))
            {
                return null;
            }
            
            if (priority <= 0)
            {
                priority = 99;
            }

            return priority;
        }

        /// <summary>
        /// Returns 0 on any parse failure, so "abc" and "0" give the same result.
        /// </summary>
        public static long ToLong(this string toConvert)
        {
            long value;

            if (long.TryParse(toConvert, out value))
            {
                return value;
            }

            return 0;
        }

        /// <summary>
        /// Assumes UK - so converts 07 to 447
        /// </summary>
        public static string ConvertMobileNumberToInternational(this string mobileNumber)
        {
            return ConvertMobileNumberToInternational(mobileNumber, "44");
        }

        private static string ConvertMobileNumberToInternational(
            this string mobileNumber,
            string internationalCode)
        {
            // Only digit characters survive, so "07123 456-789" becomes "07123456789"; input with
            // no digits at all throws.
            var digits = mobileNumber.ToCharArray().Where(Char.IsDigit).ToList();

            if (!digits.Any())
            {
                throw new FormatException(string.Format("The mobile number is invalid. {0} contains no digits.", mobileNumber));
            }

            mobileNumber = digits.Select(c => c.ToString())
                .Aggregate((a, b) => a + b);

            // Zeros, plus signs and spaces are removed from the code, so "+44" becomes "44".
            internationalCode = internationalCode
                .Replace("0", string.Empty)
                .Replace("+", string.Empty)
                .Replace(" ", string.Empty);

            if (internationalCode.Length > 0)
            {
                if (internationalCode.ToCharArray().Any(c => !Char.IsDigit(c)))
                {
                    throw new FormatException("The international code is not in the expected format. It must only contain numbers and + sign.");
                }
            }

            var numberToConvert = mobileNumber.ToCharArray()
                .Where(Char.IsDigit)
                .Select(c => c.ToString())
                .Aggregate((a, b) => a + b);

            if (string.IsNullOrEmpty(numberToConvert))
            {
                throw new FormatException("The mobile number is invalid.");
            }

            // A leading "00" dialling prefix is dropped only when there are at least six digits,
            // e.g. "0044712345678" gives "44712345678".
            if (numberToConvert.Length >= 6 && numberToConvert.StartsWith("00"))
            {
                numberToConvert = numberToConvert.Substring(2);
            }

            // A single leading zero on more than five digits is replaced by the code, e.g.
            // "07123456789" gives "447123456789"; shorter numbers come back as digits only.
            if (numberToConvert.StartsWith("0")
                && numberToConvert.Length > 5)
            {
                numberToConvert = internationalCode + numberToConvert.Substring(1);
            }

            return numberToConvert;
        }
    }
}
