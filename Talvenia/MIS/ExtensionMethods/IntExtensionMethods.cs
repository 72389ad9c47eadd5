/*
 * Builds exam timetables for a list of people from XML text returned by the SYMETRO gateway. The
 * useUnseated flag picks one of two layouts: an IndividualCandidateTimeTableReport whose Student
 * elements carry attributes and nested Sitting elements, or an ExamTimeTableEntries list with one
 * ExamTimeTableEntry per person and exam. Candidates are first reduced to one per person, and then
 * each candidate's entries are gathered from the same document, sorted by date and attached.
 * Candidates with no id, no name or no entries are dropped, and null is returned when the gateway
 * gives nothing or the root has no children.
 */
namespace Talvenia.MIS.ExtensionMethods
{
    #region namespaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using Talvenia.Entities;
    using Talvenia.MIS.SyncGateway;

    #endregion

    public static class IntExtensionMethods
    {
        /// <summary>
        /// personIDs, seasonId and useUnseated go straight to the gateway, while offlineDataPath is
        /// only compared with the empty string to decide whether to keep just the first person's
        /// candidate.
        /// </summary>
        public static IList<ExamCandidateDetail> GetExamTimetablesForStudents(this IList<int> personIDs, int seasonId, out string validationText, string offlineDataPath, bool useUnseated)
        {
            List<ExamCandidateDetail> examCandidates = new List<ExamCandidateDetail>();
            // validationText is set to empty here and is not assigned again in this method.
            validationText = string.Empty;

            XmlDocument x = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities that the text
            // refers to.
            x.XmlResolver = null;
            // The returned string is XML content, parsed by LoadXml below, not a folder path.
            string dataFolder = SymetroGateway.DataInterface.GetExamTimeTableForStudents(personIDs, seasonId, useUnseated);

            // A null or empty reply returns null rather than an empty list, so callers must handle
            // both.
            if (string.IsNullOrEmpty(dataFolder)) return null;

            x.LoadXml(dataFolder);

            // The expected root element must exist, and when it has no child elements nobody has
            // exams, which again gives null.
            if (useUnseated)
            {
                if (!x.ToXDocument().Element("IndividualCandidateTimeTableReport").HasElements) return null;
            }
            else
            {
                if (!x.ToXDocument().Element("ExamTimeTableEntries").HasElements) return null;
            }

            // Grouping by person id and keeping each group's first element gives one candidate per
            // person, with name, registration group, season and year taken from that first record;
            // for example, three ExamTimeTableEntry elements for PersonID 42 yield a single
            // candidate 42. The query is deferred, so the candidate objects are only created when
            // it is first enumerated.
            var candidates = useUnseated ?
                x.ToXDocument()
                    .Element("IndividualCandidateTimeTableReport")
                    .Elements("Student")
                    .GroupBy(
                        e => e.Attribute("PersonId").Value)
                        .Select(grp => grp.First())
                        .Select(
                        a =>
                        new ExamCandidateDetail
                        {
                            PersonID =
                                a.Attribute("PersonId") == null
                                    ? string.Empty
                                    : a.Attribute("PersonId").Value,
                            CandidateNumber =
                                a.Attribute("ExamNumber") == null
                                    ? string.Empty
                                    : a.Attribute("ExamNumber").Value,
                            Name =
                                a.Attribute("Name") == null
                                    ? string.Empty
                                    : a.Attribute("Name").Value,
                            RegGroup =
                                a.Attribute("CurrentReg") == null
                                    ? string.Empty
                                    : a.Attribute("CurrentReg").Value,
                            Season =
                                a.Attribute("Season") == null
                                    ? string.Empty
                                    : a.Attribute("Season").Value,
                            Year =
                                a.Attribute("CurrentYear") == null
                                    ? string.Empty
                                    : a.Attribute("CurrentYear").Value
                        }):
                x.ToXDocument()
                    .Element("ExamTimeTableEntries")
                    .Elements("ExamTimeTableEntry")
                    .GroupBy(e => e.Element("PersonID").Value)
                    .Select(grp => grp.First())
                    .Select(
                        a =>
                        new ExamCandidateDetail
                            {
                                PersonID =
                                    a.Element("PersonID") == null
                                        ? string.Empty
                                        : a.Element("PersonID").Value,
                                CandidateNumber =
                                    a.Element("ExamNumber") == null
                                        ? string.Empty
                                        : a.Element("ExamNumber").Value,
                                Name =
                                    a.Element("PersonName") == null
                                        ? string.Empty
                                        : a.Element("PersonName").Value,
                                RegGroup =
                                    a.Element("CurrentReg") == null
                                        ? string.Empty
                                        : a.Element("CurrentReg").Value,
                                Season =
                                    a.Element("SeasonName") == null
                                        ? string.Empty
                                        : a.Element("SeasonName").Value,
                                Year =
                                    a.Element("CurrentYear") == null
                                        ? string.Empty
                                        : a.Element("CurrentYear").Value
                            });
            
            // Any offlineDataPath other than the empty string, null included, keeps only the
            // candidate for the first requested id. With an empty personIDs list that id is 0, so
            // only a candidate with PersonID "0" would survive, and ToList fixes the candidate
            // instances at this point.
            if (offlineDataPath != string.Empty)
                candidates = candidates.Where(c => c.PersonID == personIDs.FirstOrDefault().ToString()).ToList();

            // This loop enumerates the query once, so the objects that receive exam entries are
            // the same ones placed in examCandidates.
            foreach(var c in candidates)
            {
                IEnumerable<ExamEntryDetails> examEntries;

                if (!useUnseated)
                {
                    // Every ExamTimeTableEntry with a matching PersonID becomes one entry, and
                    // ComponentSittingTime supplies its start time. ExamDate goes through
                    // DateTime.Parse, which throws on text it cannot read, and OrderBy on the
                    // nullable date puts undated entries before all dated ones.
                    examEntries = x.ToXDocument()
                        .Element("ExamTimeTableEntries")
                        .Elements("ExamTimeTableEntry")
                        .Where(e => e.Element("PersonID").Value == c.PersonID)
                        .Select(
                            e => new ExamEntryDetails
                                {
                                    Board =
                                        e.Element("BoardAbbreviation") == null
                                            ? string.Empty
                                            : e.Element("BoardAbbreviation").Value,
                                    Component =
                                        e.Element("ComponentTitle") == null
                                            ? string.Empty
                                            : e.Element("ComponentTitle").Value,
                                    Date =
                                        e.Element("ExamDate") != null
                                            ? (DateTime?)DateTime.Parse(e.Element("ExamDate").Value)
                                            : null,
                                    Duration =
                                        e.Element("Duration") == null
                                            ? string.Empty
                                            : e.Element("Duration").Value,
                                    Element =
                                        e.Element("ElementTitle") == null
                                            ? string.Empty
                                            : e.Element("ElementTitle").Value,
                                    Level =
                                        e.Element("Level") == null
                                            ? string.Empty
                                            : e.Element("Level").Value,
                                    Room =
                                        e.Element("Room") == null
                                            ? string.Empty
                                            : e.Element("Room").Value,
                                    Seat =
                                        e.Element("Seat") == null
                                            ? string.Empty
                                            : e.Element("Seat").Value,
                                    Start =
                                        e.Element("ComponentSittingTime") == null
                                            ? string.Empty
                                            : (string)e.Element("ComponentSittingTime")
                                })
                            .OrderBy(e => e.Date);
                }
                else
                {
                    // Calling Elements on the filtered Student sequence flattens the Sitting
                    // children of every Student with this PersonId, so repeated Student elements
                    // for one person contribute all of their sittings. Room and Seat are not read
                    // in this layout.
                    examEntries = x.ToXDocument()
                        .Element("IndividualCandidateTimeTableReport")
                        .Elements("Student")
                        .Where(e => e.Attribute("PersonId").Value == c.PersonID)
                        .Elements("Sitting")
                        .Select(
                            e => new ExamEntryDetails
                            {
                                Board =
                                    e.Attribute("Board") == null
                                        ? string.Empty
                                        : e.Attribute("Board").Value,
                                Component =
                                    e.Attribute("Component") == null
                                        ? string.Empty
                                        : e.Attribute("Component").Value,
                                Date =
                                    e.Attribute("ExamDate") == null
                                    ? (DateTime?)null
                                        : DateTime.Parse(e.Attribute("ExamDate").Value),
                                Duration =
                                    e.Attribute("Duration") == null
                                        ? string.Empty
                                        : e.Attribute("Duration").Value,
                                Element =
                                    e.Attribute("Element") == null
                                        ? string.Empty
                                        : e.Attribute("Element").Value,
                                Level =
                                    e.Attribute("Level") == null
                                        ? string.Empty
                                        : e.Attribute("Level").Value,
                                Start =
                                    e.Attribute("Time") == null
                                        ? string.Empty
                                        : e.Attribute("Time").Value
                            })
                            .OrderBy(e => e.Date);
                }

                // Entries are appended in date order to whatever the candidate already holds.
                c.ExamEntries.AddRange(examEntries);

                examCandidates.Add(c);
            }
            
            // Only candidates with a non-empty PersonID and Name and at least one exam entry are
            // returned; for example, a Student element with no Sitting children is dropped here.
            if (examCandidates != null)
                return examCandidates.Where(c => c.PersonID != string.Empty && c.Name != string.Empty && c.ExamEntries.Count > 0).ToList();
            return null;
        }
    }
}
