/*
 * Classifications for forwarded mail, with explicit values 1 to 8, so zero matches no
 * classification.
 */
namespace Talvenia.MailForwarding
{
    public enum MessageForwardClassificationType
    {
        Reply=1,
        Undeliverable=2,
        ToSchoolButUnknownSender=3,
        Spam=4,
        ToSchoolButUnknownSenderSpam=5,
        ToSchoolButUnknownSenderWithKnownEmailInSubject=6,
        ToSchoolButUnknownSenderWithUnknownEmailInSubject=7,
        TooBig=8
    }
}
