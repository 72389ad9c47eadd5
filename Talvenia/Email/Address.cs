using System;
using BravoNix.Entities;
using Talvenia.General;

namespace Talvenia.Email
{
	/// <summary>
	/// Used to generate and split email addresses for third party school gateway email targets
	/// </summary>
	public class Address
	{
		private Address() 
		{
		}

        /// <summary>
        /// Used to generate an email address for a specified school, including the domain name
        /// </summary>
        /// <param name="schoolDFESNumber"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        public static string GenerateFromAddress(string schoolDFESNumber, string domain)
        {
            return "SC" + schoolDFESNumber + "a" + domain;
        }
        /// <summary>
        /// Returns just the DFES number part of the email provided
        /// Works in both directions - used for trimming to DFES number or just stripping sc and a off
        /// Returns blank if empty string provided
        /// </summary>
        /// <param name="userPartOfEmailAddress">user part of email address - use @ part stripped.</param>
        /// <returns></returns>
        private static string StripUserPartToDFESNumber(string userPartOfEmailAddress)
        {
            string result = "";
            //Definately we want the SC on the front and a on the back
            if (userPartOfEmailAddress.Length > 3 && userPartOfEmailAddress.ToLower().StartsWith("sc") && userPartOfEmailAddress.ToLower().EndsWith("a"))
                {
                    result = userPartOfEmailAddress; 
                    // EditReplace removes every "sc" and "a", not only the prefix and suffix. The
                    // result is lower case, and any leftover letters are rejected later by the
                    // digits-only check.
                    result = result.ToLower().EditReplace("sc", "");
                    result = result.ToLower().EditReplace("a", "");
                }
            return result;
        }

        /// <summary>
        /// Used to extract the DFES number from the supplied email address based on the domain supplied
        /// Returns blank if none found
        /// </summary>
        /// <param name="emailAddress">email address to check</param>
        /// <param name="mailSendDomain">mail send domain</param>
        /// <returns></returns>
        public static string GetDFESNumberFromAddress(string emailAddress, string mailSendDomain)
        {
            string DFESNumberToReturn = "";
            // Checks that the domain appears anywhere in the address, case-insensitively. It is
            // not anchored to the end.
            if (!Address.IsEmailAddressFromDomain(emailAddress, mailSendDomain))
                return "";
            //now check user part
            string toInspect = StripUserPartToDFESNumber(GetUserPartOfEmailAddress(emailAddress));
            // Anything that is not all digits after stripping gives an empty string.
            if (toInspect.Length == 0)
                DFESNumberToReturn = "";
            else if (StringHandling.ContainsOnlyNumbers(toInspect))
                DFESNumberToReturn = toInspect;

            return DFESNumberToReturn;
        }
        /// <summary>
        /// yank the user part of the email address from any found
        /// </summary>
        /// <param name="address">address supplied</param>
        /// <returns></returns>
        private static string GetUserPartOfEmailAddress(string address)
        {
            // Throws if the address has no "@", because IndexOf returns -1.
            return address.Substring(0, address.IndexOf("@"));
           
        }
        /// <summary>
        /// Used to check whether an email address contains the supplied domain (case insensitive)
        /// </summary>
        /// <param name="emailAddress">email address to test</param>
        /// <param name="domain">domain</param>
        /// <returns>Returns true if the email address contains the domain</returns>
        private static bool IsEmailAddressFromDomain(string emailAddress, string domain)
        {
            return (emailAddress.ToLower().IndexOf(domain.ToLower()) > -1);
        }
	}
}
