/*
 * Builds a database exception's message from the first error parameter, or from a fixed
 * user-interface label when the parameter array is empty.
 */
namespace SYMETRO.Entities 
{
	public class FeesUniqueCodeException : DatabaseException
	{
		public FeesUniqueCodeException( string[] errorParameters)
		{
			if (errorParameters.Length == 0)
			{
				message = Cache.UserInterfaceLabel("The code entered already exists in the database ."); 
			}
			else
			{
				// Any parameters after the first are ignored.
				message = errorParameters[0];
			}

		}
		public override string Message
		{ 
			get{ return message; }
		}
		public static int ExceptionID = 31001;
		private string message;
	}
}
