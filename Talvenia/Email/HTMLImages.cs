using System.Net.Mail;
using System.Net.Mime;

namespace Talvenia.Email
{
	/// <summary>
	/// Summary description for HTMLImages.
	/// </summary>
	public class HTMLImages
	{
		private HTMLImages()
		{		
		}

		/// <summary>
		/// Always reports true and leaves the body unchanged.
		/// </summary>
		private static bool fFindImages (ref string htmlBody)
		{
			return true;
		}
	}
}
