/*
 * Filters document-server documents by report type, matching each document's type description
 * against a fixed text for each supported enum value.
 */
using SYMETRO.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talvenia.MIS.DocumentServer
{
    public static class DocumentExtensionMethods
    {
        private const string AmIndividualReport = "AM Individual Report";
        private const string ProfilesDocument = "Profiles Document";

        public static bool IsOfReportType(this Document document, ReportTypeEnum reportType)
        {
            if (document == null)
            {
                return false;
            }

            // A document counts only if it has an attachment name and its type description equals
            // the mapped text exactly, case included, under an ordinal comparison.
            return !string.IsNullOrEmpty(document.AttachmentName) && string.CompareOrdinal(document.DocumentType.Description, GetReportTypeText(reportType)) == 0;
        }

        public static IEnumerable<Document> IsOfReportType(this Documents documents, ReportTypeEnum reportType)
        {
            // The filter is deferred, so nothing is checked until the result is enumerated; a null
            // entry in the collection is skipped by the single-document overload.
            return documents.Cast<Document>().Where(document => document.IsOfReportType(reportType));
        }

        private static string GetReportTypeText(ReportTypeEnum reportType)
        {
            switch (reportType)
            {
                case ReportTypeEnum.AmIndividualReport:
                    return AmIndividualReport;
                case ReportTypeEnum.ProfileDocument:
                    return ProfilesDocument;
                default:
                    // Enum values without a mapped text throw NotSupportedException, with the
                    // value's name stored under reportType in Data.
                    throw new NotSupportedException("The supplied report type is not supported") { Data = { { "reportType", Enum.GetName(typeof(ReportTypeEnum), reportType) } } };
            }
        }
    }
}
