/*
 * Which information screen is showing: none, SMS or email; None is zero.
 */
namespace Talvenia.InternalEntities
{
    public enum InformationScreenShowingEnum
    {
        None,
        SMS,
        Email
    }
}
