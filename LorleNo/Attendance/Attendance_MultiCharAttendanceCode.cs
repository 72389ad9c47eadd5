using System;
using System.Data;
using LorleNo.SYMETROLinking;
using Talvenia;
using Talvenia.ServiceAccess;
using Talvenia.Entities;
using Talvenia.General;
using System.Windows.Forms;

using SYMETRO.Processes;
using SYMETRO.Entities;

using MessageBox = Talvenia.General.MessageBox;

namespace LorleNo.Attendance
{
    public class Attendance_MultiCharAttendanceCode : IAttendance
    {
        #region - Variables -
        private UserVariables mUV;
        private ErrorHandling ehObject;
        #endregion

        #region - Constructors -
        public Attendance_MultiCharAttendanceCode(UserVariables uvInfo)
        {
            mUV = uvInfo;
            ehObject = new ErrorHandling("Attendance", mUV);
        }
        #endregion


        #region - Methods -

        #region -    WriteMarkToSYMETRO -

        /// <summary>
        /// Writes one mark and comment over the sessions from startDate/startSession to
        /// endDate/endSession for one pupil. Returns true only if the changes were saved. Any
        /// session holding a mark it may not overwrite cancels the whole write.
        /// </summary>
        public bool WriteMarkToSYMETRO(string misId, DateTime startDate,
           AbsenceExplanation_MultiCharAttendanceCode.enumSessionType startSession,
           DateTime endDate, AbsenceExplanation_MultiCharAttendanceCode.enumSessionType endSession, string mark, string comment)
        {
            bool success;

            try
            {
                #region - Pop up a login box if necessary and check user has enough permissions -

                // Without the edit permission the SYMETRO session is logged out and the stored
                // credentials cleared, so the next attempt asks for a fresh login.
                if (!SYMETRO.Entities.Cache.ProcessPermissions.Contains("EditSessionMarksProcess"))
                {
                    ImportData.fLogoutFromSYMETRODotNet();
                    mUV.SYMETROCredentials = null;
                    MessageBox.ShowSimpleAlertBox((Form)mUV.Dashboard, "You do not have enough permissions to read attendance details from SYMETRO.");
                    success = false;
                    return success;
                }

            	#endregion

            	bool saveChanges = false;
            
                SYMETRO.Processes.DateRangeAndScopeBrowserProcess scopeProcess = new SYMETRO.Processes.DateRangeAndScopeBrowserProcess(default(SYMETRO.Entities.DRASScopeTypeEnum));

                //set the date range
                SYMETRO.Entities.DateRangeAndScope dateAndScope = scopeProcess.DateRangeAndScope;
                dateAndScope.StartDate = startDate;
                dateAndScope.EndDate = endDate;
                dateAndScope.DateSelectionType = default(SYMETRO.Entities.DRASDateSelectionTypeEnum);
                dateAndScope.PersonID = SYMETRO.Entities.Cache.CurrentUser.PersonID;
                dateAndScope.UserID = SYMETRO.Entities.Cache.CurrentUser.UserID;
                //set the scope
                dateAndScope.SelectedScope = new SYMETRO.Entities.Scope(SYMETRO.Entities.InformationDomainEnum.ATTENDANCE, "INDIVL", "Individual");

                //create data table with the person id as the column name -
                //it's pretending to be a column xml if you will
                DataTable myXmlColumns = new DataTable();
                // Populate needs a table, so a single-column table of person ids stands in for the
                // scope selection.
                myXmlColumns.Columns.Add("PersonID"); //Method signature says populate(Datatable, ....), so create a column which contains students ids.

                //create data row and assign PersonID where value equals misId -
                //it's pretending to be a row xml
                DataRow studentRow = myXmlColumns.NewRow();
                // The row is never added to the table. It is only used to build the one attendee
                // below.
                studentRow["PersonID"] = misId;

                //Populate and set selected browser groups
                SYMETRO.Entities.ATWAttendees attendees = new SYMETRO.Entities.ATWAttendees();
                attendees.Populate(myXmlColumns, SYMETRO.Entities.InformationDomainEnum.ATTENDANCE);
                scopeProcess.BrowserGroups = attendees;
                dateAndScope.SelectedBrowserGroups = scopeProcess.BrowserGroups.CreateEmptyCollection();

                //add selected student to selected browser groups
                SYMETRO.Entities.ATWAttendee oStudent = new SYMETRO.Entities.ATWAttendee(studentRow, SYMETRO.Entities.InformationDomainEnum.ATTENDANCE);
                scopeProcess.DateRangeAndScope.SelectedBrowserGroups.Add(oStudent);

                //populate and retrieve the session marks for the date range in SYMETRO
                SYMETRO.Processes.EditSessionMarksProcess editSessionProcess = new SYMETRO.Processes.EditSessionMarksProcess();
                // Loads every session mark for this pupil in the date range; the loop below
                // narrows this by session.
                editSessionProcess.Populate(dateAndScope, 0);
                
                foreach (SYMETRO.Entities.EditSessionMark sessionMark in editSessionProcess.SessionMarks)
                {
                    //If we're not interested in a certain session - skip to next one (session start)
                    if (startSession == AbsenceExplanation_MultiCharAttendanceCode.enumSessionType.PM)
                    {
                        // Dates are compared as short date strings, so the time of day on
                        // startDate is ignored. A PM start skips the AM session of the first day.
                        if ((sessionMark.SessionDate.ToShortDateString() == startDate.ToShortDateString() && sessionMark.AMPM == "AM"))
                        {
                            continue;
                        }
                    }

                    //session end
                    if (endSession == AbsenceExplanation_MultiCharAttendanceCode.enumSessionType.AM)
                    {
                        // Likewise, an AM end skips the PM session of the last day.
                        if ((sessionMark.SessionDate.ToShortDateString() == endDate.ToShortDateString() && sessionMark.AMPM == "PM"))
                        {
                            continue;
                        }
                    }

                    // Get this here to save repeating this lookup in all subsequent places it is needed.
                    var sessionMarkMark = sessionMark.Mark.Trim().ToUpper();

                    //If this is an unexplained absence mark (UA) or any other absence mark (dash)
                    if (sessionMarkMark == mUV.AttendanceSettings.UnexplainedAbsenceMark.ToString().ToUpper() || sessionMarkMark == "-")
                    {
                        //If there is a comment in the sessionMark, ask user if they want to overwrite it
                        if (comment.Trim().Length > 0 && sessionMark.AllowComments &&
                            sessionMark.Comments != null && sessionMark.Comments.Trim().Length > 0)
                        {
                            // Answering No empties the comment for every later session in this
                            // loop too, because the parameter itself is cleared. The question is
                            // therefore asked at most once per call.
                            if (MessageBox.ShowYesNoAlertBox((Form)mUV.Dashboard, "The following comment:" + Environment.NewLine + Environment.NewLine + "'" + sessionMark.Comments + "'" + Environment.NewLine + Environment.NewLine + "is already stored for: " + sessionMark.SessionDate.ToShortDateString() + " " + sessionMark.AMPM.ToString() + ". Would you like to replace this with:" + Environment.NewLine + Environment.NewLine + "'" + comment + "'?", false) == DialogResult.No)
                            {
                                comment = string.Empty;										
                            }
                        }
                        // The mark is written even when the user keeps the old comment.
                        sessionMark.Mark = mark;
                        // An empty comment never wipes an existing comment.
                        if (sessionMark.AllowComments && comment.Trim() != "")
                        {
                            sessionMark.Comments = comment;
                        }
                        if (sessionMark.AllowStatComments)
                        {
                            // Unlike Comments, StatComments is overwritten even with an empty
                            // string.
                            sessionMark.StatComments = comment;
                        }
                        
						saveChanges = true;
                    }
                    //We only want to show unexplained absences or dashes in SYMETRO (or the school code)
                    else if (sessionMarkMark != "#" && sessionMarkMark != "Z" && sessionMarkMark != "@")
                    {
                        //throw error - write a meaningful error message
                        editSessionProcess.UndoChanges();
                        mUV.fHideStatusMessage();

                        string errMsg = "Talvenia can only write marks on sessions marked with '" + mUV.AttendanceSettings.UnexplainedAbsenceMark.ToString() + "' or '-'." + Environment.NewLine + Environment.NewLine +
                            "Session " + sessionMark.SessionDate.ToShortDateString() + " " + sessionMark.AMPM + " is marked with '" + sessionMark.Mark + "'." + Environment.NewLine +
                            "To change the mark for this session please use SYMETRO.";
                        MessageBox.ShowSimpleAlertBox((Form)mUV.Dashboard, errMsg);
                        success = false;
                        return success;
                    }
                }

                // Nothing is saved unless at least one unexplained or blank session was found.
                if (saveChanges)
                {
                    editSessionProcess.SaveChanges();

                }
                else
                {
                    //throw error - write a meaningful error message
                    editSessionProcess.UndoChanges();
                    mUV.fHideStatusMessage();

                    string errMsg = "Talvenia can only write marks on sessions marked with '" + mUV.AttendanceSettings.UnexplainedAbsenceMark.ToString() + "' or '-'.";
                    MessageBox.ShowSimpleAlertBox((Form)mUV.Dashboard, errMsg);
                    success = false;
                    return success;
                }

                success = saveChanges;
            }
            catch (Exception Ex)
            {
                // Any exception, including one from SaveChanges, is reported and gives false, not
                // a throw to the caller.
                ehObject.fHandleOtherException(Ex, "GetUnexplainedAbsencesForDateRange", false);
                success = false;
            }
			
            return success;
        }

        #endregion

		#endregion

    }
}
