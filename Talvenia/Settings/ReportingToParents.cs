/*
 * Holds a serializable set of boolean flags, default message texts, cut-off dates and type lists,
 * and reports changes to them through INotifyPropertyChanged so that bound views can refresh. Most
 * setters return early when the new value equals the stored one; otherwise they store it and call
 * OnPropertyChanged with the property's name. That name arrives as a literal, through nameof, or
 * as the setter's own reflected method name, which OnPropertyChanged trims before raising the
 * event. The academic-year dates, PaymentsEnabled, MarksheetAndResultsEnabled,
 * SelectedMarksheetSummaries and the two type lists raise no event at all. Collection getters and
 * two date getters substitute defaults for missing values instead of returning null.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Talvenia;
using Talvenia.Entities;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Talvenia.Settings
{
    /// <summary>
    /// Serializable lets the whole settings object go through binary serialization, which requires
    /// every serialized field type, including the entity lists, to be serializable as well.
    /// </summary>
    [Serializable]
    public class ReportingToParents : INotifyPropertyChanged
    {
        /// <summary>
        /// The field: target puts NonSerialized on the delegate field behind the event. Listeners
        /// are therefore not serialized along with the settings, and a deserialized copy has no
        /// subscribers until views attach again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Plain auto-properties: assigning either academic-year date raises no PropertyChanged, so
        /// bound views are not told about updates to them.
        /// </summary>
        public DateTime? CurrentAcademicYearStartDate { get; set; }
        public DateTime? CurrentAcademicYearEndDate { get; set; }

        /// <summary>
        /// Raises PropertyChanged for the given name. A reflected setter name such as
        /// "set_AboutMeStaff" becomes "AboutMeStaff" once its first four characters are cut;
        /// literal and nameof names pass through unchanged. info must not be null, because
        /// StartsWith is called on it before anything else.
        /// </summary>
        protected virtual void OnPropertyChanged(string info)
        {
            // Copying the delegate to a local first means a listener that unsubscribes on another
            // thread between the null check and the call cannot turn the invocation into a null
            // dereference.
            var handler = PropertyChanged;
            // Setters that pass their own method name ("set_Xxx") are named by their property.
            if (info.StartsWith("set_")) info = info.Substring(4);
            // With no subscribers the call does nothing, so setting properties before any view
            // attaches only updates the backing field.
            if (handler != null) handler(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// Backing fields for the public properties below. Until they are set, a new instance
        /// reports their defaults: false, 0 or null, with the date getters noted further down as
        /// the exception.
        /// </summary>
        private int notificationsTextMessageSendRouteID;
        private bool behaviourEntriesAndPointsStudents;
        private bool behaviourEntriesAndPointsParents;
        private bool behaviourRecordedByStudents;
        private bool behaviourRecordedByParents;
        private bool behaviourLocationStudents;
        private bool behaviourLocationParents;
        private bool behaviourCommentStudents;
        private bool behaviourCommentParents;
        private bool behaviourNotificationsParents;
        private bool behaviourNotificationsStudents;
        /// <summary>
        /// Null means this date has never been assigned; the public getter reports that state as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? behaviourEarliestDateToRead;
        private bool behaviourImportAllTypes;
        /// <summary>
        /// May hold null or an empty list; the getter hides both cases behind a new empty list.
        /// </summary>
        private List<BehaviourType> behaviourTypes;
        private bool behaviourEntriesIgnoreZeroBP;
        private string behaviourNotificationSMSDefaultText;
        private string behaviourNotificationAppDefaultText;

        private bool achievementEntriesAndPointsStudents;
        private bool achievementEntriesAndPointsParents;
        private bool achievementCommentStudents;
        private bool achievementCommentParents;
        private bool achievementNotificationsParents;
        private bool achievementNotificationsStudents;
        /// <summary>
        /// Null until first assigned, and read as DateTime.MinValue through the public property.
        /// </summary>
        private DateTime? achievementEarliestDateToRead;
        private string achievementNotificationSMSDefaultText;
        private string achievementNotificationAppDefaultText;
        private bool achievementImportAllTypes;
        /// <summary>
        /// Same null-or-empty handling as the behaviour type list above.
        /// </summary>
        private List<AchievementType> achievementTypes;


        private bool aboutMeStaff;
        private bool showReportsTab;
        private bool aboutMeStudents;
        private bool aboutMeParents;

        private bool studentDetailsBasicParents;
        private bool studentDetailsRelationshipsParents;

        private bool schoolDetailsStaff;
        private bool schoolDetailsStudents;
        private bool schoolDetailsParents;
        private string schoolDetailsWebsiteURL;
        private string schoolDetailsDescription;

        private bool curriculumTimetableStaff;
        private bool curriculumTimetableStudents;
        private bool curriculumTimetableParents;

        private bool attendanceStudents;
        private bool attendanceParents;

        private bool assessmentMarksheetAndResultsStudent;
        private bool assessmentMarksheetAndResultsParents;
        private bool assessmentNotificationGradeEnteredStudent;
        private bool assessmentNotificationGradeEnteredParents;
        private bool assessmentNotificationGradeChangeStudent;
        private bool assessmentNotificationGradeChangeParents;
        private string assessmentNotificationSMSDefaultText;
        private string assessmentNotificationAppDefaultText;
        private bool assessmentUpdateMarksheetsOnImport;
        /// <summary>
        /// Unlike the behaviour and achievement dates, this date is exposed as nullable, so null
        /// reaches callers unchanged.
        /// </summary>
        private DateTime? assessmentMarksheetsEarliestDateToRead;
        private bool assessmentNotificationsStudent;
        private bool assessmentNotificationsParents;
        private bool marksheetAndResultsEnabled;

        private bool achievementRecordedByStudents;
        private bool achievementRecordedByParents;
        private bool achievementLocationStudents;
        private bool achievementLocationParents;

        /// <summary>
        /// Null until assigned; the getter substitutes an empty list without storing it.
        /// </summary>
        private List<MarksheetSummary> selectedMarksheetSummaries;

        private bool paymentsStaff;
        private bool paymentsParents;

        private bool pupilPremiumParents;

        private bool schoolEnabledOLR;

        private bool dinnerMoneyEnabled;

        public bool ShowReportsTab
        {
            get { return showReportsTab; }
            // There is no equality guard here, so every assignment raises PropertyChanged, even
            // one that repeats the current value. The reflected name "set_ShowReportsTab" is
            // trimmed to "ShowReportsTab" by OnPropertyChanged.
            set { showReportsTab = value; OnPropertyChanged(MethodBase.GetCurrentMethod().Name); }
        }

        /// <summary>
        /// Auto-property with no notification; changing it does not raise PropertyChanged, and it
        /// is not tied to the PaymentsStaff or PaymentsParents flags.
        /// </summary>
        public bool PaymentsEnabled { get; set; }

        public bool MarksheetAndResultsEnabled
        {
            get { return marksheetAndResultsEnabled; }
            // Stored with no equality check and no PropertyChanged, so bindings are not told when
            // this flag changes.
            set { marksheetAndResultsEnabled = value; }
        }

        public List<MarksheetSummary> SelectedMarksheetSummaries
        {
            // A null field yields a new empty list on every read, and that list is not stored, so
            // items added to it are lost. Store a list through the setter first if callers will
            // add to it. Neither accessor raises a change notification.
            get { return selectedMarksheetSummaries ?? new List<MarksheetSummary>(); }
            set { selectedMarksheetSummaries = value; }
        }

        public int NotificationsTextMessageSendRouteID
        {
            get { return notificationsTextMessageSendRouteID; }
            set
            {
                // Returning early when the value is unchanged means PropertyChanged fires only for
                // real changes; most setters below use the same guard.
                if (value == notificationsTextMessageSendRouteID) return;
                notificationsTextMessageSendRouteID = value;
                // A literal name like this one has to be kept in step with the property name by
                // hand if the property is renamed. The nameof and reflected-name forms used
                // elsewhere follow a rename automatically.
                OnPropertyChanged("NotificationsTextMessageSendRouteID");
            }
        }

        public bool BehaviourEntriesAndPointsStudents
        {
            get { return behaviourEntriesAndPointsStudents; }
            set
            {
                if (value == behaviourEntriesAndPointsStudents) return;
                behaviourEntriesAndPointsStudents = value;
                OnPropertyChanged("BehaviourEntriesAndPointsStudents");
            }
        }

        public bool BehaviourEntriesAndPointsParents
        {
            get { return behaviourEntriesAndPointsParents; }
            set
            {
                if (value == behaviourEntriesAndPointsParents) return;
                behaviourEntriesAndPointsParents = value;
                OnPropertyChanged("BehaviourEntriesAndPointsParents");
            }
        }

        public bool BehaviourRecordedByStudents
        {
            get { return behaviourRecordedByStudents; }
            set
            {
                if (value == behaviourRecordedByStudents) return;
                behaviourRecordedByStudents = value;
                OnPropertyChanged("BehaviourRecordedByStudents");
            }
        }

        public bool BehaviourRecordedByParents
        {
            get { return behaviourRecordedByParents; }
            set
            {
                if (value == behaviourRecordedByParents) return;
                behaviourRecordedByParents = value;
                OnPropertyChanged("BehaviourRecordedByParents");
            }
        }

        public bool BehaviourLocationStudents
        {
            get { return behaviourLocationStudents; }
            set
            {
                if (value == behaviourLocationStudents) return;
                behaviourLocationStudents = value;
                OnPropertyChanged("BehaviourLocationStudents");
            }
        }

        public bool BehaviourLocationParents
        {
            get { return behaviourLocationParents; }
            set
            {
                if (value == behaviourLocationParents) return;
                behaviourLocationParents = value;
                OnPropertyChanged("BehaviourLocationParents");
            }
        }

        public bool BehaviourCommentStudents
        {
            get { return behaviourCommentStudents; }
            set
            {
                if (value == behaviourCommentStudents) return;
                behaviourCommentStudents = value;
                OnPropertyChanged("BehaviourCommentStudents");
            }
        }

        public bool BehaviourCommentParents
        {
            get { return behaviourCommentParents; }
            set
            {
                if (value == behaviourCommentParents) return;
                behaviourCommentParents = value;
                OnPropertyChanged("BehaviourCommentParents");
            }
        }

        public bool BehaviourNotificationsParents
        {
            get { return behaviourNotificationsParents; }
            set
            {
                if (value == behaviourNotificationsParents) return;
                behaviourNotificationsParents = value;
                OnPropertyChanged("BehaviourNotificationsParents");
            }
        }

        public bool BehaviourNotificationsStudents
        {
            get { return behaviourNotificationsStudents; }
            set
            {
                if (value == behaviourNotificationsStudents) return;
                behaviourNotificationsStudents = value;
                OnPropertyChanged("BehaviourNotificationsStudents");
            }
        }

        public DateTime BehaviourEarliestDateToRead
        {
            // A null field reads as DateTime.MinValue, so callers cannot tell an unset date from
            // an explicitly stored MinValue.
            get { return behaviourEarliestDateToRead ?? DateTime.MinValue; }
            set
            {
                // Because of the null check, the first assignment always stores and notifies, even
                // when it equals what the getter already returned. Example: a new instance reads
                // MinValue, yet setting MinValue still raises the event once, and a second
                // identical set then returns early. Once set, the field never becomes null again,
                // because the property type is not nullable.
                if (behaviourEarliestDateToRead != null && value == behaviourEarliestDateToRead) return;

                behaviourEarliestDateToRead = value;
                OnPropertyChanged("BehaviourEarliestDateToRead");
            }
        }

        public bool BehaviourImportAllTypes
        {
            get { return behaviourImportAllTypes; }
            set
            {
                if (value == behaviourImportAllTypes) return;
                behaviourImportAllTypes = value;
                // nameof yields "BehaviourImportAllTypes" at compile time, so no set_ prefix
                // reaches OnPropertyChanged and no reflection runs.
                OnPropertyChanged(nameof(BehaviourImportAllTypes));
            }
        }

        public List<BehaviourType> BehaviourTypes
        {
            // Returns the stored list only when it has at least one item. A null or empty field
            // yields a fresh list on each read; that list is not stored, so adding to it changes
            // nothing here.
            get { if (behaviourTypes != null && behaviourTypes.Any()) return behaviourTypes; else return new List<BehaviourType>(); }
            set
            {
                // Compares list references, not contents: passing the same list instance returns
                // early, while a different list with equal items is stored. No PropertyChanged is
                // raised in either case.
                if (value == behaviourTypes) return;
                behaviourTypes = value;
            }
        }

        public bool BehaviourEntriesIgnoreZeroBP
        {
            get { return behaviourEntriesIgnoreZeroBP; }
            set
            {
                if (value == behaviourEntriesIgnoreZeroBP) return;
                behaviourEntriesIgnoreZeroBP = value;
                OnPropertyChanged(nameof(BehaviourEntriesIgnoreZeroBP));
            }
        }

        public string BehaviourNotificationAppDefaultText
        {
            get { return behaviourNotificationAppDefaultText; }
            set
            {
                // String == compares by value, ordinal and case-sensitive, so null and "" count as
                // different values; changing null to an empty string still notifies.
                if (value == behaviourNotificationAppDefaultText) return;
                behaviourNotificationAppDefaultText = value;
                OnPropertyChanged(nameof(BehaviourNotificationAppDefaultText));
            }
        }

        public string BehaviourNotificationSMSDefaultText
        {
            get { return behaviourNotificationSMSDefaultText; }
            set
            {
                if (value == behaviourNotificationSMSDefaultText) return;
                behaviourNotificationSMSDefaultText = value;
                OnPropertyChanged(nameof(BehaviourNotificationSMSDefaultText));
            }
        }

        public bool AchievementImportAllTypes
        {
            get { return achievementImportAllTypes; }
            set
            {
                if (value == achievementImportAllTypes) return;
                achievementImportAllTypes = value;
                // GetCurrentMethod inside this setter returns "set_AchievementImportAllTypes", and
                // OnPropertyChanged trims off the prefix. The reflection lookup runs on every
                // assignment that passes the guard.
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Follows the same rules as BehaviourTypes: only a non-empty stored list is returned,
        /// anything else yields an unstored fresh list, and the setter compares references and
        /// raises no event.
        /// </summary>
        public List<AchievementType> AchievementTypes
        {
            get { if (achievementTypes != null && achievementTypes.Any()) return achievementTypes; else return new List<AchievementType>(); }
            set
            {
                if (value == achievementTypes) return;
                achievementTypes = value;
            }
        }


        public bool AchievementEntriesAndPointsStudents
        {
            get { return achievementEntriesAndPointsStudents; }
            set
            {
                if (value == achievementEntriesAndPointsStudents) return;
                achievementEntriesAndPointsStudents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementEntriesAndPointsParents
        {
            get { return achievementEntriesAndPointsParents; }
            set
            {
                if (value == achievementEntriesAndPointsParents) return;
                achievementEntriesAndPointsParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementCommentStudents
        {
            get { return achievementCommentStudents; }
            set
            {
                if (value == achievementCommentStudents) return;
                achievementCommentStudents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementCommentParents
        {
            get { return achievementCommentParents; }
            set
            {
                if (value == achievementCommentParents) return;
                achievementCommentParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementNotificationsParents
        {
            get { return achievementNotificationsParents; }
            set
            {
                if (value == achievementNotificationsParents) return;
                achievementNotificationsParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementNotificationsStudents
        {
            get { return achievementNotificationsStudents; }
            set
            {
                if (value == achievementNotificationsStudents) return;
                achievementNotificationsStudents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public DateTime AchievementEarliestDateToRead
        {
            // Like BehaviourEarliestDateToRead, a null field reads as DateTime.MinValue.
            get { return achievementEarliestDateToRead ?? DateTime.MinValue; }
            set
            {
                // While the field is null, the first assignment always stores and notifies,
                // whatever its value; later identical values return early.
                if (achievementEarliestDateToRead != null && value == achievementEarliestDateToRead) return;

                achievementEarliestDateToRead = value;
                // Raised as "AchievementEarliestDateToRead" once OnPropertyChanged strips "set_"
                // from the reflected setter name.
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public string AchievementNotificationAppDefaultText
        {
            get { return achievementNotificationAppDefaultText; }
            set
            {
                // Ordinal value comparison, so a change that differs only in letter case still
                // counts as a change and raises the event.
                if (value == achievementNotificationAppDefaultText) return;
                achievementNotificationAppDefaultText = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public string AchievementNotificationSMSDefaultText
        {
            get { return achievementNotificationSMSDefaultText; }
            set
            {
                if (value == achievementNotificationSMSDefaultText) return;
                achievementNotificationSMSDefaultText = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }


        public bool AboutMeStaff
        {
            get { return aboutMeStaff; }
            set
            {
                if (value == aboutMeStaff) return;
                aboutMeStaff = value;
                // From here on, setters mostly pass their reflected setter name. Renaming such a
                // property changes the event name along with it, so listeners that match on the
                // old name would stop receiving it.
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }


        public bool AboutMeParents
        {
            get { return aboutMeParents; }
            set
            {
                if (value == aboutMeParents) return;
                aboutMeParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AboutMeStudents
        {
            get { return aboutMeStudents; }
            set
            {
                if (value == aboutMeStudents) return;
                aboutMeStudents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool StudentDetailsBasicParents
        {
            get { return studentDetailsBasicParents; }
            set
            {
                if (value == studentDetailsBasicParents) return;
                studentDetailsBasicParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool StudentDetailsRelationshipsParents
        {
            get { return studentDetailsRelationshipsParents; }
            set
            {
                if (value == studentDetailsRelationshipsParents) return;
                studentDetailsRelationshipsParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }


        public bool SchoolDetailsParents
        {
            get { return schoolDetailsParents; }
            set
            {
                if (value == schoolDetailsParents) return;
                schoolDetailsParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool SchoolDetailsStudents
        {
            get { return schoolDetailsStudents; }
            set
            {
                if (value == schoolDetailsStudents) return;
                schoolDetailsStudents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool SchoolDetailsStaff
        {
            get { return schoolDetailsStaff; }
            set
            {
                if (value == schoolDetailsStaff) return;
                schoolDetailsStaff = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public string SchoolDetailsWebsiteURL
        {
            get { return schoolDetailsWebsiteURL; }
            set
            {
                // The URL is stored exactly as given; no trimming, validation or parsing happens
                // here.
                if (value == schoolDetailsWebsiteURL) return;
                schoolDetailsWebsiteURL = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public string SchoolDetailsDescription
        {
            get { return schoolDetailsDescription; }
            set
            {
                // The description is kept verbatim, and a null value is stored and compared like
                // any other string.
                if (value == schoolDetailsDescription) return;
                schoolDetailsDescription = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }


        public bool CurriculumTimetableStaff
        {
            get { return curriculumTimetableStaff; }
            set
            {
                if (value == curriculumTimetableStaff) return;
                curriculumTimetableStaff = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool CurriculumTimetableStudents
        {
            get { return curriculumTimetableStudents; }
            set
            {
                if (value == curriculumTimetableStudents) return;
                curriculumTimetableStudents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool CurriculumTimetableParents
        {
            get { return curriculumTimetableParents; }
            set
            {
                if (value == curriculumTimetableParents) return;
                curriculumTimetableParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Attendance flags follow the same guard-and-notify pattern, each stored independently of
        /// the others.
        /// </summary>
        public bool AttendanceStudents
        {
            get { return attendanceStudents; }
            set
            {
                if (value == attendanceStudents) return;
                attendanceStudents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AttendanceParents
        {
            get { return attendanceParents; }
            set
            {
                if (value == attendanceParents) return;
                attendanceParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// These notification flags are separate from the grade-entered and grade-change flags
        /// below; nothing here links them or derives one from another.
        /// </summary>
        public bool AssessmentNotificationsStudent
        {
            get { return assessmentNotificationsStudent; }
            set
            {
                if (value == assessmentNotificationsStudent) return;
                assessmentNotificationsStudent = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AssessmentNotificationsParents
        {
            get { return assessmentNotificationsParents; }
            set
            {
                if (value == assessmentNotificationsParents) return;
                assessmentNotificationsParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AssessmentNotificationGradeEnteredStudent
        {
            get { return assessmentNotificationGradeEnteredStudent; }
            set
            {
                if (value == assessmentNotificationGradeEnteredStudent) return;
                assessmentNotificationGradeEnteredStudent = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AssessmentNotificationGradeEnteredParents
        {
            get { return assessmentNotificationGradeEnteredParents; }
            set
            {
                if (value == assessmentNotificationGradeEnteredParents) return;
                assessmentNotificationGradeEnteredParents = value;
                // A literal name that matches the property, so OnPropertyChanged passes it through
                // without trimming.
                OnPropertyChanged("AssessmentNotificationGradeEnteredParents");
            }
        }

        /// <summary>
        /// Nullable throughout: null is accepted and returned as is, unlike the behaviour and
        /// achievement dates.
        /// </summary>
        public DateTime? AssessmentMarksheetsEarliestDateToRead
        {
            get { return assessmentMarksheetsEarliestDateToRead; }
            set
            {
                // Lifted comparison: null against null returns early, null against a date counts
                // as a change, and two equal dates return early. Example: setting null on a new
                // instance raises nothing, and then setting a date raises the event once.
                if (value == assessmentMarksheetsEarliestDateToRead) return;

                assessmentMarksheetsEarliestDateToRead = value;
                OnPropertyChanged("AssessmentMarksheetsEarliestDateToRead");
            }
        }

        public bool AssessmentNotificationGradeChangeStudent
        {
            get { return assessmentNotificationGradeChangeStudent; }
            set
            {
                if (value == assessmentNotificationGradeChangeStudent) return;
                assessmentNotificationGradeChangeStudent = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AssessmentNotificationGradeChangeParents
        {
            get { return assessmentNotificationGradeChangeParents; }
            set
            {
                if (value == assessmentNotificationGradeChangeParents) return;
                assessmentNotificationGradeChangeParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }



        public string AssessmentNotificationSMSDefaultText
        {
            get { return assessmentNotificationSMSDefaultText; }
            set
            {
                if (value == assessmentNotificationSMSDefaultText) return;
                assessmentNotificationSMSDefaultText = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public string AssessmentNotificationAppDefaultText
        {
            get { return assessmentNotificationAppDefaultText; }
            set
            {
                if (value == assessmentNotificationAppDefaultText) return;
                assessmentNotificationAppDefaultText = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// Stored independently of MarksheetAndResultsEnabled; setting one flag neither changes nor
        /// notifies the other.
        /// </summary>
        public bool AssessmentMarksheetAndResultsStudent
        {
            get { return assessmentMarksheetAndResultsStudent; }
            set
            {
                if (value == assessmentMarksheetAndResultsStudent) return;
                assessmentMarksheetAndResultsStudent = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AssessmentMarksheetAndResultsParents
        {
            get { return assessmentMarksheetAndResultsParents; }
            set
            {
                if (value == assessmentMarksheetAndResultsParents) return;
                assessmentMarksheetAndResultsParents = value;
                OnPropertyChanged("AssessmentMarksheetAndResultsParents");
            }
        }

        public bool AssessmentUpdateMarksheetsOnImport
        {
            get { return assessmentUpdateMarksheetsOnImport; }
            set
            {
                if (value == assessmentUpdateMarksheetsOnImport) return;
                assessmentUpdateMarksheetsOnImport = value;
                // A literal event name again, spelled to match the property, so listeners see the
                // same name as for the nameof and reflected forms.
                OnPropertyChanged("AssessmentUpdateMarksheetsOnImport");
            }
        }

        public bool PaymentsStaff
        {
            get { return paymentsStaff; }
            set
            {
                if (value == paymentsStaff) return;
                paymentsStaff = value;
                // Independent of the PaymentsEnabled auto-property; setting this flag neither
                // changes nor notifies that one.
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool PaymentsParents
        {
            get { return paymentsParents; }
            set
            {
                if (value == paymentsParents) return;
                paymentsParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool PupilPremiumParents
        {
            get { return pupilPremiumParents; }
            set
            {
                if (value == pupilPremiumParents) return;
                pupilPremiumParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool SchoolEnabledOLR
        {
            get { return schoolEnabledOLR; }
            set
            {
                if (value == schoolEnabledOLR) return;
                schoolEnabledOLR = value;
                // Uses the same guard as above, so assigning the current value raises nothing and
                // leaves the field as it was.
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementRecordedByStudents
        {
            get { return achievementRecordedByStudents; }
            set
            {
                if (value == achievementRecordedByStudents) return;
                achievementRecordedByStudents = value;
                // These achievement flags sit after the payments block but behave like the other
                // achievement setters: guard, store, then notify under the trimmed setter name.
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementLocationStudents
        {
            get { return achievementLocationStudents; }
            set
            {
                if (value == achievementLocationStudents) return;
                achievementLocationStudents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementRecordedByParents
        {
            get { return achievementRecordedByParents; }
            set
            {
                if (value == achievementRecordedByParents) return;
                achievementRecordedByParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool AchievementLocationParents
        {
            get { return achievementLocationParents; }
            set
            {
                if (value == achievementLocationParents) return;
                achievementLocationParents = value;
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }

        public bool DinnerMoneyEnabled
        {
            get { return dinnerMoneyEnabled; }
            set
            {
                if (value == dinnerMoneyEnabled) return;
                dinnerMoneyEnabled = value;
                // The event name is "set_DinnerMoneyEnabled" trimmed to "DinnerMoneyEnabled"; the
                // setter does nothing when the value is unchanged.
                OnPropertyChanged(MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
