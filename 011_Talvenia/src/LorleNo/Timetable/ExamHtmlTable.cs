using System.Web.UI.HtmlControls;

namespace LorleNo.Timetable
{
    public class ExamHtmlTable : HtmlTable
    {
        /// <summary>
        /// Rows are moved, not cloned: adding a row to the copy removes it from its current parent,
        /// so this table loses its rows while the loop walks them.
        /// </summary>
        public ExamHtmlTable DeepCopy()
        {
            // The copy gets none of this table's attributes.
            var copy = new ExamHtmlTable();

            foreach (HtmlTableRow row in Rows)
            {
                copy.Rows.Add(row);
            }

            return copy;
        }
    }
}
