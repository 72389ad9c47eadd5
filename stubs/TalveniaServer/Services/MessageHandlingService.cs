namespace TalveniaServer
{
    /// <summary>
    /// Stands in for the Talvenia server's wsMessageHandling web service (inbound replies, message attachments).
    /// Each area's operations are in their own part (MessageHandlingService.Xxx.cs).
    /// </summary>
    [SoapService("wsMessageHandling")]
    public partial class MessageHandlingService : SoapService
    {
    }
}
