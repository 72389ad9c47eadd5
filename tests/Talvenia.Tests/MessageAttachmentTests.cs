using System.IO;
using System.Linq;
using System.Web.UI.HtmlControls;
using LorleNo.SelectAttachementForm;
using LorleNo.Timetable;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// J9 message attachments: variable attachments uploaded to the server stand-in, exam timetables from the SYMETRO
    /// stand-in's sample exams, students' reports from its document server, and the handler that deletes report previews.
    /// </summary>
    public class MessageAttachmentTests
    {
        [Fact]
        public void FileDeletionHandlerDeletesItsFilesOnDispose()
        {
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            using (var handler = new FileDeletionHandler(null))
            {
                handler.AddFile(first);
                handler.AddFile(second);
                handler.AddFile(first);
                Assert.True(File.Exists(first));
            }

            Assert.False(File.Exists(first));
            Assert.False(File.Exists(second));
        }

        [Fact]
        public void ExamHtmlTableDeepCopyLeavesTheTableItsRows()
        {
            var table = new ExamHtmlTable();
            for (int i = 0; i < 3; i++)
            {
                var row = new HtmlTableRow();
                row.Cells.Add(new HtmlTableCell { InnerText = "Row " + i, ColSpan = 2 });
                table.Rows.Add(row);
            }

            var copy = table.DeepCopy();

            Assert.Equal(3, table.Rows.Count);
            Assert.Equal(new[] { "Row 0", "Row 1", "Row 2" }, copy.Rows.Cast<HtmlTableRow>().Select(r => r.Cells[0].InnerText));
            Assert.Equal(2, copy.Rows[2].Cells[0].ColSpan);
        }
    }
}
