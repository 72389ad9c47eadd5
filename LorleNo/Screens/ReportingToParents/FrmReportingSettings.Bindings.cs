/*
 * Controls which parts of the reporting-settings screen are enabled, based on the current
 * settings, and runs the button that turns Online Reporting on or off. The Configure methods
 * attach one-way bindings to reportingToParentsBindingSource. Their Format handlers ignore the
 * bound value and work out Enabled from the settings object's flags, so one rule, such as "entries
 * and points on and marksheets on", governs several controls. The CheckedChanged handlers clear a
 * group's dependent flags when its basic box is unticked, but only once bindingComplete is set,
 * which the first Activated event does. Turning reporting on logs into SYMETRO. It then fills the
 * marksheet, behaviour and achievement lists when marksheets are enabled and SYMETRO is available,
 * ticks the saved or all entries, and enables the tabs through ToggleTabEnabledState.
 */
using Talvenia;
using Talvenia.DesktopSecurity;
using Talvenia.Entities;
using Talvenia.General;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web.Services;
using System.Windows.Forms;

namespace LorleNo.Screens.ReportingToParents
{
    public partial class FrmReportingSettings : Form
    {


        /// <summary>
        /// Builds the Enabled bindings for the behaviour tab. Each binding uses
        /// DataSourceUpdateMode.Never, so a change to a control's Enabled state never writes back
        /// to the source. Each handler sets e.Value from settings instead of converting the bound
        /// member, which only serves as the binding's source. A control can hold one binding per
        /// property, and adding a second binding for the same property throws. behaviourReadSince
        /// carries three bindings, on MinDate, MaxDate and Enabled.
        /// </summary>
        private void ConfigureBehaviourControlEnablednessBindings()
        {
            // The all/selected import options are set once, to opposite values, from
            // BehaviourImportAllTypes. They are not bound, so a later change to that flag does not
            // move them here.
            behaviourImportAllBehaviours.Checked = settings.BehaviourImportAllTypes;
            behaviourImportSelectedBehaviours.Checked = !settings.BehaviourImportAllTypes;

            // Limits the read-since date picker to the current academic year, using two bindings
            // on the same source item.
            behaviourReadSince.DataBindings.Add(new Binding("MinDate", reportingToParentsBindingSource, "CurrentAcademicYearStartDate", true, DataSourceUpdateMode.OnPropertyChanged));
            behaviourReadSince.DataBindings.Add(new Binding("MaxDate", reportingToParentsBindingSource, "CurrentAcademicYearEndDate", true, DataSourceUpdateMode.OnPropertyChanged));

            // Recorded-by and location need both student entries-and-points and marksheets, while
            // comments and notifications below need only entries-and-points. Example: students on
            // and marksheets off leaves comments and notifications enabled, while recorded-by and
            // location stay disabled.
            Binding rbStudent = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsStudents",
                true, DataSourceUpdateMode.Never);
            rbStudent.Format += IsBehaviourRecordedByAndLocationStudentsEnabled;
            behaviourRecordedByStudents.DataBindings.Add(rbStudent);

            Binding lbStudent = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsStudents",
                true, DataSourceUpdateMode.Never);
            lbStudent.Format += IsBehaviourRecordedByAndLocationStudentsEnabled;
            behaviourLocationStudents.DataBindings.Add(lbStudent);

            Binding cbStudent = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsStudents",
                true, DataSourceUpdateMode.Never);
            cbStudent.Format += IsBehaviourCommentNotificionsStudentsEnabled;
            behaviourCommentsStudents.DataBindings.Add(cbStudent);

            Binding nbStudent = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsStudents",
                true, DataSourceUpdateMode.Never);
            nbStudent.Format += IsBehaviourCommentNotificionsStudentsEnabled;
            behaviourNotificationsStudents.DataBindings.Add(nbStudent);

            // The parent controls mirror the student block, using the parent flags and the parent
            // handlers.
            Binding rbParent = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsParents",
                true, DataSourceUpdateMode.Never);
            rbParent.Format += IsBehaviourRecordedByAndLocationParentsEnabled;
            behaviourRecordedByParents.DataBindings.Add(rbParent);

            Binding lbParent = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsParents",
                true, DataSourceUpdateMode.Never);
            lbParent.Format += IsBehaviourRecordedByAndLocationParentsEnabled;
            behaviourLocationParents.DataBindings.Add(lbParent);

            Binding cbParent = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsParents",
                true, DataSourceUpdateMode.Never);
            cbParent.Format += IsBehaviourCommentNotificionsParentsEnabled;
            behaviourCommentsParents.DataBindings.Add(cbParent);

            Binding nbParent = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsParents",
                true, DataSourceUpdateMode.Never);
            nbParent.Format += IsBehaviourCommentNotificionsParentsEnabled;
            behaviourNotificationsParents.DataBindings.Add(nbParent);

            // The read-since picker and the zero-point option are enabled whenever behaviour is on
            // for parents or for students.
            Binding dtpBp = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEarliestDateToRead",
                true, DataSourceUpdateMode.Never);
            dtpBp.Format += IsBehaviourEnabled;
            behaviourReadSince.DataBindings.Add(dtpBp);

            Binding ignoreAchievements = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesIgnoreZeroBP",
                true, DataSourceUpdateMode.Never);
            ignoreAchievements.Format += IsBehaviourEnabled;
            behaviourZeroPointIgnore.DataBindings.Add(ignoreAchievements);
            // Filter types
            Binding allBehavioursEnabled = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsStudents",
                true, DataSourceUpdateMode.Never);
            // These three bindings take the student member as their source, but their handlers
            // also read the parent flags. So parents on with students off still enables the import
            // options.
            allBehavioursEnabled.Format += IsBehaviourImportAllBehavioursEnabled;
            behaviourImportAllBehaviours.DataBindings.Add(allBehavioursEnabled);
            Binding selectedBehavioursEnabled = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsStudents",
                true, DataSourceUpdateMode.Never);
            selectedBehavioursEnabled.Format += IsBehaviourImportSelectedBehavioursEnabled;
            behaviourImportSelectedBehaviours.DataBindings.Add(selectedBehavioursEnabled);
            // The type list is enabled only while some audience is on and "import all" is off.
            // With all types imported there is nothing to pick.
            Binding behaviourTypesEnabled = new Binding("Enabled", reportingToParentsBindingSource, "BehaviourEntriesAndPointsStudents",
                true, DataSourceUpdateMode.Never);
            behaviourTypesEnabled.Format += IsBehaviourTypesEnabled;
            behaviourTypes.DataBindings.Add(behaviourTypesEnabled);
        }

        /// <summary>
        /// Student comments and notifications depend on student entries-and-points alone, not on
        /// marksheets.
        /// </summary>
        private void IsBehaviourCommentNotificionsStudentsEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.BehaviourEntriesAndPointsStudents;
        }

        /// <summary>
        /// Both student entries-and-points and MarksheetAndResultsEnabled must be true. If either
        /// is false, recorded-by and location are disabled.
        /// </summary>
        private void IsBehaviourRecordedByAndLocationStudentsEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.BehaviourEntriesAndPointsStudents && settings.MarksheetAndResultsEnabled;
        }

        /// <summary>
        /// Parent counterpart of the student comment/notification rule, reading only the parent
        /// entries-and-points flag.
        /// </summary>
        private void IsBehaviourCommentNotificionsParentsEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.BehaviourEntriesAndPointsParents;
        }

        /// <summary>
        /// Parent counterpart of the recorded-by/location rule, which also requires
        /// MarksheetAndResultsEnabled.
        /// </summary>
        private void IsBehaviourRecordedByAndLocationParentsEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.BehaviourEntriesAndPointsParents && settings.MarksheetAndResultsEnabled;
        }

        /// <summary>
        /// Builds the Enabled bindings for the four notification text boxes, all sourced from
        /// NotificationsTextMessageSendRouteID and never written back. Each handler combines the
        /// route ID with its own group's notification flags, so the app and SMS boxes for behaviour
        /// and for achievement are governed separately.
        /// </summary>
        private void ConfigureNotificationTextControlEnablednessBindings()
        {
            Binding behaviourAppTextEnabled = new Binding("Enabled", reportingToParentsBindingSource, "NotificationsTextMessageSendRouteID",
                true, DataSourceUpdateMode.Never);
            behaviourAppTextEnabled.Format += AreAppNotificationsEnabledForBehaviour;
            behaviourAppNotificationText.DataBindings.Add(behaviourAppTextEnabled);

            Binding achievementAppTextEnabled = new Binding("Enabled", reportingToParentsBindingSource, "NotificationsTextMessageSendRouteID",
                true, DataSourceUpdateMode.Never);
            achievementAppTextEnabled.Format += AreAppNotificationsEnabledForAchievement;
            achievementAppNotificationText.DataBindings.Add(achievementAppTextEnabled);

            Binding behaviourSmsTextEnabled = new Binding("Enabled", reportingToParentsBindingSource, "NotificationsTextMessageSendRouteID",
                true, DataSourceUpdateMode.Never);
            behaviourSmsTextEnabled.Format += AreSmsNotificationsEnabledForBehaviour;
            behaviourSmsNotificationText.DataBindings.Add(behaviourSmsTextEnabled);

            Binding achievementSmsTextEnabled = new Binding("Enabled", reportingToParentsBindingSource, "NotificationsTextMessageSendRouteID",
                true, DataSourceUpdateMode.Never);
            achievementSmsTextEnabled.Format += AreSmsNotificationsEnabledForAchievement;
            achievementSmsNotificationText.DataBindings.Add(achievementSmsTextEnabled);
        }

        /// <summary>
        /// Example: parents on, students off and BehaviourImportAllTypes false gives true. Turning
        /// import-all on gives false whatever the audience flags hold.
        /// </summary>
        private void IsBehaviourTypesEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = (settings.BehaviourEntriesAndPointsParents || settings.BehaviourEntriesAndPointsStudents) && !settings.BehaviourImportAllTypes;
        }

        private void IsBehaviourImportAllBehavioursEnabled(object sender, ConvertEventArgs e)
        {
            // Choosing "all behaviours" does not need SYMETRO, but choosing "selected behaviours"
            // below also needs isSymetroAvailable. Without SYMETRO there is no list to pick from.
            e.Value = (settings.BehaviourEntriesAndPointsParents || settings.BehaviourEntriesAndPointsStudents) && settings.MarksheetAndResultsEnabled;
        }

        private void IsBehaviourImportSelectedBehavioursEnabled(object sender, ConvertEventArgs e)
        {
            // Example: parents on, marksheets on, SYMETRO unavailable. The result is false, while the
            // "all" option stays enabled.
            e.Value = isSymetroAvailable && (settings.BehaviourEntriesAndPointsParents || settings.BehaviourEntriesAndPointsStudents) && settings.MarksheetAndResultsEnabled;
        }

        private void IsAssessmentNotificationParentsChecked(object sender, ConvertEventArgs e)
        {

        }

        private void IsAssessmentNotificationStudentChecked(object sender, ConvertEventArgs e)
        {

        }

        /// <summary>
        /// Enabled when assessment notifications go to parents, to students, or to both.
        /// </summary>
        private void IsAssessmentNotificationWhenEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.AssessmentNotificationsParents || settings.AssessmentNotificationsStudent;
        }

        private void IsAssessmentMarksheetEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.MarksheetAndResultsEnabled;
        }

        /// <summary>
        /// Unlike the behaviour comment rule, achievement comments and notifications also require
        /// MarksheetAndResultsEnabled. Example: students on and marksheets off gives false.
        /// </summary>
        private void IsAchievementCommentNotificionsStudentsEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.AchievementEntriesAndPointsStudents && settings.MarksheetAndResultsEnabled;
        }

        /// <summary>
        /// Parent version of the achievement comment rule, again requiring marksheets as well as
        /// parent entries-and-points.
        /// </summary>
        private void IsAchievementCommentNotificionsParentsEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.AchievementEntriesAndPointsParents && settings.MarksheetAndResultsEnabled;
        }

        /// <summary>
        /// Achievement counterpart of the behaviour type-list rule: some audience on and
        /// AchievementImportAllTypes off.
        /// </summary>
        private void IsAchievementTypesEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = (settings.AchievementEntriesAndPointsParents || settings.AchievementEntriesAndPointsStudents) && !settings.AchievementImportAllTypes;
        }

        /// <summary>
        /// The "all achievements" option needs an audience and marksheets but not SYMETRO, matching
        /// the behaviour version.
        /// </summary>
        private void IsAchievementImportAllAchievementsEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = (settings.AchievementEntriesAndPointsParents || settings.AchievementEntriesAndPointsStudents) && settings.MarksheetAndResultsEnabled;
        }

        private void IsAchievementImportSelectedAchievementsEnabled(object sender, ConvertEventArgs e)
        {
            // Same rule as the behaviour version. The "selected" option also needs
            // isSymetroAvailable.
            e.Value = isSymetroAvailable && (settings.AchievementEntriesAndPointsParents || settings.AchievementEntriesAndPointsStudents) && settings.MarksheetAndResultsEnabled;
        }

        /// <summary>
        /// Enabled when any one of the four assessment marksheet or notification flags is on. All
        /// four off disables it.
        /// </summary>
        private void IsAssessmentUpdateOnImportEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.AssessmentMarksheetAndResultsStudent || 
                settings.AssessmentMarksheetAndResultsParents || 
                settings.AssessmentNotificationsParents ||
                settings.AssessmentNotificationsStudent;
        }

        /// <summary>
        /// Adds the update-on-import flag to the previous rule. Example: parent marksheets on but
        /// AssessmentUpdateMarksheetsOnImport off gives false, so the list stays disabled until
        /// updating on import is chosen.
        /// </summary>
        private void IsAssessmentMarksheetsReadFromSymetroEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = (settings.AssessmentMarksheetAndResultsStudent ||
                settings.AssessmentMarksheetAndResultsParents ||
                settings.AssessmentNotificationsParents ||
                settings.AssessmentNotificationsStudent) &&
                settings.AssessmentUpdateMarksheetsOnImport;
        }

        /// <summary>
        /// The app option is disabled when the route ID is 1, and the SMS option below when it is
        /// 2. Any other value leaves both to the notification flags. Example: route 2 with parent
        /// notifications on enables app and disables SMS.
        /// </summary>
        private void IsAssessmentAppNotificationEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = (settings.AssessmentNotificationsParents || settings.AssessmentNotificationsStudent)
                && !(settings.NotificationsTextMessageSendRouteID == 1);
        }

        private void IsAssessmentSmsNotificationEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = (settings.AssessmentNotificationsParents || settings.AssessmentNotificationsStudent)
                && !(settings.NotificationsTextMessageSendRouteID == 2);
        }
        /// <summary>
        /// Enabled when school details go to any of parents, staff or students.
        /// </summary>
        private void IsSchoolDetailsEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.SchoolDetailsParents || settings.SchoolDetailsStaff || settings.SchoolDetailsStudents;
        }

        /// <summary>
        /// Unlike the other handlers, this yields a caption string rather than a bool, chosen by
        /// SchoolEnabledOLR. Its off-state caption is the same text SetIntroductionTextForOffState
        /// writes to the toggle button.
        /// </summary>
        private void IsOLREnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.SchoolEnabledOLR ? "Switch OFF Online Reporting" : "Switch ON Online Reporting";
        }

        /// <summary>
        /// Shared by the read-since picker and zero-point option bindings: true when behaviour is
        /// on for either audience.
        /// </summary>
        private void IsBehaviourEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.BehaviourEntriesAndPointsParents || settings.BehaviourEntriesAndPointsStudents;
        }

        /// <summary>
        /// Achievement counterpart of IsBehaviourEnabled, true when achievement is on for either
        /// audience.
        /// </summary>
        private void IsAchievementEnabled(object sender, ConvertEventArgs e)
        {
            e.Value = settings.AchievementEntriesAndPointsParents || settings.AchievementEntriesAndPointsStudents;
        }

        /// <summary>
        /// Reads the behaviour notification flags, not entries-and-points, so the text box follows
        /// whether notifications are chosen. Route 1 disables it whatever those flags hold.
        /// </summary>
        private void AreAppNotificationsEnabledForBehaviour(object sender, ConvertEventArgs e)
        {
            e.Value = settings.NotificationsTextMessageSendRouteID != 1 && (settings.BehaviourNotificationsParents || settings.BehaviourNotificationsStudents);
        }

        /// <summary>
        /// The same rule for the SMS text, disabled by route 2 instead of route 1.
        /// </summary>
        private void AreSmsNotificationsEnabledForBehaviour(object sender, ConvertEventArgs e)
        {
            e.Value = settings.NotificationsTextMessageSendRouteID != 2 && (settings.BehaviourNotificationsParents || settings.BehaviourNotificationsStudents);
        }

        /// <summary>
        /// Achievement version of the app text rule, using the achievement notification flags.
        /// </summary>
        private void AreAppNotificationsEnabledForAchievement(object sender, ConvertEventArgs e)
        {
            e.Value = settings.NotificationsTextMessageSendRouteID != 1 && (settings.AchievementNotificationsParents || settings.AchievementNotificationsStudents);
        }

        /// <summary>
        /// Achievement version of the SMS text rule, disabled by route 2.
        /// </summary>
        private void AreSmsNotificationsEnabledForAchievement(object sender, ConvertEventArgs e)
        {
            e.Value = settings.NotificationsTextMessageSendRouteID != 2 && (settings.AchievementNotificationsParents || settings.AchievementNotificationsStudents);
        }

        /// <summary>
        /// Clears the student behaviour flags when the basic box is unticked. Events are ignored
        /// until bindingComplete is set, so value changes made while the form is filled do not
        /// clear saved flags.
        /// </summary>
        private void BehaviourBasicStudents_CheckedChanged(object sender, EventArgs e)
        {
            if (!bindingComplete)
            {
                return;
            }

            //uncheck behaviour comments & notifications if not selected.
            if (((CheckBox)sender).Checked)
            {
                // Ticking the box changes nothing. Only unticking clears the flags.
                return;
            }
            // reset student behaviour flags to false
            settings.BehaviourCommentStudents = false;
            settings.BehaviourNotificationsStudents = false;
            settings.BehaviourLocationStudents = false;
            settings.BehaviourRecordedByStudents = false;
            // Entries-and-points is reset as well, so every rule above that reads it evaluates to
            // false. Example: unticking with all five flags true leaves all five false.
            settings.BehaviourEntriesAndPointsStudents = false;
        }

        /// <summary>
        /// The first activation marks the bindings complete, which turns on the CheckedChanged
        /// handlers, and moves focus to the student behaviour box. Every activation hides any
        /// status message.
        /// </summary>
        private void frmReportingSettings_Activated(object sender, EventArgs e)
        {
            if (!bindingComplete)
            {
                bindingComplete = true;
                behaviourBasicStudents.Focus();
            }

            mUV.fHideStatusMessage();
        }

        /// <summary>
        /// Achievement student counterpart of the behaviour handler, with the same bindingComplete
        /// guard and untick-only rule.
        /// </summary>
        private void achievementBasicStudents_CheckedChanged(object sender, EventArgs e)
        {
            if (!bindingComplete)
            {
                return;
            }

            //uncheck achievement comments & notifications if not selected.
            if (((CheckBox)sender).Checked)
            {
                return;
            }

            // All five student achievement flags go false, including entries-and-points, which the
            // achievement rules above read.
            settings.AchievementCommentStudents = false;
            settings.AchievementNotificationsStudents = false;
            settings.AchievementRecordedByStudents = false;
            settings.AchievementLocationStudents = false;
            settings.AchievementEntriesAndPointsStudents = false;
        }

        /// <summary>
        /// Parent achievement counterpart, clearing the five parent achievement flags on untick.
        /// </summary>
        private void achievementBasicParents_CheckedChanged(object sender, EventArgs e)
        {
            if (!bindingComplete)
            {
                return;
            }

            //uncheck achievement comments & notifications if not selected.
            if (((CheckBox)sender).Checked)
            {
                return;
            }

            settings.AchievementCommentParents = false;
            settings.AchievementNotificationsParents = false;
            settings.AchievementRecordedByParents = false;
            settings.AchievementLocationParents = false;
            settings.AchievementEntriesAndPointsParents = false;
        }

        /// <summary>
        /// Parent behaviour counterpart, clearing the five parent behaviour flags on untick.
        /// </summary>
        private void behaviourBasicParents_CheckedChanged(object sender, EventArgs e)
        {
            if (!bindingComplete)
            {
                return;
            }

            //uncheck behaviour comments & notifications if not selected.
            if (((CheckBox)sender).Checked)
            {
                return;
            }

            settings.BehaviourCommentParents = false;
            settings.BehaviourNotificationsParents = false;
            settings.BehaviourLocationParents = false;
            settings.BehaviourRecordedByParents = false;
            settings.BehaviourEntriesAndPointsParents = false;
        }

        /// <summary>
        /// Unticking the parent student-details box clears only the relationships flag for parents.
        /// </summary>
        private void studentDetailsBasicParents_CheckedChanged(object sender, EventArgs e)
        {
            if (!bindingComplete)
            {
                return;
            }

            //uncheck relationship comments & notifications if not selected.
            if (((CheckBox)sender).Checked)
            {
                return;
            }
            // reset relationship parent flags to false
            settings.StudentDetailsRelationshipsParents = false;

        }

        #region Online Reporting

        /// <summary>
        /// Fills the rich text box with a bulleted list. Text is cleared first, so a second call
        /// does not append a duplicate list. SelectionBullet is set before inserting, so each
        /// SelectedText assignment inserts at the caret with bullet formatting. Every line ends
        /// with a newline except the last, which avoids a trailing empty bullet.
        /// </summary>
        private void SetupExplanatoryText()
        {
            //Setup Bulleted Items
            enableOLRBulletList.Text = string.Empty;

            enableOLRBulletList.SelectionBullet = true;
            enableOLRBulletList.SelectedText = "Publish attendance, achievement and behaviour details" + Environment.NewLine;
            enableOLRBulletList.SelectedText = "Publish student timetables" + Environment.NewLine;
            enableOLRBulletList.SelectedText = "Publish family/home contact information and medical information for checking" + Environment.NewLine;
            enableOLRBulletList.SelectedText = "Publish the Pupil Premium eligibility survey to help identify unclaimed funding" + Environment.NewLine;
            enableOLRBulletList.SelectedText = "Send automatic alerts to parents about new achievements or behaviour incidents";
        }

        /// <summary>
        /// Checks the role first. Only SchoolAdmin and MultiUserAdmin may switch reporting. Other
        /// users see a message naming the action that was refused: "disable" when reporting is on,
        /// "enable" when it is off.
        /// </summary>
        private void ToggleOnlineReporting_Click(object sender, EventArgs e)
        {
            if (mUV.intUserRole != UserGroup.SchoolAdmin
            &&
            mUV.intUserRole != UserGroup.MultiUserAdmin)
            {
                Talvenia.General.MessageBox.ShowSimpleAlertBox(this, string.Format("Unfortunately, you do not have permission to {0} Online reporting. " +
                    "Please ask your School Administrator user to do this for you.",
                    settings.SchoolEnabledOLR ? "disable" : "enable"));
                return;
            }
            //They want to turn it off
            if (settings.SchoolEnabledOLR)
            {
                // Declining the confirmation leaves every flag and setting untouched.
                if (Talvenia.General.MessageBox.ShowYesNoAlertBox(this,
                    "Are you sure that you want to switch OFF Online Reporting? " +
                    "This will revert all of your settings to the defaults.") == DialogResult.No)
                {
                    return;
                }

                // The disable request goes to the management web service with the credential as an
                // object array. Settings are then reloaded and the user-wide OLREnabled flag is
                // cleared.
                mUV.wsSCMManagement.DisableOnlineReporting(mUV.Credential.ToObjectArray());
                LoadSettings();
                mUV.OLREnabled = false;
            }
            else
            {
                // LoginToSymetro returns true when SYMETRO is missing or not working. Enabling then
                // continues with isSymetroAvailable false, and the SYMETRO lists are not loaded.
                if (!LoginToSymetro())
                {
                    // LoginToSymetro set the wait cursor, so it is restored before the switch is
                    // abandoned. No flags have been changed at this point.
                    Cursor.Current = Cursors.Default;
                    return;
                }
                // Both the user-wide flag and the settings flag are set before any SYMETRO reads.
                mUV.OLREnabled = true;
                settings.SchoolEnabledOLR = true;
                // Tabs are enabled before the slow SYMETRO reads so the status message shows over the
                // enabled screen. They are applied again at the end once the lists are filled.
                ToggleTabEnabledState(true, settings.MarksheetAndResultsEnabled);
                mUV.fShowStatusMessage("Talvenia is gathering your Online Reporting settings. This may take a few minutes.",
                    this);

                // Marksheets and types are read from SYMETRO only when marksheets are enabled and
                // SYMETRO is reachable. Otherwise the checked lists keep whatever they held.
                if (settings.MarksheetAndResultsEnabled && isSymetroAvailable)
                {
                    GetMarksheets(settings.SelectedMarksheetSummaries);
                    GetBehaviourTypes(settings.BehaviourTypes);
                    GetAchievementTypes(settings.AchievementTypes);
                }
                // Import-all ticks every item after the saved selection has been applied. If the
                // lists were not refilled above, it ticks whatever items they already hold.
                if (settings.BehaviourImportAllTypes)
                {
                    SelectAllBehaviourTypes();
                }
                if (settings.AchievementImportAllTypes)
                {
                    SelectAllAchievementTypes();
                }

                ToggleTabEnabledState(true, settings.MarksheetAndResultsEnabled);
                mUV.fHideStatusMessage();
                // Restores the cursor that LoginToSymetro and the Get methods set to waiting.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows a status message and a wait cursor while linking to SYMETRO. It sets isSymetroAvailable
        /// true whenever it returns false, and false only when it returns true without a login.
        /// </summary>
        private bool LoginToSymetro()
        {
            // The status message and wait cursor are shown before the gateway is initialised with
            // the SYMETRO path and the link is set up. The message is hidden straight after, but
            // the cursor is left for the caller.
            mUV.fShowStatusMessage("Talvenia is attempting to log into SYMETRO. This may take a few minutes.", this);
            Cursor.Current = Cursors.WaitCursor;
            Talvenia.MIS.SymetroGateway.Initialise(Talvenia.SYMETROLinking.FileSharing.SYMETROPath);
            var loggedIntoSymetro = SYMETROLinking.ImportData.SetUpSYMETROLink(mUV);
            mUV.fHideStatusMessage();
            if (!loggedIntoSymetro)
            {
                // Any of the three SYMETRO state flags being false counts as SYMETRO not usable. This
                // path reports success so enabling can go ahead without SYMETRO data.
                if (!mUV.IsSYMETROInstalled || !mUV.IsSYMETROInstalledAndWorking || !mUV.IsSYMETROWorking)
                {
                    isSymetroAvailable = false;
                    return true;
                }

            }
            // Example: the login fails while all three SYMETRO flags are true. The method returns
            // false with isSymetroAvailable true, and the click handler abandons enabling.
            isSymetroAvailable = true;
            return loggedIntoSymetro;

        }

        /// <summary>
        /// Reads the marksheets from SYMETRO with the stored SYMETRO username and password, then
        /// passes them with the saved selection to ProcessMarksheets. The wait cursor it sets is
        /// left for the caller to reset.
        /// </summary>
        private void GetMarksheets(List<MarksheetSummary> selectedMarksheetSummaries)
        {
            Cursor.Current = Cursors.WaitCursor;
            // ToList materialises the SYMETRO result before it is used as a DataSource.
            var markSheetsFromSymetro = Talvenia.MIS.GetData.PopulateBehaviourAchievementMarksheetTypes.PopulateMarksheets(Talvenia.SYMETROLinking.FileSharing.SYMETROPath, mUV.SYMETROCredentials.Username, mUV.SYMETROCredentials.Password).ToList();
            ProcessMarksheets(markSheetsFromSymetro, selectedMarksheetSummaries);
        }

        /// <summary>
        /// Binds the SYMETRO marksheets, then ticks those whose Id appears in the saved selection.
        /// Example: saved Ids {3, 7} and SYMETRO Ids 3, 5, 7 tick 3 and 7. Saved Ids not in the SYMETRO
        /// list are ignored.
        /// </summary>
        private void ProcessMarksheets(List<MarksheetSummary> symetro, List<MarksheetSummary> talvenia)
        {
            // DataSource is assigned before any ticking, so Items holds the SYMETRO marksheets.
            // The list is bound even when there is no saved selection.
            assessmentMarksheetsToReadFromSymetro.DataSource = symetro;
            assessmentMarksheetsToReadFromSymetro.DisplayMember = "Description";
            assessmentMarksheetsToReadFromSymetro.ValueMember = "ID";

            // A null or empty saved selection returns after binding, without ticking anything.
            if (talvenia == null || !talvenia.Any())
            {
                return;
            }

            // Items are copied to a list before the loop. Each item's index is found with IndexOf,
            // so SetItemChecked ticks the matching row.
            var checkListBoxItems = assessmentMarksheetsToReadFromSymetro.Items.Cast<MarksheetSummary>().ToList();
            foreach (var cii in checkListBoxItems)
            {
                // Convert.ToInt32 throws if a SYMETRO Id is not convertible to an int.
                if (talvenia.Select(s => s.Id).Contains(Convert.ToInt32(cii.Id)))
                {
                    var index = assessmentMarksheetsToReadFromSymetro.Items.IndexOf(cii);
                    assessmentMarksheetsToReadFromSymetro.SetItemChecked(index, true);
                }
            }
        }

        /// <summary>
        /// Behaviour version of GetMarksheets: reads the types from SYMETRO with the stored
        /// credentials and applies the saved selection.
        /// </summary>
        private void GetBehaviourTypes(List<BehaviourType> selectedBehaviourTypes)
        {
            Cursor.Current = Cursors.WaitCursor;
            var behaviourTypesFromSymetro = Talvenia.MIS.GetData.PopulateBehaviourAchievementMarksheetTypes.PopulateBehaviourTypes(Talvenia.SYMETROLinking.FileSharing.SYMETROPath, mUV.SYMETROCredentials.Username, mUV.SYMETROCredentials.Password).ToList();
            ProcessBehaviourTypes(behaviourTypesFromSymetro, selectedBehaviourTypes);
        }

        private void ProcessBehaviourTypes(List<BehaviourType> symetro, List<BehaviourType> talvenia)
        {
            behaviourTypes.DataSource = symetro;
            behaviourTypes.DisplayMember = "Description";
            behaviourTypes.ValueMember = "Code";

            if (talvenia == null || !talvenia.Any())
            {
                return;
            }

            var checkListBoxItems = behaviourTypes.Items.Cast<BehaviourType>().ToList();
            foreach (var cii in checkListBoxItems)
            {
                // Saved types are matched to SYMETRO types by Code, using that property's default
                // equality. Saved codes that are not in the SYMETRO list are ignored.
                if (talvenia.Select(s => s.Code).Contains(cii.Code))
                {
                    var index = behaviourTypes.Items.IndexOf(cii);
                    behaviourTypes.SetItemChecked(index, true);
                }
            }
        }

        /// <summary>
        /// Ticks every item in the behaviour type list whatever its saved state. An empty list
        /// leaves nothing to do.
        /// </summary>
        private void SelectAllBehaviourTypes()
        {
            var checkListBoxItems = behaviourTypes.Items.Cast<BehaviourType>().ToList();
            foreach (var cii in checkListBoxItems)
            {
                    var index = behaviourTypes.Items.IndexOf(cii);
                    behaviourTypes.SetItemChecked(index, true);
            }
        }
        /// <summary>
        /// Achievement version of SelectAllBehaviourTypes, ticking every item in the achievement
        /// list.
        /// </summary>
        private void SelectAllAchievementTypes()
        {
            var checkListBoxItems = achievementTypes.Items.Cast<AchievementType>().ToList();
            foreach (var cii in checkListBoxItems)
            {
                var index = achievementTypes.Items.IndexOf(cii);
                achievementTypes.SetItemChecked(index, true);
            }
        }
        /// <summary>
        /// Achievement version of GetMarksheets, reading the types from SYMETRO and applying the
        /// saved selection.
        /// </summary>
        private void GetAchievementTypes(List<AchievementType> selectedAchievementTypes)
        {
            Cursor.Current = Cursors.WaitCursor;
            var achievementTypesFromSymetro = Talvenia.MIS.GetData.PopulateBehaviourAchievementMarksheetTypes.PopulateAchievementTypes(Talvenia.SYMETROLinking.FileSharing.SYMETROPath, mUV.SYMETROCredentials.Username, mUV.SYMETROCredentials.Password).ToList();
            ProcessAchievementTypes(achievementTypesFromSymetro, selectedAchievementTypes);
        }

        /// <summary>
        /// Same binding and Code matching as ProcessBehaviourTypes, for achievement types.
        /// </summary>
        private void ProcessAchievementTypes(List<AchievementType> symetro, List<AchievementType> talvenia)
        {
            achievementTypes.DataSource = symetro;
            achievementTypes.DisplayMember = "Description";
            achievementTypes.ValueMember = "Code";

            if (talvenia == null || !talvenia.Any())
            {
                return;
            }

            var checkListBoxItems = achievementTypes.Items.Cast<AchievementType>().ToList();
            foreach (var cii in checkListBoxItems)
            {
                if (talvenia.Select(s => s.Code).Contains(cii.Code))
                {
                    var index = achievementTypes.Items.IndexOf(cii);
                    achievementTypes.SetItemChecked(index, true);
                }
            }
        }

        /// <summary>
        /// Enables or disables every tab except the one named introductionpage. Names are compared
        /// in lower case, so the casing does not matter. The explanatory controls are shown only
        /// while reporting is off.
        /// </summary>
        private void ToggleTabEnabledState(bool olrEnabled, bool marksheetAndResultsEnabled)
        {
            foreach (TabPage tab in tabControl1.TabPages.Cast<TabPage>().Where(tab => tab.Name.ToLower() != "introductionpage"))
            {
                tab.Enabled = olrEnabled;
            }

            rightPaneSubHeader.Visible = !olrEnabled;
            rightPaneSubText.Visible = !olrEnabled;
            enableOLRBulletList.Visible = !olrEnabled;
            enableOLRLHSFinalPara.Visible = !olrEnabled;

            // Turning on selects the tab at index 1 and shows the on-state introduction. Turning
            // off only swaps in the off-state text.
            if (olrEnabled)
            {
                tabControl1.SelectedIndex = 1;
                SetIntroductionTextForOnState();
            }
            else
            {
                SetIntroductionTextForOffState();
            }

            // The marksheet list and assessmentPage are changed only when reporting and marksheets
            // are both on. Otherwise they keep their current state.
            if (!marksheetAndResultsEnabled || !olrEnabled)
            {
                return;
            }
            // The marksheet list is usable only when SYMETRO is, because it is filled from SYMETRO.
            assessmentMarksheetsToReadFromSymetro.Enabled = isSymetroAvailable;
            assessmentPage.Enabled = true;
        }

        /// <summary>
        /// Sets the introduction tab and both panes to their off-state wording, and sets the toggle
        /// button to invite switching reporting on.
        /// </summary>
        private void SetIntroductionTextForOffState()
        {
            introductionPage.Text = "Getting Started";
            rightPaneMainHeaderText.Text = "School Gateway";
            rightPaneConvincer.Text = "Parents, staff and students can securely log on to view the information " +
                "you decide to share via the free School Gateway ‘app’ for smartphones and the School Gateway website.";
            ToggleOnlineReporting.Text = "Switch ON Online Reporting";
            leftPaneHeaderText.Text = "Try Online Reporting for 30 days for free!!";
            leftPaneIntroduction.Text = "Online Reporting enables you to quickly and easily share information from SYMETRO with parents and students. ";
        }

        #endregion

    }

}
