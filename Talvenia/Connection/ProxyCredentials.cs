using System;
using System.Net;
using Talvenia.Security;

namespace Talvenia.Connection
{
	/// <summary>
	/// Wrapper around the NetworkCredential class
	/// </summary>
	public class ProxyCredentials : NetworkCredential
	{
		/// <summary>
		/// Trims every part, so a null argument throws NullReferenceException.
		/// </summary>
		public ProxyCredentials (string userName, string password, string domain)
		{
			this.UserName = userName.Trim();
			this.Password = password.Trim();
			this.Domain = domain.Trim();
		}

		/// <summary>
		/// Appends to the caller's list; existing errors in it also make the result false.
		/// </summary>
		public bool Validate(ref ValidationErrors errors)
		{
			if (UserName.Length < 1)
			{
				errors.Add(new ValidationError("The username must be at least one character long."));
			}
			
			if (Password.Length < 1)
			{
				errors.Add(new ValidationError("The password must be at least one character long."));
			}
			
			return (errors.Count == 0);
		}
	}
}
