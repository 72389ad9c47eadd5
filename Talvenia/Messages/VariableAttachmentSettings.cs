using System;

namespace Talvenia.Messages
{
    /// <summary>
    /// A message's variable attachment: its type, the selection it depends on (e.g. the report or exam
    /// season chosen) and whether it is also published to the school gateway.
    /// </summary>
    [Serializable]
    public class VariableAttachmentSettings
    {
        public VariableAttachmentSettings(VariableAttachmentType attachmentType, string dependantSelection)
            : this(attachmentType, dependantSelection, false)
        {
        }

        public VariableAttachmentSettings(VariableAttachmentType attachmentType, string dependantSelection, bool publishToSchoolGateway)
        {
            AttachmentType = attachmentType;
            DependantSelection = dependantSelection;
            PublishToSchoolGateway = publishToSchoolGateway;
        }

        public VariableAttachmentType AttachmentType { get; set; }
        public string DependantSelection { get; set; }
        public bool PublishToSchoolGateway { get; set; }
    }
}
