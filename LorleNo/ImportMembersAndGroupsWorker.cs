/*
 * Runs a CSV import of school members on a background thread. OnDoWork reads and validates the
 * file, builds registration, year and tier groups from the student rows, then uploads members and
 * groups to the web service in chunks. Finally it clears the cached member and group views and
 * reports a summary. Progress reaches the UI through CurrentStatus and CurrentProgressPercentage.
 * Setting CurrentStage moves the bar to the start of that phase's band, which
 * DisplayPercentageComplete then fills. Failures in the helpers go to the ErrorHandling object and
 * come back as null, false or partial results, which OnDoWork checks before it moves on.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web.Services.Protocols;
using Talvenia.FileHandling;
using Talvenia.General;
using Talvenia.General.Collections;
using Talvenia.General.CSV;
using Talvenia.Security;
using Talvenia.SchoolMembers;

namespace LorleNo
{
    /// <summary>
    /// Started with the CSV file path as its argument. The caller reads e.Result, which holds a
    /// message string, a two-element array of message and log path when CSV validation fails, or
    /// nothing when an error handler took over.
    /// </summary>
    public class ImportMembersAndGroupsWorker : BackgroundWorker
    {
        /// <summary>
        /// Last percentage reported; the property setter below stops it from moving backwards
        /// except on a reset to 0.
        /// </summary>
        private int _currentProgressPercentage = 0;

        /// <summary>
        /// Sent as the user state with every progress report, so the UI always receives the latest
        /// status text alongside the percentage.
        /// </summary>
        private string _currentStatus = "";

        // The type of data we are currently importing.
        private ImportStage _currentStage;

        /// <summary>
        /// Log file handle, null until fCreateFileStream succeeds; fWriteLine and fCloseFileStream
        /// do nothing while it or the writer is null.
        /// </summary>
        private FileStream fs;

        private StreamWriter m_streamWriter;

        /// <summary>
        /// Supplies the credentials, web service proxy and serializer for every upload, and holds
        /// the cached views that are cleared after the upload.
        /// </summary>
        private UserVariables mUV;

        private ErrorHandling ehObject;
        /// <summary>
        /// Each assignment reports progress at once, so a status change reaches the UI even when
        /// the percentage is unchanged.
        /// </summary>
        public string CurrentStatus
        {
            get { return _currentStatus; }
            set
            {
                _currentStatus = value;
                ReportProgress(_currentProgressPercentage, _currentStatus);
            }
        }

        public int CurrentProgressPercentage
        {
            get { return _currentProgressPercentage; }
            set
            {
                // Only rises pass, plus 0 as a reset: at 35, setting 30 is ignored while setting 0
                // reports 0. This lets each stage's starting value be sent without pulling the bar
                // back below a later stage's progress.
                if (_currentProgressPercentage < value || value == 0)
                {
                    _currentProgressPercentage = value;
                    ReportProgress(_currentProgressPercentage, _currentStatus);
                }
            }
        }

        public string StartupPath;

        public ImportStage CurrentStage
        {
            get { return _currentStage; }
            // Calling DisplayPercentageComplete(0, 0) gives a stage-local percent of 0, so the bar
            // moves to the stage's base value, for example 91 for Download or 100 for Complete.
            set
            {
                _currentStage = value;
                DisplayPercentageComplete(0, 0);
            }
        }

        public ImportMembersAndGroupsWorker(UserVariables uvInfo, string startupPath)
        {
            this.StartupPath=startupPath;
            this.mUV=uvInfo;
            this.ehObject=new ErrorHandling("ImportMembersAndGroupsWorker",this.mUV);
            // BackgroundWorker.ReportProgress throws InvalidOperationException unless this is
            // true, and every property setter here calls it.
            this.WorkerReportsProgress=true;
            // Allows CancelAsync; the loops below poll CancellationPending between items or
            // chunks.
            this.WorkerSupportsCancellation=true;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            ReportProgress(0, "");
            ValidationErrors validationErrors = new ValidationErrors();
            ImportDetailsCollection schoolImportMemberDetailsFromCSV = new ImportDetailsCollection();
            GroupDetailsCollection groupDetailsBeingUploaded = new GroupDetailsCollection();

            try
            {
                object[] uploadMemberResults;

                // The path comes from the argument passed to RunWorkerAsync; a missing argument is
                // treated like an empty path.
                string strFullListFileName = e.Argument != null ? e.Argument.ToString() : "";

                if (strFullListFileName == "")
                {
                    e.Result = "No file was selected.";
                    return;
                }

                CurrentStatus = "Opening and examining import file structure";
                CurrentStage = ImportStage.StudentDetails;
                schoolImportMemberDetailsFromCSV = fImportCSVData(strFullListFileName, ref validationErrors);

                // Any row error stops the import before anything is sent. The result array carries
                // the log path as its second element, so the caller can offer to open that file.
                if (validationErrors.Count > 0)
                {
                    CurrentStatus = "Import failed";
                    CurrentProgressPercentage = 0;
                    e.Result = new string[] { "Unfortunately the CSV import failed. More information is contained in the log file at " + StartupPath + "\\CSVImport.txt. Would you like Talvenia to open this for you now?", StartupPath + "\\CSVImport.txt" };
                    return;
                }

                // Build collections of groups that need to be created. (ie from YearGroup and RegGroup)
                schoolImportMemberDetailsFromCSV.RemoveInvalidMembers();
                // Returns null if cancelled while building, which is why the group upload below is
                // guarded by a null check.
                groupDetailsBeingUploaded = BuildFormAndYearGroupsFromCSV(schoolImportMemberDetailsFromCSV);

                CurrentStatus = "Uploading school members";
                // Null means a chunk failed and the error handler has already reported it.
                uploadMemberResults = UploadMembers(schoolImportMemberDetailsFromCSV);

                // A member upload the server refused has been reported; no groups are sent after it.
                if (uploadMemberResults == null)
                {
                    CurrentStatus = "Import failed";
                    CurrentProgressPercentage = 0;
                    return;
                }

                // UploadMembers returns a non-null array when it stops for cancellation, so this
                // check is what turns that early stop into a cancelled result.
                if (CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // UploadGroups also returns true when it stops for cancellation, and the next
                // check catches that case.
                if (groupDetailsBeingUploaded != null && !UploadGroups(groupDetailsBeingUploaded))
                {
                    CurrentStatus = "Import failed";
                    CurrentProgressPercentage = 0;
                    return;
                }

                if (CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Now Get the latest information down from the server;.
                CurrentStage = ImportStage.Download;
                CurrentStatus = "Downloading members and groups";

                // Reload member and group view and data.
                mUV.dvFullListGroupsMembers = null;
                mUV.dvGroupMembers = null;

                // Any transient errors in downloading will be picked up here.
                // ReSharper disable once UnusedVariable
                int ic = mUV.dvFullListGroupsMembers.Count;

                CurrentStage = ImportStage.Complete;
                CurrentStatus = "The import has completed successfully.";
                CurrentProgressPercentage = 100;

                // The array starts with one element, so no summary is set when no members were
                // sent. The three counts come only from the final chunk's response, because each
                // chunk overwrites the result.
                if (uploadMemberResults.Length >= 3)
                {
                    int modified = Convert.ToInt32(uploadMemberResults[0]);
                    int added = Convert.ToInt32(uploadMemberResults[1]);
                    int leavers = Convert.ToInt32(uploadMemberResults[2]);

                    e.Result =
                        "The import has completed successfully." + Environment.NewLine + Environment.NewLine +
                        added.ToString() + " new school members were imported." + Environment.NewLine +
                        modified.ToString() + " existing school members were updated." + Environment.NewLine +
                        leavers.ToString() + " existing school members were flagged as school leavers.";
                }
            }
            catch (SoapException se)
            {
                ehObject.fHandleSoapException(se, "ImportmembersAndGroupsWorker_DoWork", false);
            }
            catch (Exception ex)
            {
                // If there is an issue with SYMETRO let them know.
                if (mUV.IsSYMETROWorking && ex.GetType().FullName == "SYMETRO.Processes.ProcessUnavailableException")
                {
                    ErrorHandling.fWriteErrorLog(ex.ToString(), null);
                    e.Result =
                        "This SYMETRO user does not have sufficient permissions to read data from SYMETRO. Please check the user permissions and try again.";
                   return;
                }

                ehObject.fHandleOtherException(ex, "ImportmembersAndGroupsWorker_DoWork", true);

            }

        }
        /// <summary>
        /// Sends members to the server in chunks of 30. The last argument tells the server when the
        /// final chunk is being sent. With 65 members, chunks start at 0, 30 and 60, and only the
        /// third has 60 + 30 &gt;= 65, so only it is flagged as last. Null when a chunk fails.
        /// </summary>
        private object[] UploadMembers(ImportDetailsCollection schoolMembers)
        {

            // A one-element placeholder, returned unchanged if there are no members or the loop is
            // cancelled before the first chunk.
            object[] ret = new object[1];
            try
            {
                schoolMembers.RemoveInvalidMembers();
                int chunkSize = 30;
                CurrentStage = ImportStage.Compare;
                for (int chunkCounter = 0; chunkCounter < schoolMembers.Count; chunkCounter += chunkSize)
                {
                    // With 65 members at chunkCounter 30, percent = 3000 / 65 = 46, and the
                    // Compare band gives 7 + 62 * 46 / 100 = 35.
                    DisplayPercentageComplete(schoolMembers.Count, chunkCounter);
                    if (CancellationPending) return ret;

                    ImportDetailsCollection chunkOfSchoolMembers = schoolMembers.GetChunk(chunkCounter, chunkSize);
                    // The third argument is always false here, and the fourth is the last-chunk
                    // flag described above.
                    ret = mUV.wsSCMManagement.f0050Replacement(mUV.objCredentials, mUV.SCSerialization.Serialize(chunkOfSchoolMembers), false, ((chunkCounter + chunkSize) >= schoolMembers.Count));
                }

            }
            catch (SoapException se)
            {
                ehObject.fHandleSoapException(se, "frmImportFromSIMSorCSV_Activated", false);
                ret = null;
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "frmImportFromSIMSorCSV_Activated", false);
                ret = null;
            }
            return ret;
        }
        /// <summary>
        /// Sends groups in chunks of 10, with the same last-chunk flag rule as the member upload.
        /// Empty groups are dropped first so they are neither sent nor counted. False when a chunk fails.
        /// </summary>
        private bool UploadGroups(GroupDetailsCollection groupDetails)
        {

            try
            {

                groupDetails.RemoveEmpty();
                // With 25 groups, chunks start at 0, 10 and 20, and only the third has 20 + 10 >=
                // 25, so only it is flagged as last.
                int chunkSize = 10;

                CurrentStage = ImportStage.CompareGroups;
                CurrentStatus = "Uploading groups";

                for (int chunkCounter = 0; chunkCounter < groupDetails.Count; chunkCounter = chunkCounter + chunkSize)
                {

                    // Returning true rather than false keeps a cancellation from being reported as
                    // a failed import.
                    if (CancellationPending) return true;

                    // With 25 groups at chunkCounter 20, percent is 80, and the CompareGroups band
                    // gives 69 + 10 * 80 / 100 = 77.
                    DisplayPercentageComplete(groupDetails.Count, chunkCounter);

                    GroupDetailsCollection chunkOfgroups = groupDetails.GetChunk(chunkCounter, chunkSize);

                    mUV.wsSCMManagement.f0060(mUV.objCredentials, mUV.SCSerialization.Serialize(chunkOfgroups),
                        ((chunkCounter + chunkSize) >= groupDetails.Count));
                }

            }
            catch (SoapException se)
            {
                ehObject.fHandleSoapException(se, "UploadGroups", false);
                return false;
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "UploadGroups", false);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Turns each CSV row into an ImportDetails, with columns in the order MISID, forename,
        /// surname, registration group, year group and role type. Row problems are appended to
        /// csvContentErrors rather than thrown.
        /// </summary>
        private ImportDetailsCollection ReadDataFromCSV(Handler csvHandler,
            ref ValidationErrors csvContentErrors)
        {
            ImportDetailsCollection schoolMembers = new ImportDetailsCollection();

            try
            {
                for (int counter = 0; counter < csvHandler.Count; counter++)
                {

                    // A row with the wrong column count is logged as an error and skipped whole;
                    // none of its fields are read.
                    if (csvHandler[counter].ColumnCount!=6)
                    {
                        csvContentErrors.Add(
                            new ValidationError("This row does not contain 6 columns:"+Environment.NewLine+csvHandler[counter].ToString()));
                        continue;
                    }

                    ImportDetails newMember = new ImportDetails();
                    newMember.SetRoleType(csvHandler[counter][5], ref csvContentErrors);
                    newMember.SetMISID(csvHandler[counter][0], ref csvContentErrors);
                    newMember.SetForename(csvHandler[counter][1], ref csvContentErrors);
                    newMember.SetSurname(csvHandler[counter][2], ref csvContentErrors);
                    newMember.SetRegGroup(csvHandler[counter][3], ref csvContentErrors);
                    newMember.SetYearGroup(csvHandler[counter][4], ref csvContentErrors);
                    newMember.RollMode = "On Roll";

                    // The error list is shared by all rows, so once any row has failed, no later
                    // row is added either. Later rows are still checked, so the log lists every
                    // problem found.
                    if (csvContentErrors.Count == 0)
                    {
                        schoolMembers.Add(newMember);
                    }
                }
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "ReadDataFromCSV", false);

            }

            return schoolMembers;
        }
        private ImportDetailsCollection fImportCSVData(string strCSVFile, ref ValidationErrors validationErrors)
        {
            ImportDetailsCollection schoolMembers = new ImportDetailsCollection();
            try
            {

                //Open a logging file to record the import.
                fCreateFileStream(StartupPath + "\\CSVImport.txt");
                fWriteLine("CSV Import " + strCSVFile + " started");

                // The handler is capped at 4000 rows; a larger file sets MaxRowCountExceeded
                // instead of being read.
                Handler csvHandler = new Handler(Talvenia.FileHandling.FileHandling.OpenBinaryFile(strCSVFile), 4000);

                if (csvHandler.MaxRowCountExceeded)
                {
                    validationErrors.Add(new ValidationError("The component CSV file must contain a maximum of " +
                        4000.ToString() + " components. Please check your file and re-upload it."));
                    fWriteLine(validationErrors.GenerateReadableString());
                    fCloseFileStream();
                    return schoolMembers;
                }

                // Read the member data from the CSV file.
                schoolMembers = ReadDataFromCSV(csvHandler, ref validationErrors);
                if (validationErrors.Count == 0)
                {
                    // The count logged is the handler's row count.
                    fWriteLine("The " + csvHandler.Count.ToString() + " school members in the CSV file were successfully imported.");
                }
                else
                {
                    fWriteLine(validationErrors.GenerateReadableString());
                }

                fCloseFileStream();
            }
            catch (IOException ex)
            {
                // The error is both added to the validation list, so OnDoWork stops, and written
                // to the log if it was opened.
                validationErrors.Add(
                    new ValidationError("Talvenia could not open the file. The error is as follows: " + ex.ToString()));

                // File cannot be opened.
                fWriteLine("Talvenia could not open the file. The error is as folows: " + ex.ToString());
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "fImportCSVData", false);

            }
            return schoolMembers;
        }
        /// <summary>
        /// Maps progress within a stage onto the overall bar as base + span * percent / 100, with
        /// integer division at each step. For Groups at item 3 of 10, percent is 30 and the result
        /// is 2 + 7 * 30 / 100 = 4.
        /// </summary>
        private void DisplayPercentageComplete(int recordCount, int recordCounter)
        {
            try
            {
                int percent = 0;

                // Guards the division when a collection is empty and when a stage setter calls
                // with (0, 0).
                if (recordCount == 0)
                {
                    percent = 0;
                }
                else
                {
                    percent = recordCounter * 100 / recordCount;
                }

                int percentageMultiplier = 0;
                int percentageSubtraction = 0;

                // The bands are StudentDetails at 1, Groups 2 to 9, Compare 7 to 69, CompareGroups
                // 69 to 79, Upload 79 to 91, Download 91 to 100 and Complete at 100. Compare
                // starts below the top of Groups, and the setter ignores those lower values until
                // Compare passes them.
                switch (CurrentStage)
                {
                    case ImportStage.Complete:
                        percentageSubtraction = 100;
                        percentageMultiplier = 0;
                        break;
                    case ImportStage.Download:
                        percentageSubtraction = 91;
                        percentageMultiplier = 9;
                        break;
                    case ImportStage.Upload:
                        percentageSubtraction = 79;
                        percentageMultiplier = 12;
                        break;
                    case ImportStage.CompareGroups:
                        percentageSubtraction = 69;
                        percentageMultiplier = 10;
                        break;
                    case ImportStage.Compare:
                        percentageSubtraction = 7;
                        percentageMultiplier = 62;
                        break;
                    case ImportStage.Groups:
                        percentageSubtraction = 2;
                        percentageMultiplier = 7;
                        break;
                    case ImportStage.StudentDetails:
                        percentageSubtraction = 1;
                        percentageMultiplier = 1;
                        break;
                    case ImportStage.Governors:
                        percentageSubtraction = 1;
                        percentageMultiplier = 0;
                        break;
                    case ImportStage.SupportStaff:
                        percentageSubtraction = 1;
                        percentageMultiplier = 0;
                        break;
                    case ImportStage.Teachers:
                        percentageSubtraction = 0;
                        percentageMultiplier = 1;
                        break;
                    case ImportStage.Login:
                        percentageSubtraction = 0;
                        percentageMultiplier = 0;
                        break;
                }

                CurrentProgressPercentage = percentageSubtraction + (percentageMultiplier * percent / 100);
            }
            catch (SoapException se)
            {
                ehObject.fHandleSoapException(se, "DisplayPercentageComplete", false);
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "DisplayPercentageComplete", false);
            }
        }
        private void fCreateFileStream(string strFileName)
        {
            try
            {
                // FileMode.Create truncates an existing file, so each import's log replaces the
                // previous one.
                fs = new FileStream(strFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                m_streamWriter = new StreamWriter(fs);
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "fCreateFileStream", false);

            }

        }
        private void fWriteLine(string strLine)
        {
            try
            {

                if (!(fs == null || m_streamWriter == null))
                {
                    // Moves to the end before each write, so lines are appended after everything
                    // written so far.
                    m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                    m_streamWriter.WriteLine(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + " " + strLine);
                    // Flushing after every line keeps the log on disk even if a later step throws
                    // before the file is closed.
                    m_streamWriter.Flush();
                }

            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "fWriteLine", false);

            }
        }
        private void fCloseFileStream()
        {
            try
            {
                if (!(fs == null) && !((m_streamWriter == null)))
                {
                    // The writer is closed first so its buffer is flushed into the stream before
                    // the stream itself is closed.
                    m_streamWriter.Close();
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "fCloseFileStream", false);

            }
        }
        /// <summary>
        /// Only students are placed in groups; members with other role types are still uploaded but
        /// belong to no generated group.
        /// </summary>
        private GroupDetailsCollection BuildFormAndYearGroupsFromCSV(ImportDetailsCollection importedMembers)
        {
            CurrentStatus = "Creating groups from the information in the CSV file.";
            CurrentStage = ImportStage.Groups;
            GroupDetailsCollection preparedGroupDetailsCollection = new GroupDetailsCollection();

            try
            {
                for (int counter = 0; counter < importedMembers.Count; counter++)
                {
                    // Null tells OnDoWork to skip the group upload for a cancelled run.
                    if (CancellationPending) return null;

                    DisplayPercentageComplete(importedMembers.Count, counter);

                    if (importedMembers[counter].RoleType == RoleTypeEnum.Student)
                    {
                        AddMemberToGroup(ref preparedGroupDetailsCollection, importedMembers[counter].RegGroup, importedMembers[counter].MISID, importedMembers[counter].RegGroup, "RegGrp");
                        AddMemberToGroup(ref preparedGroupDetailsCollection, importedMembers[counter].YearGroup, importedMembers[counter].MISID, importedMembers[counter].YearGroup, "YearGp");
                        // Every student also joins one shared group, which is stored under the ID
                        // "CSVall tiers" once the prefix rule below is applied.
                        AddMemberToGroup(ref preparedGroupDetailsCollection, "All Tiers", importedMembers[counter].MISID, "All Tiers", "Tier");
                    }

                }
            }
            catch (SoapException se)
            {
                ehObject.fHandleSoapException(se, "BuildFormAndYearGroupsFromCSV", false);
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "BuildFormAndYearGroupsFromCSV", false);
            }

            return preparedGroupDetailsCollection;

        }
        private void AddMemberToGroup(ref GroupDetailsCollection groupDetailsCollection, string groupMISID, string memberMISID, string groupDescription, string groupType)
        {
            try
            {
                // The group ID must start with a letter.
                groupMISID = "CSV" + groupMISID.ToLower();

                int groupIndex = groupDetailsCollection.IndexOf(groupMISID);
                if (groupIndex == -1)
                {
                    groupDetailsCollection.Add(new GroupDetails(groupDescription, groupMISID, groupType));
                    // The index is looked up again after adding, so the member is appended to the
                    // group just created.
                    groupIndex = groupDetailsCollection.IndexOf(groupMISID);
                }
                groupDetailsCollection[groupIndex].Members.Add(memberMISID);

            }
            catch (SoapException se)
            {
                ehObject.fHandleSoapException(se, "AddMemberToGroup", false);
            }
            catch (Exception ex)
            {
                ehObject.fHandleOtherException(ex, "AddMemberToGroup", false);
            }
        }
    }
}
