using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// An inbound reply to pass on directly, held in ReplyToDirectCollection by InboundMessageID.
    /// </summary>
    [Serializable]
    public class ReplyToDirect
    {
        public string InboundMessageID;
    }
}
