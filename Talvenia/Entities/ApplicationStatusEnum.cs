/*
 * Status codes for an application, listed out of numeric order; Default is zero.
 */
namespace Talvenia.Entities
{
    public enum ApplicationStatusEnum
    {
        ChangedPassword = 3,
        Default = 0,
        JustRegistered = 1,
        ContactDetailsChanged = 2,
    }
}
