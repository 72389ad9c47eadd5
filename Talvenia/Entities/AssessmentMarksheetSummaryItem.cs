using System;
using Talvenia.Entities;

namespace Talvenia.Entities
{
    /// <summary>
    /// Summary description for AssessmentMarksheetSummaryItem.
    /// </summary>
    [Serializable()]
    public class AssessmentMarksheetSummaryItem 
    {
        /// <summary>
        /// Plain data holder, serializable, with a parameterless constructor.
        /// </summary>
        public string AssessmentMarksheetMISID {get;set;}

        // Marksheet Description
        public string MarksheetDescription {get;set;}

        public AssessmentMarksheetSummaryItem()
        {}
    }
}
