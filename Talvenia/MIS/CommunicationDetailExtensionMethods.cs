/*
 * Builds a new document on a communication detail's communication, marked as added, typed COMMN,
 * with status PUBLIC, pointing at a local file.
 */
using SYMETRO.Entities;
using SYMETRO.Processes.Admissions;
using System;

namespace Talvenia.MIS
{
    public static class CommunicationDetailExtensionMethods
    {
        public static Document CreateSymetroDocument(this CommunicationDetail cd, string fileName, string localPath)
        {
            var document = cd.Communication.CreateNewDocument();
            document.State = DocumentState.Added;
            // The stored name gets an underscore and a new GUID before the extension, so
            // report.pdf becomes report_<guid>.pdf; the name must contain a dot, because
            // LastIndexOf returns -1 otherwise and Insert throws.
            document.AttachmentNameAttribute.Value = fileName.Insert(fileName.LastIndexOf('.'), "_" + Guid.NewGuid().ToString());
            document.LocalFilename = localPath;
            document.DocumentType = DocManagementCache.DocumentTypes.ItemByCode("COMMN") as DocumentType;
            // The summary is the name without its extension, for example report for report.pdf.
            document.SummaryAttribute.Value = fileName.Substring(0, fileName.LastIndexOf('.'));
            document.NoteAttribute.Value = string.Empty;
            document.DocumentStatus = (DocumentStatus)DocManagementCache.DocumentStatuss.ItemByCode("PUBLIC");
            return document;
        }
    }
}
