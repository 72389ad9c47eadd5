using System;
using System.Linq;
using Talvenia.DesktopSecurity.Credentials.Models;
using System.Text.RegularExpressions;

namespace Talvenia.DesktopSecurity.Credentials
{
    public class CredentialValidator
    {
        public CredentialValidator()
        {

        }

        /// <summary>
        /// Null or whitespace in either argument gives EmptyCredentials before any pattern is
        /// tried; useNewMethod picks which policy applies.
        /// </summary>
        public ValidationResultModel IsCredentialValid(string credential, bool useNewMethod, string userName)
        {
            if (String.IsNullOrWhiteSpace(credential) || String.IsNullOrWhiteSpace(userName))
            {
                return ValidationResultModel.EmptyCredentials;
            }

            if(useNewMethod)
            {
                return IsPatternValidNewPolicy(credential, userName);
            }
            
            return IsPatternValid(credential);
        }

        private ValidationResultModel IsPatternValidNewPolicy(string credential, string userName)
        {

            // The username check ignores case, so "Smith" is rejected inside "xSMITH12".
            if (credential.ToLower().Contains(userName.ToLower()))
            {
                return ValidationResultModel.ContainsUsername;
            }
            /// Requirements for this, is that the password must contain at least 8 characters, must contain one digit, one lower-case character and one upper-case character. Spaces and symbols are allowed
            Regex pattern = new Regex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])[a-zA-Z0-9 !""#%$&'()*+,\-\/:;\\<=>?@\[\]^_`{|}~]{8,}$");
            if (pattern.IsMatch(credential))
            {
                return ValidationResultModel.Success;
            }
            return ValidationResultModel.FailedNewValidation;
        }

        /// <summary>
        /// Also called directly by CredentialsService, so it repeats the empty check itself.
        /// </summary>
        public ValidationResultModel IsPatternValid(string credential)
        {
            if (String.IsNullOrWhiteSpace(credential))
            {
                return ValidationResultModel.EmptyCredentials;
            }

            /// Requirements for this, is that the password must contain 8 to 15 characters, must contain one digit, one lower-case character and one upper-case character. No spaces allowed
            Regex pattern = new Regex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])[a-zA-Z0-9]{8,15}$");
            if (pattern.IsMatch(credential))
            {
                return ValidationResultModel.Success;
            }
            // The length cap means a 16-character value fails here even with all character classes
            // present.
            return ValidationResultModel.FailedOldValidation;


        }
    }
}
