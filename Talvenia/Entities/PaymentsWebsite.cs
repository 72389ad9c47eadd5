/*
 * Which payments website is used; Silverlight is zero, the default value.
 */
namespace Talvenia.Entities
{
    public enum PaymentsWebsite
    {
        Silverlight,
        PaymentsOnTheWeb,
    }
}
