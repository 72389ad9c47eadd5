/*
 * Kinds of delivery receipt, numbered from zero, with None as the default.
 */
namespace Talvenia.Entities
{
    public enum DeliveryReceiptType
    {
        None,
        AcceptanceOfMessage,
        NegativeAck,
        SMSCNotification,
        HandsetNotification,
    }
}
