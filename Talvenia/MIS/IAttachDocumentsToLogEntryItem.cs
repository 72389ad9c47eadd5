/*
 * Declares one Attach call; the ref parameter lets implementations replace the caller's
 * CommunicationDetail.
 */
using System;
using SYMETRO.Processes.Admissions;
using Talvenia.Messages;

namespace Talvenia.MIS
{
    public interface IAttachDocumentsToLogEntryItem
    {
        void Attach(ref CommunicationDetail cd, CommunicationLog cl, Guid studentIdentifier);
    }
}
