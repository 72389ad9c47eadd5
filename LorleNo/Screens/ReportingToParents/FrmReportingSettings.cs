/*
 * Edits the online reporting settings with a WinForms dialog. On load, the settings object is
 * fetched from the management web service and deserialized. Default read dates and the assessment
 * notification choice are filled in before the form's controls are bound to it. Most enabled
 * states come from Format handlers on one-way bindings. On Next, the dialog checks the user's role
 * and the required template texts and selections. It then turns the combo choice into notification
 * flags, copies the checked Symetro items into the settings and writes the serialized object back
 * through the same service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using Talvenia;
using Talvenia.Entities;
using Talvenia.General;
using Talvenia.Settings;
using MessageBox = Talvenia.General.MessageBox;

namespace LorleNo.Screens.ReportingToParents
{
    public partial class FrmReportingSettings : Form
    {
        private void cmdBack_Click(object sender, EventArgs e)
        {
            try
            {
                // The prompt appears whenever online reporting is enabled, whether or not anything
                // was edited. Answering No keeps the dialog open and leaves DialogResult
                // unchanged.
                if (settings.SchoolEnabledOLR && MessageBox.ShowYesNoAlertBox(this,
                        "Your changes have not been saved. Are you sure that you wish to close this screen?", false) ==
                    DialogResult.No)
                {
                    return;
                }

                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exError)
            {
                ehObject.fHandleOtherException(exError, "cmdBack_Click");
            }
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the two admin roles may save. Every other role gets a message and the
                // dialog stays open without writing anything.
                if (mUV.intUserRole != UserGroup.SchoolAdmin && mUV.intUserRole != UserGroup.MultiUserAdmin)
                {
                    MessageBox.ShowSimpleAlertBox(this,
                        "Unfortunately, you do not have permission to apply these changes. Please ask your School Administrator user to do this for you.");
                    return;
                }

                // && binds tighter than ||, so this reads (empty app text and app box enabled) or
                // (empty SMS text and SMS box enabled). A template is required only for a channel
                // whose text box is currently enabled.
                if (string.IsNullOrEmpty(settings.AchievementNotificationAppDefaultText) &&
                    achievementAppNotificationText.Enabled
                    || string.IsNullOrEmpty(settings.AchievementNotificationSMSDefaultText) &&
                    achievementSmsNotificationText.Enabled)
                {
                    MessageBox.ShowSimpleAlertBox(this,
                        "Please provide template text for the automated achievement notification messages.");
                    return;
                }

                if (string.IsNullOrEmpty(settings.BehaviourNotificationAppDefaultText) &&
                    behaviourAppNotificationText.Enabled
                    || string.IsNullOrEmpty(settings.BehaviourNotificationSMSDefaultText) &&
                    behaviourSmsNotificationText.Enabled)
                {
                    MessageBox.ShowSimpleAlertBox(this,
                        "Please provide template text for the automated behaviour notification messages.");
                    return;
                }

                if (string.IsNullOrEmpty(settings.AssessmentNotificationAppDefaultText) &&
                    assessmentAppNotificationText.Enabled
                    || string.IsNullOrEmpty(settings.AssessmentNotificationSMSDefaultText) &&
                    assessmentSmsNotificationText.Enabled)
                {
                    MessageBox.ShowSimpleAlertBox(this,
                        "Please provide template text for the automated assessment notification messages.");
                    return;
                }

                if (settings.SchoolEnabledOLR)
                {
                    // This runs before the selection checks below because they read the
                    // GradeChange and GradeEntered flags that it rewrites from the combo choice.
                    CalculateNotificationValues();
                }

                if (settings.SchoolEnabledOLR && settings.MarksheetAndResultsEnabled)
                {
                    // A marksheet must be checked if any assessment sharing or notification flag
                    // is on and marksheets update on import. The check is skipped when Symetro is
                    // unavailable, because the list is only filled when it is available.
                    if (settings.AssessmentMarksheetAndResultsParents ||
                        settings.AssessmentMarksheetAndResultsStudent ||
                        settings.AssessmentNotificationGradeChangeParents ||
                        settings.AssessmentNotificationGradeChangeStudent ||
                        settings.AssessmentNotificationGradeEnteredParents ||
                        settings.AssessmentNotificationGradeEnteredStudent)
                    {
                        if (settings.MarksheetAndResultsEnabled && settings.AssessmentUpdateMarksheetsOnImport &&
                            assessmentMarksheetsToReadFromSymetro.CheckedItems.Count == 0 && isSymetroAvailable)
                        {
                            MessageBox.ShowSimpleAlertBox(this,
                                "Please select at least one assessment marksheet.");
                            return;
                        }
                    }

                    // The behaviour and achievement type checks run only when assessment
                    // marksheets and results are shared with parents or students. Each is skipped
                    // when its "import all" option is set.
                    if (settings.AssessmentMarksheetAndResultsParents ||
                        settings.AssessmentMarksheetAndResultsStudent)
                    {
                        if (!settings.BehaviourImportAllTypes && behaviourTypes.CheckedItems.Count == 0 &&
                            isSymetroAvailable)
                        {
                            MessageBox.ShowSimpleAlertBox(this,
                                "Please select at least one behaviour type.");
                            return;
                        }
                    }

                    if (settings.AssessmentMarksheetAndResultsParents ||
                        settings.AssessmentMarksheetAndResultsStudent)
                    {
                        if (!settings.AchievementImportAllTypes && achievementTypes.CheckedItems.Count == 0 &&
                            isSymetroAvailable)
                        {
                            MessageBox.ShowSimpleAlertBox(this,
                                "Please select at least one achievement type.");
                            return;
                        }
                    }
                }

                if (settings.SchoolEnabledOLR)
                {
                    // Checked items replace the stored lists only when the lists were filled from
                    // Symetro. Otherwise the lists loaded with the settings are saved back
                    // unchanged. Cast throws if any item is not of the expected type.
                    if (settings.MarksheetAndResultsEnabled && isSymetroAvailable)
                    {
                        settings.SelectedMarksheetSummaries =
                            assessmentMarksheetsToReadFromSymetro.CheckedItems.Cast<MarksheetSummary>().ToList();
                        settings.BehaviourTypes =
                            behaviourTypes.CheckedItems.Cast<BehaviourType>().ToList();
                        settings.AchievementTypes =
                            achievementTypes.CheckedItems.Cast<AchievementType>().ToList();
                    }

                    // With no assessment sharing and no grade notifications for either audience,
                    // no marksheet selection is kept in the saved settings.
                    if (!settings.AssessmentMarksheetAndResultsParents &&
                        !settings.AssessmentMarksheetAndResultsStudent &&
                        !settings.AssessmentNotificationGradeChangeParents &&
                        !settings.AssessmentNotificationGradeChangeStudent &&
                        !settings.AssessmentNotificationGradeEnteredParents &&
                        !settings.AssessmentNotificationGradeEnteredStudent)
                    {
                        settings.SelectedMarksheetSummaries.Clear();
                    }

                    // When all achievement types are imported, an empty type list is stored next
                    // to the flag instead of the checked items. The behaviour list below is
                    // handled the same way.
                    if (settings.AchievementImportAllTypes)
                    {
                        settings.AchievementTypes.Clear();
                    }

                    if (settings.BehaviourImportAllTypes)
                    {
                        settings.BehaviourTypes.Clear();
                    }

                    // The whole settings object is serialized and sent in one call. A
                    // SoapException from the service is routed to the SOAP handler below, and the
                    // dialog then stays open.
                    mUV.wsSCMManagement.WriteReportingSettings(
                        mUV.Credential.ToObjectArray(),
                        mUV.SCSerialization.Serialize(settings));

                    MessageBox.ShowSimpleAlertBox(this,
                        "Your settings have been updated. Please run the import to ensure that your Online Reporting data is up to date.");
                }

                // The dialog also reaches OK when online reporting is disabled, having written
                // nothing and shown no confirmation.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (SoapException sexp)
            {
                ehObject.fHandleSoapException(sexp, "cmdNext_Click");
            }
            catch (Exception exError)
            {
                ehObject.fHandleOtherException(exError, "cmdNext_Click");
            }
        }

        private void CalculateNotificationValues()
        {
            // Maps the "when" combo to four flags: index 0 sets both grade-change and
            // grade-entered, 1 sets only entered, and 2 sets only change. Any other index,
            // including -1 for no selection, clears all four. Each pair is also gated by its
            // audience's master flag. For example, index 2 with parents on and students off gives
            // GradeChangeParents true and the other three false.
            var notificationSelectedIndex = this.assessmentNotificationWhen.SelectedIndex;

            settings.AssessmentNotificationGradeChangeParents =
                (notificationSelectedIndex == 0 || notificationSelectedIndex == 2) &&
                settings.AssessmentNotificationsParents;
            settings.AssessmentNotificationGradeEnteredParents =
                (notificationSelectedIndex == 0 || notificationSelectedIndex == 1) &&
                settings.AssessmentNotificationsParents;

            settings.AssessmentNotificationGradeChangeStudent =
                (notificationSelectedIndex == 0 || notificationSelectedIndex == 2) &&
                settings.AssessmentNotificationsStudent;
            settings.AssessmentNotificationGradeEnteredStudent =
                (notificationSelectedIndex == 0 || notificationSelectedIndex == 1) &&
                settings.AssessmentNotificationsStudent;
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            mUV.fShowHelp();
        }

        private void frmReportingSettings_Load(object sender, EventArgs e)
        {
            // The RTF text is loaded from resources before the try block, so a failure there is
            // not handled by the error handlers below.
            SetReportsInformationText();

            mUV.fShowStatusMessage(
                "Talvenia is gathering your Online Reporting settings. This may take a few minutes.", this);

            try
            {
                SetupExplanatoryText();

                SetNotificationTypeOptions();

                // LoadSettings returns false only after closing the form on a failed Symetro
                // login. The combo index and bindings are then skipped.
                if (LoadSettings())
                {
                    SetupAssessmentNotificationValues();

                    AddDataBindings();
                }
            }
            catch (SoapException sexp)
            {
                // MethodBase.GetCurrentMethod().Name passes this handler's name to the error
                // handler, as the literal names do in the click handlers.
                ehObject.fHandleSoapException(sexp, MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception exError)
            {
                ehObject.fHandleOtherException(exError, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void SetReportsInformationText()
        {
            // The RTF is read from the form's own resource file under the key
            // "reportsInformation.Rtf", then assigned to the rich text box.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmReportingSettings));
            this.reportsInformation.Rtf = resources.GetString("reportsInformation.Rtf");
        }

        private bool LoadSettings()
        {
            // The service returns serialized data, which is deserialized and cast to
            // ReportingToParents. The cast throws if the result is another type.
            settings =
                (Talvenia.Settings.ReportingToParents)
                mUV.SCSerialization.Deserialize(
                    mUV.wsSCMManagement.GetReportingSettings(mUV.Credential.ToObjectArray()));

            // Bare "\n" separators are turned into Environment.NewLine so a multi-line text box
            // shows the description's line breaks.
            this.settings.SchoolDetailsDescription = this.settings.SchoolDetailsDescription?.Replace("\n", Environment.NewLine);

            if (settings == null)
            {
                Talvenia.General.ErrorHandling.fWriteErrorLog("LoadSettings - OLR settings is null");
            }

            // When a debug path is configured, the loaded settings are also dumped as a one-row
            // CSV file for inspection.
            if (!string.IsNullOrEmpty(mUV.DebugPath))
            {
                new List<Talvenia.Settings.ReportingToParents>() { settings }.ToCsv().ToFile(System.IO.Path.Combine(mUV.DebugPath, "olr_settings.csv"));
            }

            // The Symetro login is attempted only when online reporting is enabled. On failure the
            // cursor is reset and the form closes before any binding is set up.
            if (settings.SchoolEnabledOLR && !LoginToSymetro())
            {
                Cursor.Current = Cursors.Default;
                Close();
                return false;
            }

            // Missing read-since dates are filled before the binding source gets the object, so
            // the bound controls show the filled dates.
            SetBehaviourDateRange();
            SetAchievementDateRange();

            // Every binding created later uses this source, so the source must be set before
            // AddDataBindings runs.
            reportingToParentsBindingSource.DataSource = settings;

            ToggleTabEnabledState(settings.SchoolEnabledOLR, settings.MarksheetAndResultsEnabled);

            if (settings.SchoolEnabledOLR)
            {
                mUV.fShowStatusMessage(
                    "Talvenia is gathering your Online Reporting settings. This may take a few minutes.",
                    this);
                // Marksheets and behaviour and achievement types are fetched only when marksheets
                // and results are enabled and Symetro is available. Each call gets the saved
                // selection list.
                if (settings.MarksheetAndResultsEnabled && isSymetroAvailable)
                {
                    GetMarksheets(settings.SelectedMarksheetSummaries);
                    GetBehaviourTypes(settings.BehaviourTypes);
                    GetAchievementTypes(settings.AchievementTypes);
                }

                mUV.fHideStatusMessage();
            }

            // With an "import all" flag set, every entry in the matching type list is selected
            // after it is filled.
            if (settings.BehaviourImportAllTypes)
            {
                SelectAllBehaviourTypes();
            }

            if (settings.AchievementImportAllTypes)
            {
                SelectAllAchievementTypes();
            }

            // The reports tab is removed from the tab control entirely instead of being disabled,
            // so it cannot be reached for this school.
            if (!settings.ShowReportsTab)
            {
                this.tabControl1.TabPages.Remove(this.reportsPage);
            }

            return true;
        }

        private void SetNotificationTypeOptions()
        {
            // Ids 1 to 3 are the values stored in NotificationsTextMessageSendRouteID through the
            // SelectedValue binding added in AddDataBindings. The app and SMS text boxes derive
            // their enabled state from the same id.
            comboBox1.DataSource = new List<TextRouteOption>
            {
                new TextRouteOption { Id = 1, Description = "SMS" },
                new TextRouteOption { Id = 2, Description = "App" },
                new TextRouteOption { Id = 3, Description = "App or SMS" },
            };
        }

        private void SetBehaviourDateRange()
        {
            // Only an unset date (DateTime.MinValue) is filled. A null academic year start falls
            // back to today, so a null start gives today and a real start gives that start.
            if (settings.BehaviourEarliestDateToRead == DateTime.MinValue &&
                settings.CurrentAcademicYearStartDate.GetValueOrDefault(DateTime.Today) > DateTime.MinValue)
            {
                settings.BehaviourEarliestDateToRead =
                    this.settings.CurrentAcademicYearStartDate.GetValueOrDefault(DateTime.Today);
            }
            else if (settings.BehaviourEarliestDateToRead == DateTime.MinValue &&
                     settings.CurrentAcademicYearStartDate == DateTime.MinValue)
            {
                settings.BehaviourEarliestDateToRead = DateTime.Today;
            }
        }

        private void SetAchievementDateRange()
        {
            // Same rule as the behaviour date: an unset date takes the academic year start, or
            // today when the start is null or MinValue.
            if (settings.AchievementEarliestDateToRead == DateTime.MinValue &&
                settings.CurrentAcademicYearStartDate.GetValueOrDefault(DateTime.Today) > DateTime.MinValue)
            {
                settings.AchievementEarliestDateToRead =
                    settings.CurrentAcademicYearStartDate.GetValueOrDefault(DateTime.Today);
            }
            else if (settings.AchievementEarliestDateToRead == DateTime.MinValue &&
                     settings.CurrentAcademicYearStartDate == DateTime.MinValue)
            {
                settings.AchievementEarliestDateToRead = DateTime.Today;
            }
        }

        private void AddDataBindings()
        {
            // This is the only two-way binding here apart from the grade notification check boxes.
            // Changing the combo writes the route id into the settings at once, so bindings on
            // that id are reformatted.
            comboBox1.DataBindings.Add(new Binding(
                "SelectedValue",
                reportingToParentsBindingSource,
                "NotificationsTextMessageSendRouteID",
                true,
                DataSourceUpdateMode.OnPropertyChanged));

            ConfigureAssessmentControlEnablednessBindings();

            ConfigureBehaviourControlEnablednessBindings();

            ConfigureNotificationTextControlEnablednessBindings();

            ConfigureAchievementControlEnablednessBindings();

            ConfigureSchoolDetailsControlEnablednessBindings();

            // The relationships option is usable only while basic student details are shared with
            // parents. With DataSourceUpdateMode.Never the control's state never writes back.
            studentDetailsRelationshipsParents.DataBindings.Add(new Binding(
                "Enabled",
                reportingToParentsBindingSource,
                "StudentDetailsBasicParents",
                true,
                DataSourceUpdateMode.Never));

            // SchoolEnabledOLR is bound to the toggle's Text. The IsOLREnabled Format handler
            // supplies the text shown.
            var olrBinding = new Binding("Text", reportingToParentsBindingSource, "SchoolEnabledOLR", true,
                DataSourceUpdateMode.Never);

            olrBinding.Format += IsOLREnabled;

            ToggleOnlineReporting.DataBindings.Add(olrBinding);
        }

        private void ConfigureSchoolDetailsControlEnablednessBindings()
        {
            // The bound property only triggers formatting. IsSchoolDetailsEnabled supplies the
            // bool actually used for Enabled.
            var binding = new Binding(
                "Enabled",
                reportingToParentsBindingSource,
                "SchoolDetailsWebsiteURL",
                true,
                DataSourceUpdateMode.Never);

            binding.Format += this.IsSchoolDetailsEnabled;

            schoolDetailsWebsiteURL.DataBindings.Add(binding);

            binding = new Binding(
                "Enabled",
                reportingToParentsBindingSource,
                "SchoolDetailsDescription",
                true,
                DataSourceUpdateMode.Never);

            binding.Format += this.IsSchoolDetailsEnabled;

            schoolDetailsDescription.DataBindings.Add(binding);
        }

        private void ConfigureAchievementControlEnablednessBindings()
        {
            // The two radio buttons are set once from the flag and are not bound. Whatever keeps
            // the flag in step with them is outside these bindings.
            achievementImportAllAchievements.Checked = settings.AchievementImportAllTypes;
            achievementImportSelectedAchievementTypes.Checked = !settings.AchievementImportAllTypes;

            // The picker's allowed range follows the academic year start and end dates held in the
            // settings.
            achievementReadSince.DataBindings.Add(new Binding(
                "MinDate",
                reportingToParentsBindingSource,
                "CurrentAcademicYearStartDate",
                true,
                DataSourceUpdateMode.OnPropertyChanged));

            achievementReadSince.DataBindings.Add(new Binding(
                "MaxDate",
                reportingToParentsBindingSource,
                "CurrentAcademicYearEndDate",
                true,
                DataSourceUpdateMode.OnPropertyChanged));

            // Comments and notifications for each audience are enabled only while achievement
            // entries and points are shared with that audience.
            achievementCommentsStudents.DataBindings.Add(new Binding(
                "Enabled",
                reportingToParentsBindingSource,
                "AchievementEntriesAndPointsStudents",
                true,
                DataSourceUpdateMode.Never));

            achievementNotificationsStudents.DataBindings.Add(new Binding(
                "Enabled",
                reportingToParentsBindingSource,
                "AchievementEntriesAndPointsStudents",
                true,
                DataSourceUpdateMode.Never));

            achievementCommentsParents.DataBindings.Add(new Binding(
                "Enabled",
                reportingToParentsBindingSource,
                "AchievementEntriesAndPointsParents",
                true,
                DataSourceUpdateMode.Never));

            achievementNotificationsParents.DataBindings.Add(new Binding(
                "Enabled",
                reportingToParentsBindingSource,
                "AchievementEntriesAndPointsParents",
                true,
                DataSourceUpdateMode.Never));

            // Each control gets a new Binding object because a Binding can be attached to only one
            // control. That is why the same settings are built repeatedly here.
            var achievementCommentsStudentsBinding = new Binding("Enabled", reportingToParentsBindingSource,
                "AchievementEntriesAndPointsStudents", true, DataSourceUpdateMode.Never);

            achievementCommentsStudentsBinding.Format += this.IsAchievementCommentNotificionsStudentsEnabled;

            achievementRecordedByStudents.DataBindings.Add(achievementCommentsStudentsBinding);

            achievementCommentsStudentsBinding = new Binding("Enabled", reportingToParentsBindingSource,
                "AchievementEntriesAndPointsStudents", true, DataSourceUpdateMode.Never);

            achievementCommentsStudentsBinding.Format += this.IsAchievementCommentNotificionsStudentsEnabled;

            achievementLocationStudents.DataBindings.Add(achievementCommentsStudentsBinding);

            achievementCommentsStudentsBinding = new Binding("Enabled", reportingToParentsBindingSource,
                "AchievementEntriesAndPointsParents", true, DataSourceUpdateMode.Never);

            achievementCommentsStudentsBinding.Format += this.IsAchievementCommentNotificionsParentsEnabled;

            achievementRecordedByParents.DataBindings.Add(achievementCommentsStudentsBinding);

            achievementCommentsStudentsBinding = new Binding("Enabled", reportingToParentsBindingSource,
                "AchievementEntriesAndPointsParents", true, DataSourceUpdateMode.Never);

            achievementCommentsStudentsBinding.Format += this.IsAchievementCommentNotificionsParentsEnabled;

            achievementLocationParents.DataBindings.Add(achievementCommentsStudentsBinding);

            var achievementReadSinceBinding = new Binding("Enabled", reportingToParentsBindingSource,
                "AchievementEarliestDateToRead", true, DataSourceUpdateMode.Never);

            achievementReadSinceBinding.Format += this.IsAchievementEnabled;

            achievementReadSince.DataBindings.Add(achievementReadSinceBinding);

            // Both import-scope radio buttons depend on the students' entries and points flag,
            // with their own Format handlers deciding the result.
            var achievementImportAllAchievementsBinding = new Binding("Enabled",
                this.reportingToParentsBindingSource, "AchievementEntriesAndPointsStudents", true,
                DataSourceUpdateMode.Never);

            achievementImportAllAchievementsBinding.Format += this.IsAchievementImportAllAchievementsEnabled;

            achievementImportAllAchievements.DataBindings.Add(achievementImportAllAchievementsBinding);

            var achievementImportSelectedAchievementTypesBinding = new Binding("Enabled", this.reportingToParentsBindingSource,
                "AchievementEntriesAndPointsStudents", true, DataSourceUpdateMode.Never);

            achievementImportSelectedAchievementTypesBinding.Format += this.IsAchievementImportSelectedAchievementsEnabled;

            achievementImportSelectedAchievementTypes.DataBindings.Add(achievementImportSelectedAchievementTypesBinding);

            // This binding sets the enabled state of the achievement type list, not a behaviour
            // control.
            var behaviourGridBinding = new Binding("Enabled", this.reportingToParentsBindingSource,
                "AchievementEntriesAndPointsStudents", true, DataSourceUpdateMode.Never);

            behaviourGridBinding.Format += this.IsAchievementTypesEnabled;

            achievementTypes.DataBindings.Add(behaviourGridBinding);
        }

        private void ConfigureAssessmentControlEnablednessBindings()
        {
            // As with achievements, the update and don't-update radio buttons are set once from
            // the flag and are not bound.
            assessmentUpdateMarksheetsOnImport.Checked = settings.AssessmentUpdateMarksheetsOnImport;
            assessmentDontUpdateMarksheets.Checked = !settings.AssessmentUpdateMarksheetsOnImport;

            var notifyWhenBinding = new Binding("Enabled", reportingToParentsBindingSource,
                "AssessmentNotificationsParents", true, DataSourceUpdateMode.Never);

            notifyWhenBinding.Format += this.IsAssessmentNotificationWhenEnabled;

            assessmentNotificationWhen.DataBindings.Add(notifyWhenBinding);

            // An empty data member binds to the current settings object itself. The Format handler
            // therefore receives the whole object and can combine several properties.
            var marksheetParentsBinding = new Binding("Enabled", reportingToParentsBindingSource, "", true,
                DataSourceUpdateMode.Never);

            marksheetParentsBinding.Format += this.IsAssessmentMarksheetEnabled;

            assessmentMarksheetParents.DataBindings.Add(marksheetParentsBinding);

            // This is a two-way Checked binding with a Format handler: the handler adjusts the
            // displayed value, and user changes write back immediately.
            var notificationParentsBinding = new Binding("Checked", reportingToParentsBindingSource,
                "AssessmentNotificationsParents", true, DataSourceUpdateMode.OnPropertyChanged);

            notificationParentsBinding.Format += this.IsAssessmentNotificationParentsChecked;

            assessmentNotificationsGradeParents.DataBindings.Add(notificationParentsBinding);

            var checkedBinding = new Binding(
                "Checked",
                reportingToParentsBindingSource,
                "AssessmentNotificationsStudent",
                true,
                DataSourceUpdateMode.OnPropertyChanged);

            checkedBinding.Format += this.IsAssessmentNotificationStudentChecked;

            assessmentNotificationsGradeStudents.DataBindings.Add(checkedBinding);

            var assessmentMarksheetStudentsBinding = new Binding(
                "Enabled",
                this.reportingToParentsBindingSource,
                "",
                true,
                DataSourceUpdateMode.Never);

            assessmentMarksheetStudentsBinding.Format += this.IsAssessmentMarksheetEnabled;

            assessmentMarksheetStudents.DataBindings.Add(assessmentMarksheetStudentsBinding);

            // The app and SMS template boxes are enabled from the chosen send route id, each by
            // its own handler. cmdNext_Click relies on these enabled states when deciding which
            // templates are required.
            var panassessmentAppNotificationBinding = new Binding("Enabled", this.reportingToParentsBindingSource,
                "NotificationsTextMessageSendRouteID", true, DataSourceUpdateMode.Never);

            panassessmentAppNotificationBinding.Format += this.IsAssessmentAppNotificationEnabled;

            assessmentAppNotificationText.DataBindings.Add(panassessmentAppNotificationBinding);

            var assessmentSmsNotificationTextBinding = new Binding("Enabled", this.reportingToParentsBindingSource,
                "NotificationsTextMessageSendRouteID", true, DataSourceUpdateMode.Never);

            assessmentSmsNotificationTextBinding.Format += this.IsAssessmentSmsNotificationEnabled;

            assessmentSmsNotificationText.DataBindings.Add(assessmentSmsNotificationTextBinding);

            // The marksheet list, read-since date and update radio buttons all follow the
            // students' marksheet and results flag through their Format handlers.
            var assessmentMarksheetsToReadFromSymetroBinding = new Binding("Enabled", this.reportingToParentsBindingSource,
                "AssessmentMarksheetAndResultsStudent", true, DataSourceUpdateMode.Never);

            assessmentMarksheetsToReadFromSymetroBinding.Format += this.IsAssessmentMarksheetsReadFromSymetroEnabled;

            assessmentMarksheetsToReadFromSymetro.DataBindings.Add(assessmentMarksheetsToReadFromSymetroBinding);

            var assessmentReadSinceBinding = new Binding("Enabled", this.reportingToParentsBindingSource,
                "AssessmentMarksheetAndResultsStudent", true, DataSourceUpdateMode.Never);

            assessmentReadSinceBinding.Format += this.IsAssessmentMarksheetsReadFromSymetroEnabled;

            this.assessmentReadSince.DataBindings.Add(assessmentReadSinceBinding);

            var assessmentUpdateMarksheetsOnImportBinding = new Binding("Enabled", this.reportingToParentsBindingSource,
                "AssessmentMarksheetAndResultsStudent", true, DataSourceUpdateMode.Never);

            assessmentUpdateMarksheetsOnImportBinding.Format += this.IsAssessmentUpdateOnImportEnabled;

            this.assessmentUpdateMarksheetsOnImport.DataBindings.Add(assessmentUpdateMarksheetsOnImportBinding);

            var assessmentDontUpdateMarksheetsBinding = new Binding("Enabled", this.reportingToParentsBindingSource,
                "AssessmentMarksheetAndResultsStudent", true, DataSourceUpdateMode.Never);

            assessmentDontUpdateMarksheetsBinding.Format += this.IsAssessmentUpdateOnImportEnabled;

            this.assessmentDontUpdateMarksheets.DataBindings.Add(assessmentDontUpdateMarksheetsBinding);
        }

        private void SetupAssessmentNotificationValues()
        {
            // Reverses CalculateNotificationValues across both audiences together. Entered and
            // change flags give index 0, entered only gives 1, change only gives 2, and none
            // leaves the default 0. For example, parents with only entered and students with only
            // change give index 0. Saving then sets both flags for both audiences.
            int selectedIndex = 0;

            if ((settings.AssessmentNotificationGradeEnteredParents ||
                 settings.AssessmentNotificationGradeEnteredStudent)
                && (settings.AssessmentNotificationGradeChangeStudent ||
                    settings.AssessmentNotificationGradeChangeParents))
            {
                selectedIndex = 0;
            }
            else if ((settings.AssessmentNotificationGradeEnteredParents ||
                      settings.AssessmentNotificationGradeEnteredStudent)
                     && (!settings.AssessmentNotificationGradeChangeStudent && !settings
                         .AssessmentNotificationGradeChangeParents))
            {
                selectedIndex = 1;
            }
            else if (!settings.AssessmentNotificationGradeEnteredParents &&
                     !settings.AssessmentNotificationGradeEnteredStudent
                     && (settings.AssessmentNotificationGradeChangeStudent ||
                         settings.AssessmentNotificationGradeChangeParents))
            {
                selectedIndex = 2;
            }

            // An audience's master flag is set if either of its grade flags is set. These master
            // flags are what CalculateNotificationValues later gates on.
            settings.AssessmentNotificationsParents = settings.AssessmentNotificationGradeChangeParents ||
                                                      settings.AssessmentNotificationGradeEnteredParents;
            settings.AssessmentNotificationsStudent = settings.AssessmentNotificationGradeChangeStudent ||
                                                      this.settings.AssessmentNotificationGradeEnteredStudent;
            assessmentNotificationWhen.SelectedIndex = selectedIndex;
        }
    }
}
