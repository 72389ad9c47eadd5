/*
 * Holds one exam candidate's identifying details as plain strings, together with a list of that
 * candidate's exam entries.
 */
using System.Collections.Generic;

namespace Talvenia.Entities
{
    public class ExamCandidateDetail
    {
        public ExamCandidateDetail()
        {
            // The list starts empty, so entries can be added without a null check.
            ExamEntries = new List<ExamEntryDetails>();
        }

        public string PersonID { get; set; }

        public string Season { get; set; }

        public string Name { get; set; }

        public string CandidateNumber { get; set; }

        public string Year { get; set; }

        public string RegGroup { get; set; }

        public string CentreNumber { get; set; }

        public List<ExamEntryDetails> ExamEntries { get; set; }
    }
}
