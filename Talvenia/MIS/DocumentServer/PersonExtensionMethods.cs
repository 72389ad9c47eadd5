/*
 * Collects report items for one student by scanning their documents once per report type, naming
 * each match with a type-specific parser, and removing duplicates with ReportItemComparer.
 */
using SYMETRO.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talvenia.MIS.DocumentServer
{
    public static class PersonExtensionMethods
    {
        public static IEnumerable<ReportItem> GetReportItems(this StudentDao studentDao)
        {
            // A null student or one without an MIS id yields an empty list rather than null, so
            // callers can enumerate the result without a null check.
            if (studentDao == null || string.IsNullOrEmpty(studentDao.MemberInfo.MisID))
            {
                return new List<ReportItem>();
            }

            var reportSessions = new List<ReportItem>();

            // When a new source type is required, create a new class that implements IParseReportName and call this method with it
            Action<ReportTypeEnum, IParseReportName> AddReportsFromDocuments = (ReportTypeEnum reportType, IParseReportName reportNameParser) =>
                {
                    // GetDocuments caches on the StudentDao, so the second report type reuses the
                    // collection fetched for the first, as long as that fetch returned one.
                    foreach (var individualReport in studentDao.GetDocuments().IsOfReportType(reportType))
                    {
                        var name = reportNameParser.Parse(individualReport.Summary, studentDao);
                        // Documents whose summary parses to an empty or whitespace name are left
                        // out.
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            continue;
                        }

                        var reportSession = new ReportItem { Type = reportType, Name = name };
                        reportSessions.Add(reportSession);
                    }
                };

            AddReportsFromDocuments(ReportTypeEnum.AmIndividualReport, new AmIndividualReportNameHandler());
            AddReportsFromDocuments(ReportTypeEnum.ProfileDocument, new ProfileDocumentNameHandler());
            
            return reportSessions.Distinct(new ReportItemComparer()).ToList();
        }
    }
}
