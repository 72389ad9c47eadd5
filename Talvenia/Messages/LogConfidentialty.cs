/*
 * Log confidentiality levels from 0 to 2, with -1 meaning that no default is set.
 */
namespace Talvenia.Messages
{
	public enum LogConfidentialty
	{
        NoDefaultSet = -1,
		Public		=	0,
		Confidential=	1,
		Private		=	2
	}
}
