/*
 * Results of validating security details: only Valid is zero, and every failure is negative.
 */
namespace Talvenia.Entities
{
	public enum SecurityDetailsValidateEnum
	{
        Invalid = -2,
        Exceeded = -3,
        Locked = -1,
        Valid = 0,
        LinkForStudentButUserLinkedToOtherMember = -4,
        LinkedAlready = -10
	}

}
