/*
 * Field record of one SMS send attempt; its strings start empty rather than null and SendCode
 * starts at -1.
 */
namespace Talvenia.Messages
{
    public class SMSLogDetails
    {
        public long MessageID;
        public long UserMessageID;
        public bool SendSuccess;
        public string BlockID              = string.Empty;
        public int SMSSupplierID;
        public int SendCode                = -1;
        public string SendResult           = string.Empty;
        public string SendDebug            = string.Empty;
    }
}
