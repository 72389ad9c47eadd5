using System;
using System.Collections.Generic;
using LorleNo;
using Talvenia.Messages;

namespace TalveniaServer
{
    /// <summary>
    /// Stands in for the Talvenia server's wsMessageHandling operations for a message's recipients and its variable
    /// attachments (one per recipient, e.g. an exam timetable), which the client uploads in chunks of the server's size.
    /// </summary>
    public partial class MessageHandlingService
    {
        public int GetUploadChunkingSize()
        {
            return Store.UploadChunkingSize;
        }

        /// <summary>The message's recipients as a serialized list of MISIdAndRoleForMessage.</summary>
        public object GetMISAndRoleForMessage(object[] credentials, long messageID)
        {
            return new SCSerialization().Serialize(FindMessage(messageID).Recipients);
        }

        /// <summary>
        /// Keeps one chunk of attachments: the first chunk (append false) replaces what the message held; the last
        /// (moreToCome false) completes the upload.
        /// </summary>
        public void UploadVariableAttachmentsForMessage(object[] credentials, long messageID, string attachments, bool append, bool moreToCome)
        {
            Message message = FindMessage(messageID);
            List<VariableAttachmentContents> chunk = (List<VariableAttachmentContents>)new SCSerialization().Deserialize(attachments);
            if (!append)
            {
                message.AttachmentChunks.Clear();
            }
            message.AttachmentChunks.Add(chunk);
            message.AttachmentsComplete = !moreToCome;
        }

        private Message FindMessage(long messageID)
        {
            Message message = Store.Messages.Find(m => m.MessageID == messageID && m.SchoolId == School.Id);
            if (message == null)
            {
                throw new Exception("Message " + messageID + " was not found.");
            }
            return message;
        }
    }
}
