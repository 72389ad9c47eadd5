using System;

namespace Talvenia.Entities
{
    /// <summary>
    /// One result on a SYMETRO marksheet joined with its aspect (column), as Talvenia.MIS XmlToList reads it.
    /// </summary>
    public class MarksheetDetail
    {
        public int MarksheetId { get; set; }
        public int TemplateColumnOrder { get; set; }
        public int TemplateColumnId { get; set; }
        public string TemplateColumnName { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime ResultDate { get; set; }
        public int StudentMisId { get; set; }
        public string AspectMark { get; set; }
        public string AspectName { get; set; }
        public string ColumnType { get; set; }
        public string TemplateFilter { get; set; }
        public bool Calculated { get; set; }
        public string AspectType { get; set; }
    }

    /// <summary>A marksheet column (aspect) as SYMETRO exports it.</summary>
    public class MarksheetAspect
    {
        public int TemplateColumnId { get; set; }
        public int ColumnOrder { get; set; }
        public string ColumnHeading { get; set; }
        public string AspectName { get; set; }
        public string ColumnType { get; set; }
        public string TemplateFilter { get; set; }
        public bool Calculated { get; set; }
    }

    /// <summary>A student's result in one marksheet column as SYMETRO exports it.</summary>
    public class MarksheetResult
    {
        public int TemplateColumnId { get; set; }
        public DateTime EntryDate { get; set; }
        public DateTime ResultDate { get; set; }
        public string ResultValue { get; set; }
        public int StudentId { get; set; }
        public string AspectType { get; set; }
    }
}
