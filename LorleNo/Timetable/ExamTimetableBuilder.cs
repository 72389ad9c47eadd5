using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.HtmlControls;
using Talvenia.Entities;
using System.IO;
using Talvenia.Messages;
using System.Web.UI;
using System.Data;
using Talvenia.SchoolMembers;
using Talvenia.MIS;
using Talvenia.MIS.ExtensionMethods;
using Talvenia.MIS.Queries;
using System.Windows.Forms;

namespace LorleNo.Timetable
{
    public static class ExamTimetableBuilder
    {
        // the base html for the candidate timetable label
        private static HtmlTable ExamTimetableBaseHTML;

        // html for the document
        private static string htmlbegin = @"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Strict//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd"">" +
            @"<html xmlns=""http://www.w3.org/1999/xhtml"" xml:lang=""en"">" +
            @"<head>" +
            @"<style type=""text/css"">body{font-family:""Arial"", Sans-serif;} " +
            @"table{text-align:left; border-collapse:collapse; width:100%;}" +
            @"tr{vertical-align:middle}" +
            @"td{padding:0px 0px 0px 3px;}" +
            @".a{font-size:medium; font-weight:bold; padding-bottom:5px; padding-top:5px;} " +
            @".b{font-size:medium;padding-bottom:5px; padding-top:5px;} " +
            @".c{font-size:medium; font-weight:bold} " +
            @".d{border-top: 2px solid #000; border-bottom: 2px solid #000; font-weight:bold; font-size:smaller; padding: 3px 0px 3px 15px;} " +
            @".e{font-size:smaller; padding: 3px 0px 3px 15px;}" +
            @"</style>" +    
            @"</head>"; //we need these for the printing to work


        /// <summary>
        /// Creates the basehtml table to be used as a template for each candidate timetable.  Exam entries are added to this table.
        /// </summary>
        private static void CreateBaseHTMLTable(bool unseated)
        {
            ExamTimetableBaseHTML = new HtmlTable();

            // Add all the table rows
            ExamTimetableBaseHTML.Rows.Add(new HtmlTableRow());
            ExamTimetableBaseHTML.Rows.Add(new HtmlTableRow());
            ExamTimetableBaseHTML.Rows.Add(new HtmlTableRow());
            ExamTimetableBaseHTML.Rows.Add(new HtmlTableRow());

            // The first row of the table
            ExamTimetableBaseHTML.Rows[0].Cells.Add(new HtmlTableCell { ColSpan = 3, InnerText = "Season:" });
            // Column spans must add up to the header cell count: 3+6 = 9 seated columns, or 3+4 =
            // 7 unseated.
            ExamTimetableBaseHTML.Rows[0].Cells.Add(new HtmlTableCell { ColSpan = unseated ? 4 : 6, ID = "SeasonPlaceHolder" });
            ExamTimetableBaseHTML.Rows[0].Cells[0].Attributes.Add("class", "a");
            ExamTimetableBaseHTML.Rows[0].Cells[1].Attributes.Add("class", "b");

            // The second row of the table
            ExamTimetableBaseHTML.Rows[1].Cells.Add(new HtmlTableCell { ColSpan = 3, InnerText = "Name:" });
            // 3+3+1+2 = 9 seated, or 3+2+1+1 = 7 unseated, matching the header row below.
            ExamTimetableBaseHTML.Rows[1].Cells.Add(new HtmlTableCell { ColSpan = unseated ? 2 : 3, ID = "NamePlaceholder" });
            ExamTimetableBaseHTML.Rows[1].Cells.Add(new HtmlTableCell { ColSpan = 1, InnerText = "Year:" });
            ExamTimetableBaseHTML.Rows[1].Cells.Add(new HtmlTableCell { ColSpan = unseated ? 1 : 2, ID = "YearPlaceholder" });
            ExamTimetableBaseHTML.Rows[1].Cells[0].Attributes.Add("class", "a");
            ExamTimetableBaseHTML.Rows[1].Cells[1].Attributes.Add("class", "b");
            ExamTimetableBaseHTML.Rows[1].Cells[2].Attributes.Add("class", "a");
            ExamTimetableBaseHTML.Rows[1].Cells[3].Attributes.Add("class", "b");

            // The third row of the table
            ExamTimetableBaseHTML.Rows[2].Cells.Add(new HtmlTableCell { ColSpan = 3, InnerText = "Candidate Number:" });
            // Same split as the name row, so the labels and values line up in both layouts.
            ExamTimetableBaseHTML.Rows[2].Cells.Add(new HtmlTableCell { ColSpan = unseated ?  2 : 3, ID = "CandidatNoPlaceHolder" });
            ExamTimetableBaseHTML.Rows[2].Cells.Add(new HtmlTableCell { ColSpan = 1, InnerText = "Reg Group:" });
            ExamTimetableBaseHTML.Rows[2].Cells.Add(new HtmlTableCell { ColSpan = unseated ? 1 : 2, ID = "RegPlaceHolder" });
            ExamTimetableBaseHTML.Rows[2].Cells[0].Attributes.Add("class", "a");
            ExamTimetableBaseHTML.Rows[2].Cells[1].Attributes.Add("class", "b");
            ExamTimetableBaseHTML.Rows[2].Cells[2].Attributes.Add("class", "a");
            ExamTimetableBaseHTML.Rows[2].Cells[3].Attributes.Add("class", "b");

            // the final row header
            ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Date" });
            ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Start" });
            ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Duration" });
            ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Board" });
            ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Level" });
            ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Element" });
            ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Component" });
            ExamTimetableBaseHTML.Rows[3].Cells[0].Attributes.Add("class", "d");
            ExamTimetableBaseHTML.Rows[3].Cells[1].Attributes.Add("class", "d");
            ExamTimetableBaseHTML.Rows[3].Cells[2].Attributes.Add("class", "d");
            ExamTimetableBaseHTML.Rows[3].Cells[3].Attributes.Add("class", "d");
            ExamTimetableBaseHTML.Rows[3].Cells[4].Attributes.Add("class", "d");
            ExamTimetableBaseHTML.Rows[3].Cells[5].Attributes.Add("class", "d");
            ExamTimetableBaseHTML.Rows[3].Cells[6].Attributes.Add("class", "d");
            // Room and Seat are only added when seated, giving 9 columns instead of 7; the exam
            // rows must use the same rule.
            if (!unseated)
            {
                ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Room" });
                ExamTimetableBaseHTML.Rows[3].Cells.Add(new HtmlTableCell { InnerText = "Seat" });
                ExamTimetableBaseHTML.Rows[3].Cells[7].Attributes.Add("class", "d");
                ExamTimetableBaseHTML.Rows[3].Cells[8].Attributes.Add("class", "d");
            }
        }


        /// <summary>
        /// Thin wrapper that returns the query result unchanged.
        /// </summary>
        public static IList<MISExamSeason> GetDefaultAndFutureExamSeasonsFromSYMETRO()
        {
            var examSeasons = new GetDefaultAndFutureExamSeasonsQuery().Execute();

            return examSeasons;
        }


        /// <summary>
        /// Retrieves the exam timetable information for all students in the recipient list.  
        /// </summary>
        public static List<VariableAttachmentContents> GetExamTimetablesForStudents(bool isPreview, out string validationText, List<MISIdAndRoleForMessage> memberDetails, int SeasonID, string offLineDataPath, bool bUseUnseated)
        {
            // a string to be supplied that can be displayed to the user if there is a problem which prevents it from working (Firstname Lastname, Firstname Lastname) 
            validationText = "";

            // the final html table with that will be displayed/printed
            var mExamVariableAttachmentContents = new List<VariableAttachmentContents>();

            // an empty list of student ids to be filled later
            var studentIds = new List<int>();

            // make sure we have at least one member, it did break without this check
            if (memberDetails.Count == 0)
            {
                // An empty list is rejected first, because the preview and join steps below assume
                // at least one member.
                validationText = "The recipient list is empty. Please select at least one student and try again.";
                return null;
            }

            if (isPreview)
            {
                var firstRecipient = memberDetails.FirstOrDefault();

                if (firstRecipient != null && firstRecipient.RoleID != RoleTypeEnum.ClassOfStudents)
                {
                    validationText = "To see a preview the first recipient in the list must be a student. Please select at least one student and try again.";
                    return null;
                }

                if (firstRecipient != null && firstRecipient.MisID == string.Empty)
                {
                    validationText = "The first recipient in the list was manually added into talvenia.  Previews can only be viewed for students who are in the SYMETRO database.";
                    return null;
                }

                // Only the first recipient is looked up in a preview; int.Parse throws on a
                // non-numeric MisID.
                studentIds.Add(memberDetails.Select(md => int.Parse(md.MisID)).First());
            }
            else
            {
                // see if the list contains any none students, if it does we will show an error
                List<MISIdAndRoleForMessage> nonStudents = memberDetails.Where(md => md.RoleID != RoleTypeEnum.ClassOfStudents).ToList();

                // Any non-student stops the whole send; the message lists every offending member,
                // joined by commas.
                if (!isPreview && nonStudents.Any())
                {
                    validationText = "Exam timetables can only be sent for students.  Talvenia has detected that the following selected recipients are not students:" + Environment.NewLine + Environment.NewLine +
                        (nonStudents.Select(p => p.Member).Aggregate((a, b) => (a + ", " + b))) + Environment.NewLine + Environment.NewLine + "Please remove them from the recipient list and try again.";

                    return null;
                }

                // An empty MisID marks a manually added member; int.Parse would throw on it later.
                var studentsWhoHaveNoMISID = memberDetails.Where(md => md.MisID == string.Empty);

                if (studentsWhoHaveNoMISID.Any())
                {
                    validationText = "Exam timetables can only be sent/previewed for students who have been imported from SYMETRO.  Talvenia has detected that the following selected recipient(s) were added manually to Talvenia:" + Environment.NewLine + Environment.NewLine +
                        studentsWhoHaveNoMISID.Select(p => p.Member).Aggregate((a, b) => (a + ", " + b)) + Environment.NewLine + Environment.NewLine + "Please remove them from the recipient list and try again.";

                    return null;
                }

                // the list we will use to search the database for matching exam timetables
                studentIds = memberDetails.Select(md => int.Parse(md.MisID)).ToList();
            }

            // retrieve the student exam timetable data from the SYMETRO database
            IList<ExamCandidateDetail> candidateAndExamDetails = studentIds.GetExamTimetablesForStudents(SeasonID, out validationText, offLineDataPath, bUseUnseated);

            // A null result means no timetable was found, while an empty list is reported as a
            // permissions problem; the two cases must stay distinct.
            if (candidateAndExamDetails == null)
            {
                validationText = isPreview
                    ? "No exam timetable could be found for the first recipient in the list.  Please make sure the first student in the recipient list has an exam entry in the selected exam season and retry."
                    : "No exam timetables could be found for any of the chosen student(s) for the selected exam season.";

                return null;
            }

            if (candidateAndExamDetails.Count == 0)
            {
                validationText = "No exam timetable information could be retrieved.  Please check that your SYMETRO user has examination officer permissions and retry.  If the problem persists please contact Talvenia support.";
                return null;
            }

            // this section is not applicable for previews, only for full send
            if (!isPreview)
            {
                // if individual students have been selected we must remove them from the data to display any individuals for which no
                // SYMETRO data could be found

                // take the list of selected students and filter it down to any which cannot be matched with the exam results (== those who have no exam timetable data)
                var removedStudents = memberDetails.Where(x => !candidateAndExamDetails.Select(c => int.Parse(c.PersonID)).Contains(int.Parse(x.MisID)));

                // This message does not stop the send: the remaining candidates still get
                // timetables, and the text is returned alongside the list.
                if (removedStudents.Count() > 0)
                {
                    validationText = "A timetable could not be found for the following students so they have been removed from the list:" + Environment.NewLine + Environment.NewLine +
                        removedStudents.Select(student => student.Member).Aggregate((a, b) => (a + ", " + b));
                }
            }

            foreach (ExamCandidateDetail candidateExamDetails in candidateAndExamDetails)
            {
                // initialise the base job list timetable
                CreateBaseHTMLTable(bUseUnseated);

                // fill in the candidate details (season, name, year, candidate number and reg group)
                ExamTimetableBaseHTML.Rows[0].Cells[1].InnerText = candidateExamDetails.Season;
                ExamTimetableBaseHTML.Rows[1].Cells[1].InnerText = candidateExamDetails.Name;
                ExamTimetableBaseHTML.Rows[1].Cells[3].InnerText = candidateExamDetails.Year;
                ExamTimetableBaseHTML.Rows[2].Cells[1].InnerText = candidateExamDetails.CandidateNumber;
                ExamTimetableBaseHTML.Rows[2].Cells[3].InnerText = candidateExamDetails.RegGroup;

                // loop through the timetable and add in all of the exam data
                foreach (ExamEntryDetails examEntryDetail in candidateExamDetails.ExamEntries)
                {
                    // create a new row for the exam info
                    var newRow = new HtmlTableRow();

                    // add the new row to our base html
                    newRow.Cells.Add(new HtmlTableCell { InnerText = (!examEntryDetail.Date.HasValue) ? string.Empty : ((examEntryDetail.Date.Value.DayOfWeek.ToString().Substring(0, 3)) + " " + examEntryDetail.Date.Value.ToShortDateString()) });
                    newRow.Cells.Add(new HtmlTableCell { InnerText = examEntryDetail.Start });
                    newRow.Cells.Add(new HtmlTableCell { InnerText = examEntryDetail.Duration.ToString() });
                    newRow.Cells.Add(new HtmlTableCell { InnerText = examEntryDetail.Board });
                    newRow.Cells.Add(new HtmlTableCell { InnerText = examEntryDetail.Level });
                    newRow.Cells.Add(new HtmlTableCell { InnerText = examEntryDetail.Element });
                    newRow.Cells.Add(new HtmlTableCell { InnerText = examEntryDetail.Component});
                    newRow.Cells[0].Attributes.Add("class", "e");
                    newRow.Cells[1].Attributes.Add("class", "e");
                    newRow.Cells[2].Attributes.Add("class", "e");
                    newRow.Cells[3].Attributes.Add("class", "e");
                    newRow.Cells[4].Attributes.Add("class", "e");
                    newRow.Cells[5].Attributes.Add("class", "e");
                    newRow.Cells[6].Attributes.Add("class", "e");
                    // Must follow the same flag as the template header, or rows will have a
                    // different cell count from the header.
                    if (!bUseUnseated)
                    {
                        newRow.Cells.Add(new HtmlTableCell { InnerText = examEntryDetail.Room});
                        newRow.Cells.Add(new HtmlTableCell { InnerText = examEntryDetail.Seat});
                        newRow.Cells[7].Attributes.Add("class", "e");
                        newRow.Cells[8].Attributes.Add("class", "e");
                    }

                    ExamTimetableBaseHTML.Rows.Add(newRow);
                    ExamTimetableBaseHTML.Dispose();
                }

                // create the HTML for the file
                var htmlFile = htmlbegin;
                string titleString = "Individual candidate timetable for " + candidateExamDetails.Name;
                // This closes the head a second time; htmlbegin already ends with its own closing
                // head tag. The name is inserted into the markup without encoding.
                htmlFile += "<title>" + titleString + "</title></head><body><h4>" + titleString + "</h4>";
                htmlFile += "<h5>Generated on: " + DateTime.Now.ToString() + "</h5>";

                // render the table as HTML
                var sb = new StringWriter();
                var htw = new Html32TextWriter(sb);
                ExamTimetableBaseHTML.RenderControl(htw);
                // Line breaks and tabs are stripped so the attachment is a single compact line of
                // markup.
                htmlFile += sb.ToString().Replace("\r\n", "").Replace("\t", "");
                htmlFile += "<hr/>";

                // Each attachment is keyed by PersonID, which ties it back to its recipient.
                VariableAttachmentContents fileContents = new VariableAttachmentContents(candidateExamDetails.PersonID, htmlFile);
                mExamVariableAttachmentContents.Add(fileContents);
            }

            return mExamVariableAttachmentContents;
        }


        /// <summary>
        /// Swaps the name order around
        /// (FirstName LastName) (LastName, FirstName)
        /// </summary>
        private static string swapNameOrder(string p)
        {
            // Expects "LastName, FirstName"; input without a comma throws
            // IndexOutOfRangeException, and the space after the comma is kept, e.g. "Smith, Jo"
            // gives " Jo Smith".
            string[] names = p.Split(',');
            return names[1] + " " + names[0];
        }


        /// <summary>
        /// Login to the SYMETRO database, creates a SYMETRO training object that we will work off
        /// </summary>
        public static bool LoginToSYMETRO(UserVariables mUV)
        {
            // The gateway must be initialised with the path before the link setup that follows.
            Talvenia.MIS.SymetroGateway.Initialise(Talvenia.SYMETROLinking.FileSharing.SYMETROPath);

            return LorleNo.SYMETROLinking.ImportData.SetUpSYMETROLink(mUV);
        }
    }
}
