using Talvenia.General;

namespace Talvenia.Security
{
	// **
	//  * This class is used to validate user credentials and memorable data.
	//  
	public class ValidateCredentials
	{
		/// <summary>
		/// Private so the class holds only static checks.
		/// </summary>
		private ValidateCredentials()
		{
		}
		/// <summary>
		/// A null username throws a NullReferenceException at the length check, and the first
		/// broken rule stops the checks, so at most one error is added.
		/// </summary>
		public static bool UsernameIsValid(string username, ref ValidationErrors validationErrors)
		{
			// the username must be between 8 and 15 characters long
			if(username.Length <8 || username.Length >15)    // no point in checking if its valid if its the wrong size
			{
				// Codes are shared by all three checks: "1" for length, "0" for characters and "2"
				// for the missing mix of cases and digits.
				validationErrors.Add(new ValidationError("1", "The username must be between 8 and 15 characters long."));
				
				return false;
			}

			// the username must only contain numbers and letters
			if(! StringHandling.ContainsOnlyNumbersAndLetters(username))
			{
                validationErrors.Add(new ValidationError("0", "The username must only contain letters and numbers."));
				return false;
			}
		
			// This is true only if the caller passed in an empty list, because errors from earlier
			// calls also count, so reuse one list across several checks with care.
			return (validationErrors.Count == 0);
		}
		
		public static bool MemorableDataIsValid(string memorableData, ref ValidationErrors validationErrors)
		{
			// the memorable data must be between 8 and 15 characters long
			if(memorableData.Length <8 || memorableData.Length >15)    // no point in checking if its valid if its the wrong size
			{
				validationErrors.Add(new ValidationError("1", "The memorable data must be between 8 and 15 characters long."));
				return false;
			}

			// the memorable data must only contain numbers and letters
			if(! StringHandling.ContainsOnlyNumbersAndLetters(memorableData))
			{
				validationErrors.Add(new ValidationError("0", "The memorable data must only contain letters and numbers."));
				return false;
			}

			// the memorable data must contain at least at least 1 capital, 1 lower case, 1 number
			if(! StringHandling.ContainsOneCapitalOneLowerOneNumber(memorableData))
			{
				validationErrors.Add(new ValidationError("2", "The memorable data must contain at least one upper case letter, one lower case letter and one number."));
			}

			return (validationErrors.Count == 0);
		}

		public static bool PasswordIsValid(string password, ref ValidationErrors validationErrors)
		{
			// the password must be between 8 and 15 characters long
			if(password.Length <8 || password.Length >15)    // no point in checking if its valid if its the wrong size
			{
				validationErrors.Add(new ValidationError("1", "The password must be between 8 and 15 characters long."));
				return false;
			}

			// the password must only contain numbers and letters
			if(! StringHandling.ContainsOnlyNumbersAndLetters(password))
			{
				validationErrors.Add(new ValidationError("0", "The password must only contain letters and numbers."));
				return false;
			}

			// the password must contain at least at least 1 capital, 1 lower case, 1 number
			if(! StringHandling.ContainsOneCapitalOneLowerOneNumber(password))
			{
				// There is no early return here, so the result comes from the error count instead.
				validationErrors.Add(new ValidationError("2", "The password must contain at least one upper case letter, one lower case letter and one number."));
			}
		
			// The shared list counts here too, so an error already added by another check makes
			// the password fail even when it meets every rule.
			return (validationErrors.Count == 0);
		}
	}
}
