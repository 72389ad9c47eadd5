using System.Collections.Generic;
using Talvenia.Messages;

namespace LorleNo.SelectAttachementForm
{
    /// <summary>
    /// Uploads all the attachments in one web service call: the first call, with none to come after it.
    /// </summary>
    public class AllVariableAttachmentsUploader : IDefineAVariableAttachmentUploader
    {
        public void Process(UserVariables userVariables, List<VariableAttachmentContents> attachments)
        {
            // As the chunked uploader: nothing to send makes no service call.
            if (attachments == null || attachments.Count == 0)
            {
                return;
            }

            userVariables.wsMessageHandling.UploadVariableAttachmentsForMessage(
              userVariables.Credential.ToObjectArray(),
              userVariables.EmailMessage.MessageID,
              userVariables.SCSerialization.Serialize(attachments),
              false,
              false
              );
        }
    }
}
