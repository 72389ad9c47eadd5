using System.Collections.Generic;

namespace Talvenia.MIS.DocumentServer
{
    /// <summary>
    /// A report a student's documents hold: its kind and its name (the report session, without the
    /// student's name).
    /// </summary>
    public class ReportItem
    {
        public ReportTypeEnum Type { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Two report items are the same report when kind and name match.
    /// </summary>
    public class ReportItemComparer : IEqualityComparer<ReportItem>
    {
        public bool Equals(ReportItem x, ReportItem y)
        {
            return x.Type == y.Type && x.Name == y.Name;
        }

        public int GetHashCode(ReportItem obj)
        {
            return obj.Type.GetHashCode() ^ (obj.Name ?? string.Empty).GetHashCode();
        }
    }
}
