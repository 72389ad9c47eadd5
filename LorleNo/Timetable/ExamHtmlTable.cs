using System.Web.UI.HtmlControls;

namespace LorleNo.Timetable
{
    public class ExamHtmlTable : HtmlTable
    {
        /// <summary>
        /// Rows and cells are cloned (cell text, id and attributes), so this table keeps its own rows.
        /// </summary>
        public ExamHtmlTable DeepCopy()
        {
            // The copy gets none of this table's attributes.
            var copy = new ExamHtmlTable();

            foreach (HtmlTableRow row in Rows)
            {
                var rowCopy = new HtmlTableRow();
                foreach (HtmlTableCell cell in row.Cells)
                {
                    var cellCopy = new HtmlTableCell { ID = cell.ID, InnerHtml = cell.InnerHtml };
                    foreach (string name in cell.Attributes.Keys)
                    {
                        cellCopy.Attributes[name] = cell.Attributes[name];
                    }
                    rowCopy.Cells.Add(cellCopy);
                }
                copy.Rows.Add(rowCopy);
            }

            return copy;
        }
    }
}
