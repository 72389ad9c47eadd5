using System;
using System.Globalization;
using System.Linq;
using Talvenia.Entities;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the stand-in for the Talvenia server's wsMessageHandling web service: the school's inbound replies
    /// (LorleNo InboundMessageProcessor): list, body, read flag, delete, reply type.
    /// </summary>
    public partial class MessageHandlingService
    {
        /// <summary>
        /// The replies received from startDate up to (not including) endDate. Screen type 1 (replies to process) lists
        /// only attendance replies still to process (reply type 2); a filter keeps the replies of that registration or
        /// year group. Bodies are left as "NOTLOADED" until asked for.
        /// </summary>
        public string GetInboundMessages(object[] credentials, string startDate, string endDate, int screenType, string regOrYearFilter)
        {
            DateTime start = DateTime.Parse(startDate, CultureInfo.InvariantCulture);
            DateTime end = DateTime.Parse(endDate, CultureInfo.InvariantCulture);
            string filter = (regOrYearFilter ?? "").Trim();
            ResponseCollection responses = new ResponseCollection();
            foreach (InboundReply reply in Store.Replies.Where(r => r.SchoolId == School.Id && !r.Deleted && r.Received >= start && r.Received < end
                && (screenType != 1 || r.ReplyTypeID == 2)
                && (filter.Length == 0 || string.Equals(r.RegGroup, filter, StringComparison.OrdinalIgnoreCase) || string.Equals(r.YearGroup, filter, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(r => r.Received))
            {
                responses.Add(new Response
                {
                    InboundMessageID = reply.InboundMessageID,
                    ReplyTypeID = reply.ReplyTypeID,
                    MessageTypeID = reply.MessageTypeID,
                    MessageBody = "NOTLOADED",
                    EverLoaded = reply.Read,
                    Received = reply.Received,
                    From = reply.From,
                    Member = reply.Member,
                });
            }
            return new LorleNo.SCSerialization().Serialize(responses);
        }

        public string GetInboundMessageBody(object[] credentials, long inboundMessageID)
        {
            return FindReply(inboundMessageID).Body;
        }

        public void SetMessageAsRead(object[] credentials, long inboundMessageID)
        {
            FindReply(inboundMessageID).Read = true;
        }

        public void DeleteMessage(object[] credentials, long inboundMessageID)
        {
            FindReply(inboundMessageID).Deleted = true;
        }

        public void SetReplyType(object[] credentials, long inboundMessageID, int replyTypeID)
        {
            FindReply(inboundMessageID).ReplyTypeID = replyTypeID;
        }

        private InboundReply FindReply(long inboundMessageID)
        {
            InboundReply reply = Store.Replies.Find(r => r.InboundMessageID == inboundMessageID && r.SchoolId == School.Id && !r.Deleted);
            if (reply == null) throw new Exception("There is no reply " + inboundMessageID + ".");
            return reply;
        }
    }
}
