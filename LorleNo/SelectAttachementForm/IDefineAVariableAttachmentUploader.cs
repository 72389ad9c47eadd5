using System.Collections.Generic;
using Talvenia.Messages;

namespace LorleNo.SelectAttachementForm
{
    /// <summary>
    /// Uploads a message's variable attachments (userVariables.EmailMessage) to the Talvenia server.
    /// </summary>
    public interface IDefineAVariableAttachmentUploader
    {
        void Process(UserVariables userVariables, List<VariableAttachmentContents> attachments);
    }
}
