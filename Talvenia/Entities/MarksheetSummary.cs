/*
 * Serializable pair of a marksheet number and its description text.
 */
using System;

namespace Talvenia.Entities
{
    [Serializable]
    public class MarksheetSummary
    {
        public int Id { get; set; }
        public string Description { get; set; }
    }
}
