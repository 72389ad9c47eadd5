/*
 * Picks how a communication log's documents are attached: null when the document list is null or
 * empty, a wildcard-aware item when the log used wildcards, otherwise the plain item.
 */
using System.Linq;

using Talvenia.Messages;

namespace Talvenia.MIS
{
    public static class AttachDocumentsToLogEntryItemFactory
    {
        public static IAttachDocumentsToLogEntryItem Create(CommunicationLog communicationLog)
        {
            if (communicationLog.Documents == null || !communicationLog.Documents.Any())
            {
                return null;
            }

            if (communicationLog.WildCardsUsed)
            {
                return new AttachDocumentsToLogEntryItemWithWildcard();
            }

            return new AttachDocumentsToLogEntryItemNoWildcards();
        }
    }
}
