/*
 * Gathers report items across many students, treating a null sequence as empty and merging
 * duplicates that appear under different students.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talvenia.MIS.DocumentServer
{
    public static class SimpleStudentsIEnumerableExtensionMethods
    {
        public static IEnumerable<ReportItem> GetReportItems(this IEnumerable<StudentDao> students)
        {
            var items = new List<ReportItem>();

            if (students == null)
            {
                return items;
            }

            foreach (var student in students)
            {
                items.AddRange(student.GetReportItems());
            }

            // Distinct is deferred here, so duplicates are removed each time the result is
            // enumerated.
            return items.Distinct(new ReportItemComparer());
        }
    }
}
