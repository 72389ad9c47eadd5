/*
 * Turns XML strings into lists of typed entities. The three lookup converters share one shape:
 * load the text, select child elements under a fixed root path, keep only nodes that carry both an
 * identifying element and a description, and project them. The marksheet converter does more. For
 * each marksheet it gathers aspect definitions and results, keeps the latest result for each
 * student and column, then joins results to aspects on template column id into flat detail rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Talvenia.Entities;

namespace Talvenia.MIS.GetData
{
    public static class XmlToList
    {
        /// <summary>
        /// Returns null for blank input, and LoadXml throws XmlException for malformed text; a
        /// well-formed document with no matching nodes gives an empty list, not null.
        /// </summary>
        public static List<BehaviourType> ToBehaviourTypes(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return null;
            }

            var doc = new XmlDocument();
            doc.LoadXml(xml);

            // The path is relative to the document node, so the root element must be named
            // BehaviourTypes; any other root matches nothing.
            var behaviourTypeNodes = doc.SelectNodes("BehaviourTypes/BehaviourType");

            if (behaviourTypeNodes != null)
            {
                // The two anonymous projections pair each node with its Code and Description child
                // elements; the Where drops any node lacking either, so partial entries never
                // reach the result.
                return behaviourTypeNodes
                    .Cast<XmlNode>()
                    .Select(behaviourTypeNode => new
                    {
                        behaviourTypeNode,
                        code = behaviourTypeNode["Code"]
                    })
                    .Select(a => new
                    {
                        a,
                        description = a.behaviourTypeNode["Description"]
                    })
                    .Where(a => a.a.code != null && a.description != null)
                    .Select(a => new BehaviourType
                    {
                        Code = a.a.code.InnerText,
                        Description = a.description.InnerText,
                    })
                    .ToList();
            }
            return null;
        }

        /// <summary>
        /// Same steps as ToBehaviourTypes, with an AchievementTypes root and AchievementType
        /// children: blank input gives null, and nodes without Code or Description are skipped.
        /// </summary>
        public static List<AchievementType> ToAchievementTypes(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return null;
            }

            var doc = new XmlDocument();
            doc.LoadXml(xml);

            var achievementTypeNodes = doc.SelectNodes("AchievementTypes/AchievementType");

            if (achievementTypeNodes != null)
            {
                return achievementTypeNodes
                    .Cast<XmlNode>()
                    .Select(achievementTypeNode => new
                    {
                        achievementTypeNode,
                        code = achievementTypeNode["Code"]
                    })
                    .Select(a => new
                    {
                        a,
                        description = a.achievementTypeNode["Description"]
                    })
                    .Where(a => a.a.code != null && a.description != null)
                    .Select(a => new AchievementType
                    {
                        Code = a.a.code.InnerText,
                        Description = a.description.InnerText,
                    })
                    .ToList();
            }
            return null;
        }

        /// <summary>
        /// Same pattern again with Id in place of Code. The Id text goes through Convert.ToInt32,
        /// so an Id of 12 becomes 12, while a non-numeric Id throws FormatException and no list is
        /// returned.
        /// </summary>
        public static List<MarksheetSummary> ToMarksheetSummaries(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return null;
            }

            var doc = new XmlDocument();
            doc.LoadXml(xml);

            var marksheetSummaryNodes = doc.SelectNodes("MarksheetSummaries/MarksheetSummary");

            if (marksheetSummaryNodes != null)
            {
                return marksheetSummaryNodes
                    .Cast<XmlNode>()
                    .Select(marksheetSummaryNode => new
                    {
                        marksheetSummaryNode,
                        id = marksheetSummaryNode["Id"]
                    })
                    .Select(a => new
                    {
                        a,
                        description = a.marksheetSummaryNode["Description"]
                    })
                    .Where(a => a.a.id != null && a.description != null)
                    .Select(a => new MarksheetSummary
                    {
                        Id = Convert.ToInt32(a.a.id.InnerText),
                        Description = a.description.InnerText,
                    })
                    .ToList();
            }
            return null;
        }

        /// <summary>
        /// Unlike the lookup converters, blank input here yields an empty list rather than null.
        /// Each Marksheet needs an Id that int.TryParse accepts, otherwise it is skipped silently.
        /// Its Aspects and Results are read from their child elements and merged into one
        /// MarksheetDetail per surviving result.
        /// </summary>
        public static List<MarksheetDetail> ToMarksheetDetails(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new List<MarksheetDetail>();
            }

            var doc = new XmlDocument();
            doc.LoadXml(xml);

            var marksheetDetails = new List<MarksheetDetail>();

            var marksheetNodes = doc.SelectNodes("Marksheets/Marksheet");
            if (marksheetNodes == null)
            {
                return null;
            }

            foreach (XmlNode marksheet in marksheetNodes)
            {
                var marksheetAspects = new List<MarksheetAspect>();
                var marksheetResults = new List<MarksheetResult>();
                // The indexer returns the first child element with that name, or null when there
                // is none, which every null check below relies on.
                XmlElement marksheetId = marksheet["Id"];
                XmlElement marksheetAspectsXml = marksheet["Aspects"];
                XmlElement marksheetResultsXml = marksheet["Results"];
                int marksheetIdIds;
                
                // Only get that which we actually want...
                if (marksheetId != null && int.TryParse(marksheetId.InnerText, out marksheetIdIds))
                {
                    // Get Aspects
                    if (marksheetAspectsXml != null)
                    {
                        // Every child of Aspects is read as an aspect whatever its own element
                        // name; only the element names inside it matter.
                        foreach (XmlNode node in marksheetAspectsXml.ChildNodes)
                        {
                            XmlElement templateColumnId = node["TemplateColumnID"];
                            XmlElement templateColumnName = node["TemplateColumnName"];
                            XmlElement aspectName = node["AspectName"];
                            XmlElement aspectType = node["ColumnType"];
                            XmlElement aspectFilter = node["TemplateFilter"];
                            XmlElement aspectCalculated = node["Calculated"];
                            XmlElement templateColumnOrder = node["TemplateColumnOrder"];

                            // Missing elements fall back to 0, an empty string or false. An
                            // element that is present is converted strictly: an empty or
                            // non-numeric column id or order, an order outside the Int16 range, or
                            // Calculated text other than true or false in any case, throws.
                            marksheetAspects.Add(new MarksheetAspect
                            {
                                TemplateColumnId = templateColumnId == null ? 0 : Convert.ToInt32(templateColumnId.InnerText),
                                ColumnOrder = templateColumnOrder == null ? 0 : Convert.ToInt16(templateColumnOrder.InnerText),
                                ColumnHeading = templateColumnName == null ? string.Empty : templateColumnName.InnerText,
                                AspectName = aspectName == null ? string.Empty : aspectName.InnerText,
                                ColumnType = aspectType == null ? string.Empty : aspectType.InnerText,
                                TemplateFilter = aspectFilter == null ? string.Empty : aspectFilter.InnerText,
                                Calculated = aspectCalculated == null ? false : Convert.ToBoolean(aspectCalculated.InnerText),
                            });
                        }
                    }

                    // Get Results
                    if (marksheetResultsXml != null)
                    {
                        // Results are tied to aspects only through TemplateColumnID, so their
                        // order here matters only for breaking ties between duplicates.
                        foreach (XmlNode node in marksheetResultsXml.ChildNodes)
                        {
                            XmlElement templateColumnId = node["TemplateColumnID"];
                            XmlElement resultEntryDate = node["EntryDate"];
                            XmlElement resultDate = node["ResultDate"];
                            XmlElement resultValue = node["ResultValue"];
                            XmlElement studentId = node["StudentMisID"];
                            XmlElement resultType = node["AspectType"];

                            // Results without a column id or a student id cannot be keyed or
                            // joined, so they are dropped before any conversion.
                            if (templateColumnId != null && studentId != null)
                            {
                                // This is the case where an aspect may have a score added in more than one session, in this instance we need to pick the latest entry
                                // This is simply done by comparing the EntryDate and picked the later of the two dates
                                var existingResult = marksheetResults.FirstOrDefault(f => f.StudentId == Convert.ToInt32(studentId.InnerText)
                                    && f.TemplateColumnId == Convert.ToInt32(templateColumnId.InnerText));

                                // The result is built before deciding whether to keep it, so its
                                // EntryDate can be compared with an entry already held for the
                                // same student and column. A missing EntryDate becomes
                                // DateTime.MinValue and so loses to any dated entry.
                                var marksheetResult = new MarksheetResult
                                {
                                    TemplateColumnId = Convert.ToInt32(templateColumnId.InnerText),
                                    EntryDate = resultEntryDate == null ? DateTime.MinValue : Convert.ToDateTime(resultEntryDate.InnerText),
                                    ResultDate = resultDate == null ? DateTime.MinValue : Convert.ToDateTime(resultDate.InnerText),
                                    ResultValue = resultValue == null ? string.Empty : resultValue.InnerText,
                                    StudentId = Convert.ToInt32(studentId.InnerText),
                                    AspectType = resultType == null ? string.Empty : resultType.InnerText,
                                };

                                if (existingResult != null)
                                {
                                    // The less-than-or-equal test lets the later node in the XML
                                    // win when EntryDates are equal. Example: for student 7 and
                                    // column 3, a held entry is replaced when a later-dated one
                                    // follows, but it is kept when an earlier-dated one follows.
                                    if (existingResult.EntryDate <= marksheetResult.EntryDate)
                                    {
                                        marksheetResults.Remove(existingResult);
                                        marksheetResults.Add(marksheetResult);    
                                    }   

                                    // Moving to the next node here keeps at most one result per
                                    // student and column pair in marksheetResults.
                                    continue;
                                }

                                marksheetResults.Add(marksheetResult);
                            }
                        }
                    }

                    // Join the three...
                    var details = marksheetResults
                        .Select(marksheetResult => new
                        {
                            marksheetResult,
                            marksheetAspect = marksheetAspects.FirstOrDefault(f => f.TemplateColumnId == marksheetResult.TemplateColumnId)
                        })
                        .Where(a => a.marksheetAspect != null)
                        .Select(a => new MarksheetDetail
                        {
                            MarksheetId = marksheetIdIds,
                            TemplateColumnOrder = a.marksheetAspect.ColumnOrder,
                            TemplateColumnId = a.marksheetResult.TemplateColumnId,
                            TemplateColumnName = a.marksheetAspect.ColumnHeading,
                            EntryDate = a.marksheetResult.EntryDate,
                            ResultDate = a.marksheetResult.ResultDate,
                            StudentMisId = a.marksheetResult.StudentId,
                            AspectMark = a.marksheetResult.ResultValue,
                            AspectName = a.marksheetAspect.AspectName,
                            ColumnType = a.marksheetAspect.ColumnType,
                            TemplateFilter = a.marksheetAspect.TemplateFilter,
                            Calculated = a.marksheetAspect.Calculated,
                            AspectType = a.marksheetResult.AspectType,
                        });

                    // The join above pairs each result with the first aspect that shares its
                    // TemplateColumnId. Results whose column has no aspect are dropped, and
                    // aspects without results give no rows. Every row of this marksheet carries
                    // the parsed Id as MarksheetId.
                    marksheetDetails.AddRange(details);
                }
            }

            // A document with no valid marksheets returns an empty list here.
            return marksheetDetails;
        }
    }
}
