/*
 * Serializable container for a reply's communicatees and communicatee students; both lists stay
 * null until assigned.
 */
using System.Collections.Generic;

namespace Talvenia.Messages
{
    [System.Serializable()]
    public class ReplyMessage
    {
        public List<Communicatee> Communicatees { get; set; }
        public List<CommunicateeStudent> CommunicateeStudents { get; set; }
    }
}
