using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.SyncGateway;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace Talvenia.MIS.Queries
{
    /// <summary>
    /// Encapsulates the logic required to gather all Timetable Subjects defined within SYMETRO.
    /// </summary>
    public class GetTimetableSubjectQuery : IDefineASIMSQuery<IList<TimetableSubject>>
    {
        /// <summary>
        /// Returns an IList of Timetable Subject objects containing information about Subjects recorded within SYMETRO.
        /// </summary>
        /// <returns>The Timetable Subjects held within SYMETRO.</returns>

        public IList<TimetableSubject> Execute()
        {
            // An empty result yields an empty list rather than an error, because Descendants then
            // matches nothing.
            var document = SymetroGateway.DataInterface.GetTimetableSubjects().ToXDocument();

            return
                (from item in document.Descendants("Subjects").Descendants("Subject")
                 select new TimetableSubject()
                 {
                     // SYMETRO supplies no active flag here, so every subject read is marked active.
                     MisID = item.ToNonNullString("SubjectID"),              
                     Code = item.ToNonNullString("SubjectCode"),
                     Description = item.ToNonNullString("SubjectName"),
                     IsActive = true
                 }).ToList();
        }
    }
}
