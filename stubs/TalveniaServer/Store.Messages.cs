using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Talvenia.Messages;
using Talvenia.SchoolMembers;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the Talvenia server stand-in's store: each school's messages with their recipients (seed elements
    /// "message"), the variable attachments uploaded for them, and the chunk size uploads are split by
    /// (seed element "messageHandling").
    /// </summary>
    public partial class Store
    {
        private List<Message> messages;

        public List<Message> Messages
        {
            get
            {
                return messages ?? (messages = Seed.Elements("message").Select(message => new Message
                {
                    MessageID = (long)message.Attribute("id"),
                    SchoolId = (int)message.Attribute("school"),
                    Recipients = message.Elements("recipient").Select(recipient => new MISIdAndRoleForMessage
                    {
                        SCMID = (int)recipient.Attribute("scmid"),
                        MisID = (string)recipient.Attribute("misId"),
                        RoleID = (RoleTypeEnum)(int)recipient.Attribute("role"),
                        Member = (string)recipient.Attribute("member"),
                    }).ToList(),
                }).ToList());
            }
        }

        public int UploadChunkingSize
        {
            get { return (int)Seed.Element("messageHandling").Attribute("uploadChunkingSize"); }
        }
    }

    public class Message
    {
        public long MessageID;
        public int SchoolId;
        public List<MISIdAndRoleForMessage> Recipients;
        /// <summary>The variable attachments as uploaded: one list per call, in the order sent.</summary>
        public List<List<VariableAttachmentContents>> AttachmentChunks = new List<List<VariableAttachmentContents>>();
        /// <summary>Set by the call that says no more are to come.</summary>
        public bool AttachmentsComplete;
    }
}
