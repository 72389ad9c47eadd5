using BravoNix.Entities;
using Talvenia.Security;

namespace Talvenia.SYMETROLinking
{
	/// <summary>
	/// Summary description for Validate.
	/// </summary>
	public class Validate
	{
		private Validate() 
		{
		}

		/// <summary>
		/// Validates SYMETRO credentials are in order for the supplied FileSharing address
		/// Method wrapping since Nov 2012 release (5.2.3.28)
		/// </summary>
		/// <param name="symetroCredentials"></param>
		/// <returns></returns>
		public static bool ValidateSYMETROCredentials(SYMETROCredentials symetroCredentials, ref ValidationErrors validationErrors)
		{
			// Username must not be null; an empty name adds error "1".
			if (symetroCredentials.Username.Length < 1)
			{
				validationErrors.Add( new ValidationError("1","The SYMETRO username must be at least one character long.") );
			}
			// A password is required unless the connection type is TrustedAuto or NotSet. The
			// connection type is read from FileSharing each time.
			if ((FileSharing.ReadConnectionType() != SYMETROConnectionTypeEnum.TrustedAuto) && 
				(FileSharing.ReadConnectionType() != SYMETROConnectionTypeEnum.NotSet ))
			{
				if (symetroCredentials.Password.Length < 1)
				{
					validationErrors.Add( new ValidationError("2","The SYMETRO password must be at least one character long.") );
				}
			}
			
			// Also counts errors already in the list passed in, so earlier errors make this return
			// false.
			return validationErrors.Count == 0;

		}
	}
}
