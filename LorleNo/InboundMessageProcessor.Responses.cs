using Talvenia.Entities;

namespace LorleNo
{
    public partial class InboundMessageProcessor
    {
        /// <summary>
        /// The replies last loaded by GetResponsesFromDatabase; the screen lists and selects these.
        /// </summary>
        public ResponseCollection Responses { get; set; }
    }
}
