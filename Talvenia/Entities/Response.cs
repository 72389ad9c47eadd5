using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// An inbound reply as listed in ResponseCollection. MessageBody holds "NOTLOADED" until the body is fetched.
    /// </summary>
    [Serializable]
    public class Response
    {
        public long InboundMessageID { get; set; }
        public int ReplyTypeID { get; set; }
        public int MessageTypeID { get; set; }
        public string MessageBody { get; set; }
        public bool EverLoaded { get; set; }
        public bool Selected { get; set; }

        // What the replies screen lists for each reply.
        public DateTime Received { get; set; }
        public string From { get; set; }
        public string Member { get; set; }
    }
}
