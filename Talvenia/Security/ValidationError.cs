/*
 * Holds a validation message and an optional code; both start as empty strings, so the
 * one-argument constructor leaves Code empty rather than null.
 */
namespace Talvenia.Security
{
	/// <summary>
	/// Summary description for ValidationError.
	/// </summary>
	public class ValidationError
	{
		private string message = "";
		private string code = "";

		public ValidationError(string code, string message)
		{
			Code = code;
			Message = message;
		}

		public ValidationError(string message)
		{
			Message = message;
		}

		public string Message
		{
			get{ return message; }
			set{ message = value; }
		}
		public string Code
		{
			get{ return code; }
			set{ code = value; }
		}

	}
}
