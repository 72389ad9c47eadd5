using System;

namespace Talvenia.Messages
{
    /// <summary>
    /// One recipient's own attachment for a message (e.g. an exam timetable page): the SYMETRO person id it belongs
    /// to and its HTML.
    /// </summary>
    [Serializable]
    public class VariableAttachmentContents
    {
        public VariableAttachmentContents(string personId, string html)
        {
            PersonId = personId;
            Html = html;
        }

        public string PersonId { get; set; }
        public string Html { get; set; }
    }
}
