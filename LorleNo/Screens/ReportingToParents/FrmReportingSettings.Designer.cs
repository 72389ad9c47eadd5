using System.Windows.Forms;
using Talvenia.General;

namespace LorleNo.Screens.ReportingToParents
{
    public partial class FrmReportingSettings
    {
        private UserVariables mUV;
        private ErrorHandling ehObject;
        private Talvenia.Settings.ReportingToParents settings;
        private bool isSymetroAvailable;
        private bool bindingComplete;

        public FrmReportingSettings(UserVariables uvInfo)
        {
            mUV = uvInfo;
            ehObject = new ErrorHandling("FrmReportingSettings", mUV);
            InitializeComponent();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.reportingToParentsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.introductionPage = new System.Windows.Forms.TabPage();
            this.leftPaneHeaderText = new System.Windows.Forms.Label();
            this.leftPaneIntroduction = new System.Windows.Forms.Label();
            this.enableOLRBulletList = new System.Windows.Forms.RichTextBox();
            this.enableOLRLHSFinalPara = new System.Windows.Forms.RichTextBox();
            this.rightPaneMainHeaderText = new System.Windows.Forms.Label();
            this.rightPaneSubHeader = new System.Windows.Forms.Label();
            this.rightPaneSubText = new System.Windows.Forms.Label();
            this.rightPaneConvincer = new System.Windows.Forms.Label();
            this.ToggleOnlineReporting = new System.Windows.Forms.Button();
            this.behaviourPage = new System.Windows.Forms.TabPage();
            this.behaviourParentsGroup = new System.Windows.Forms.GroupBox();
            this.behaviourBasicParents = new System.Windows.Forms.CheckBox();
            this.behaviourRecordedByParents = new System.Windows.Forms.CheckBox();
            this.behaviourLocationParents = new System.Windows.Forms.CheckBox();
            this.behaviourCommentsParents = new System.Windows.Forms.CheckBox();
            this.behaviourNotificationsParents = new System.Windows.Forms.CheckBox();
            this.behaviourStudentsGroup = new System.Windows.Forms.GroupBox();
            this.behaviourBasicStudents = new System.Windows.Forms.CheckBox();
            this.behaviourRecordedByStudents = new System.Windows.Forms.CheckBox();
            this.behaviourLocationStudents = new System.Windows.Forms.CheckBox();
            this.behaviourCommentsStudents = new System.Windows.Forms.CheckBox();
            this.behaviourNotificationsStudents = new System.Windows.Forms.CheckBox();
            this.behaviourZeroPointIgnore = new System.Windows.Forms.CheckBox();
            this.behaviourReadSinceLabel = new System.Windows.Forms.Label();
            this.behaviourReadSince = new System.Windows.Forms.DateTimePicker();
            this.behaviourImportAllBehaviours = new System.Windows.Forms.RadioButton();
            this.behaviourImportSelectedBehaviours = new System.Windows.Forms.RadioButton();
            this.behaviourTypesLabel = new System.Windows.Forms.Label();
            this.behaviourTypes = new System.Windows.Forms.CheckedListBox();
            this.achievementPage = new System.Windows.Forms.TabPage();
            this.achievementParentsGroup = new System.Windows.Forms.GroupBox();
            this.achievementBasicParents = new System.Windows.Forms.CheckBox();
            this.achievementRecordedByParents = new System.Windows.Forms.CheckBox();
            this.achievementLocationParents = new System.Windows.Forms.CheckBox();
            this.achievementCommentsParents = new System.Windows.Forms.CheckBox();
            this.achievementNotificationsParents = new System.Windows.Forms.CheckBox();
            this.achievementStudentsGroup = new System.Windows.Forms.GroupBox();
            this.achievementBasicStudents = new System.Windows.Forms.CheckBox();
            this.achievementRecordedByStudents = new System.Windows.Forms.CheckBox();
            this.achievementLocationStudents = new System.Windows.Forms.CheckBox();
            this.achievementCommentsStudents = new System.Windows.Forms.CheckBox();
            this.achievementNotificationsStudents = new System.Windows.Forms.CheckBox();
            this.achievementReadSinceLabel = new System.Windows.Forms.Label();
            this.achievementReadSince = new System.Windows.Forms.DateTimePicker();
            this.achievementImportAllAchievements = new System.Windows.Forms.RadioButton();
            this.achievementImportSelectedAchievementTypes = new System.Windows.Forms.RadioButton();
            this.achievementTypesLabel = new System.Windows.Forms.Label();
            this.achievementTypes = new System.Windows.Forms.CheckedListBox();
            this.assessmentPage = new System.Windows.Forms.TabPage();
            this.assessmentMarksheetParents = new System.Windows.Forms.CheckBox();
            this.assessmentMarksheetStudents = new System.Windows.Forms.CheckBox();
            this.assessmentNotificationsGradeParents = new System.Windows.Forms.CheckBox();
            this.assessmentNotificationsGradeStudents = new System.Windows.Forms.CheckBox();
            this.assessmentNotificationWhenLabel = new System.Windows.Forms.Label();
            this.assessmentNotificationWhen = new System.Windows.Forms.ComboBox();
            this.assessmentUpdateMarksheetsOnImport = new System.Windows.Forms.RadioButton();
            this.assessmentDontUpdateMarksheets = new System.Windows.Forms.RadioButton();
            this.assessmentReadSinceLabel = new System.Windows.Forms.Label();
            this.assessmentReadSince = new System.Windows.Forms.DateTimePicker();
            this.assessmentMarksheetsLabel = new System.Windows.Forms.Label();
            this.assessmentMarksheetsToReadFromSymetro = new System.Windows.Forms.CheckedListBox();
            this.schoolDetailsPage = new System.Windows.Forms.TabPage();
            this.schoolDetailsParents = new System.Windows.Forms.CheckBox();
            this.schoolDetailsStudents = new System.Windows.Forms.CheckBox();
            this.schoolDetailsStaff = new System.Windows.Forms.CheckBox();
            this.schoolDetailsWebsiteURLLabel = new System.Windows.Forms.Label();
            this.schoolDetailsWebsiteURL = new System.Windows.Forms.TextBox();
            this.schoolDetailsDescriptionLabel = new System.Windows.Forms.Label();
            this.schoolDetailsDescription = new System.Windows.Forms.TextBox();
            this.studentDetailsPage = new System.Windows.Forms.TabPage();
            this.studentDetailsBasicLabel = new System.Windows.Forms.Label();
            this.studentDetailsBasicParents = new System.Windows.Forms.CheckBox();
            this.studentDetailsRelationshipsLabel = new System.Windows.Forms.Label();
            this.studentDetailsRelationshipsParents = new System.Windows.Forms.CheckBox();
            this.aboutMeLabel = new System.Windows.Forms.Label();
            this.aboutMeParents = new System.Windows.Forms.CheckBox();
            this.aboutMeStudents = new System.Windows.Forms.CheckBox();
            this.aboutMeStaff = new System.Windows.Forms.CheckBox();
            this.attendanceLabel = new System.Windows.Forms.Label();
            this.attendanceParents = new System.Windows.Forms.CheckBox();
            this.attendanceStudents = new System.Windows.Forms.CheckBox();
            this.curriculumTimetableLabel = new System.Windows.Forms.Label();
            this.curriculumTimetableParents = new System.Windows.Forms.CheckBox();
            this.curriculumTimetableStudents = new System.Windows.Forms.CheckBox();
            this.curriculumTimetableStaff = new System.Windows.Forms.CheckBox();
            this.pupilPremiumLabel = new System.Windows.Forms.Label();
            this.pupilPremiumParents = new System.Windows.Forms.CheckBox();
            this.paymentsLabel = new System.Windows.Forms.Label();
            this.paymentsParents = new System.Windows.Forms.CheckBox();
            this.paymentsStaff = new System.Windows.Forms.CheckBox();
            this.dinnerMoneyLabel = new System.Windows.Forms.Label();
            this.dinnerMoneyEnabled = new System.Windows.Forms.CheckBox();
            this.notificationsPage = new System.Windows.Forms.TabPage();
            this.notificationRouteLabel = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.appTextLabel = new System.Windows.Forms.Label();
            this.smsTextLabel = new System.Windows.Forms.Label();
            this.behaviourNotificationTextLabel = new System.Windows.Forms.Label();
            this.behaviourAppNotificationText = new System.Windows.Forms.TextBox();
            this.behaviourSmsNotificationText = new System.Windows.Forms.TextBox();
            this.achievementNotificationTextLabel = new System.Windows.Forms.Label();
            this.achievementAppNotificationText = new System.Windows.Forms.TextBox();
            this.achievementSmsNotificationText = new System.Windows.Forms.TextBox();
            this.assessmentNotificationTextLabel = new System.Windows.Forms.Label();
            this.assessmentAppNotificationText = new System.Windows.Forms.TextBox();
            this.assessmentSmsNotificationText = new System.Windows.Forms.TextBox();
            this.reportsPage = new System.Windows.Forms.TabPage();
            this.reportsInformation = new System.Windows.Forms.RichTextBox();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdBack = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.reportingToParentsBindingSource)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.introductionPage.SuspendLayout();
            this.behaviourPage.SuspendLayout();
            this.behaviourParentsGroup.SuspendLayout();
            this.behaviourStudentsGroup.SuspendLayout();
            this.achievementPage.SuspendLayout();
            this.achievementParentsGroup.SuspendLayout();
            this.achievementStudentsGroup.SuspendLayout();
            this.assessmentPage.SuspendLayout();
            this.schoolDetailsPage.SuspendLayout();
            this.studentDetailsPage.SuspendLayout();
            this.notificationsPage.SuspendLayout();
            this.reportsPage.SuspendLayout();
            this.SuspendLayout();
            //
            // reportingToParentsBindingSource
            //
            this.reportingToParentsBindingSource.DataSource = typeof(Talvenia.Settings.ReportingToParents);
            //
            // tabControl1
            //
            this.tabControl1.Controls.Add(this.introductionPage);
            this.tabControl1.Controls.Add(this.behaviourPage);
            this.tabControl1.Controls.Add(this.achievementPage);
            this.tabControl1.Controls.Add(this.assessmentPage);
            this.tabControl1.Controls.Add(this.schoolDetailsPage);
            this.tabControl1.Controls.Add(this.studentDetailsPage);
            this.tabControl1.Controls.Add(this.notificationsPage);
            this.tabControl1.Controls.Add(this.reportsPage);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(796, 536);
            this.tabControl1.TabIndex = 0;
            //
            // introductionPage
            //
            this.introductionPage.Controls.Add(this.leftPaneHeaderText);
            this.introductionPage.Controls.Add(this.leftPaneIntroduction);
            this.introductionPage.Controls.Add(this.enableOLRBulletList);
            this.introductionPage.Controls.Add(this.enableOLRLHSFinalPara);
            this.introductionPage.Controls.Add(this.rightPaneMainHeaderText);
            this.introductionPage.Controls.Add(this.rightPaneSubHeader);
            this.introductionPage.Controls.Add(this.rightPaneSubText);
            this.introductionPage.Controls.Add(this.rightPaneConvincer);
            this.introductionPage.Controls.Add(this.ToggleOnlineReporting);
            this.introductionPage.Name = "introductionPage";
            this.introductionPage.Padding = new System.Windows.Forms.Padding(3);
            this.introductionPage.Text = "Getting Started";
            this.introductionPage.UseVisualStyleBackColor = true;
            //
            // leftPaneHeaderText
            //
            this.leftPaneHeaderText.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.leftPaneHeaderText.Location = new System.Drawing.Point(16, 16);
            this.leftPaneHeaderText.Name = "leftPaneHeaderText";
            this.leftPaneHeaderText.Size = new System.Drawing.Size(360, 24);
            //
            // leftPaneIntroduction
            //
            this.leftPaneIntroduction.Location = new System.Drawing.Point(16, 48);
            this.leftPaneIntroduction.Name = "leftPaneIntroduction";
            this.leftPaneIntroduction.Size = new System.Drawing.Size(360, 240);
            //
            // enableOLRBulletList
            //
            this.enableOLRBulletList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.enableOLRBulletList.Location = new System.Drawing.Point(16, 296);
            this.enableOLRBulletList.Name = "enableOLRBulletList";
            this.enableOLRBulletList.ReadOnly = true;
            this.enableOLRBulletList.Size = new System.Drawing.Size(360, 110);
            this.enableOLRBulletList.TabStop = false;
            //
            // enableOLRLHSFinalPara
            //
            this.enableOLRLHSFinalPara.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.enableOLRLHSFinalPara.Location = new System.Drawing.Point(16, 414);
            this.enableOLRLHSFinalPara.Name = "enableOLRLHSFinalPara";
            this.enableOLRLHSFinalPara.ReadOnly = true;
            this.enableOLRLHSFinalPara.Size = new System.Drawing.Size(360, 40);
            this.enableOLRLHSFinalPara.TabStop = false;
            this.enableOLRLHSFinalPara.Text = "To find out more, visit http://vendor.example/about-us/reporting";
            this.enableOLRLHSFinalPara.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.enableOLRLHSFinalPara_LinkClicked);
            //
            // rightPaneMainHeaderText
            //
            this.rightPaneMainHeaderText.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.rightPaneMainHeaderText.Location = new System.Drawing.Point(400, 16);
            this.rightPaneMainHeaderText.Name = "rightPaneMainHeaderText";
            this.rightPaneMainHeaderText.Size = new System.Drawing.Size(370, 24);
            //
            // rightPaneSubHeader
            //
            this.rightPaneSubHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.rightPaneSubHeader.Location = new System.Drawing.Point(400, 48);
            this.rightPaneSubHeader.Name = "rightPaneSubHeader";
            this.rightPaneSubHeader.Size = new System.Drawing.Size(370, 20);
            this.rightPaneSubHeader.Text = "Nothing to install";
            //
            // rightPaneSubText
            //
            this.rightPaneSubText.Location = new System.Drawing.Point(400, 72);
            this.rightPaneSubText.Name = "rightPaneSubText";
            this.rightPaneSubText.Size = new System.Drawing.Size(370, 60);
            this.rightPaneSubText.Text = "Online Reporting uses the data Talvenia already imports from SYMETRO. Switch it on, choose what to share on each tab and click Save.";
            //
            // rightPaneConvincer
            //
            this.rightPaneConvincer.Location = new System.Drawing.Point(400, 140);
            this.rightPaneConvincer.Name = "rightPaneConvincer";
            this.rightPaneConvincer.Size = new System.Drawing.Size(370, 150);
            //
            // ToggleOnlineReporting
            //
            this.ToggleOnlineReporting.Location = new System.Drawing.Point(400, 300);
            this.ToggleOnlineReporting.Name = "ToggleOnlineReporting";
            this.ToggleOnlineReporting.Size = new System.Drawing.Size(250, 36);
            this.ToggleOnlineReporting.TabIndex = 0;
            this.ToggleOnlineReporting.Text = "Switch ON Online Reporting";
            this.ToggleOnlineReporting.UseVisualStyleBackColor = true;
            this.ToggleOnlineReporting.Click += new System.EventHandler(this.ToggleOnlineReporting_Click);
            //
            // behaviourPage
            //
            this.behaviourPage.Controls.Add(this.behaviourParentsGroup);
            this.behaviourPage.Controls.Add(this.behaviourStudentsGroup);
            this.behaviourPage.Controls.Add(this.behaviourZeroPointIgnore);
            this.behaviourPage.Controls.Add(this.behaviourReadSinceLabel);
            this.behaviourPage.Controls.Add(this.behaviourReadSince);
            this.behaviourPage.Controls.Add(this.behaviourImportAllBehaviours);
            this.behaviourPage.Controls.Add(this.behaviourImportSelectedBehaviours);
            this.behaviourPage.Controls.Add(this.behaviourTypesLabel);
            this.behaviourPage.Controls.Add(this.behaviourTypes);
            this.behaviourPage.Name = "behaviourPage";
            this.behaviourPage.Padding = new System.Windows.Forms.Padding(3);
            this.behaviourPage.Text = "Behaviour";
            this.behaviourPage.UseVisualStyleBackColor = true;
            //
            // behaviourParentsGroup
            //
            this.behaviourParentsGroup.Controls.Add(this.behaviourBasicParents);
            this.behaviourParentsGroup.Controls.Add(this.behaviourRecordedByParents);
            this.behaviourParentsGroup.Controls.Add(this.behaviourLocationParents);
            this.behaviourParentsGroup.Controls.Add(this.behaviourCommentsParents);
            this.behaviourParentsGroup.Controls.Add(this.behaviourNotificationsParents);
            this.behaviourParentsGroup.Location = new System.Drawing.Point(16, 16);
            this.behaviourParentsGroup.Name = "behaviourParentsGroup";
            this.behaviourParentsGroup.Size = new System.Drawing.Size(240, 160);
            this.behaviourParentsGroup.Text = "Parents";
            //
            // behaviourBasicParents
            //
            this.behaviourBasicParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourEntriesAndPointsParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourBasicParents.Location = new System.Drawing.Point(12, 24);
            this.behaviourBasicParents.Name = "behaviourBasicParents";
            this.behaviourBasicParents.Size = new System.Drawing.Size(220, 22);
            this.behaviourBasicParents.Text = "Incidents and points";
            this.behaviourBasicParents.CheckedChanged += new System.EventHandler(this.behaviourBasicParents_CheckedChanged);
            //
            // behaviourRecordedByParents
            //
            this.behaviourRecordedByParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourRecordedByParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourRecordedByParents.Location = new System.Drawing.Point(12, 50);
            this.behaviourRecordedByParents.Name = "behaviourRecordedByParents";
            this.behaviourRecordedByParents.Size = new System.Drawing.Size(220, 22);
            this.behaviourRecordedByParents.Text = "Recorded by";
            //
            // behaviourLocationParents
            //
            this.behaviourLocationParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourLocationParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourLocationParents.Location = new System.Drawing.Point(12, 76);
            this.behaviourLocationParents.Name = "behaviourLocationParents";
            this.behaviourLocationParents.Size = new System.Drawing.Size(220, 22);
            this.behaviourLocationParents.Text = "Location";
            //
            // behaviourCommentsParents
            //
            this.behaviourCommentsParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourCommentParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourCommentsParents.Location = new System.Drawing.Point(12, 102);
            this.behaviourCommentsParents.Name = "behaviourCommentsParents";
            this.behaviourCommentsParents.Size = new System.Drawing.Size(220, 22);
            this.behaviourCommentsParents.Text = "Comments";
            //
            // behaviourNotificationsParents
            //
            this.behaviourNotificationsParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourNotificationsParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourNotificationsParents.Location = new System.Drawing.Point(12, 128);
            this.behaviourNotificationsParents.Name = "behaviourNotificationsParents";
            this.behaviourNotificationsParents.Size = new System.Drawing.Size(220, 22);
            this.behaviourNotificationsParents.Text = "Notifications";
            //
            // behaviourStudentsGroup
            //
            this.behaviourStudentsGroup.Controls.Add(this.behaviourBasicStudents);
            this.behaviourStudentsGroup.Controls.Add(this.behaviourRecordedByStudents);
            this.behaviourStudentsGroup.Controls.Add(this.behaviourLocationStudents);
            this.behaviourStudentsGroup.Controls.Add(this.behaviourCommentsStudents);
            this.behaviourStudentsGroup.Controls.Add(this.behaviourNotificationsStudents);
            this.behaviourStudentsGroup.Location = new System.Drawing.Point(270, 16);
            this.behaviourStudentsGroup.Name = "behaviourStudentsGroup";
            this.behaviourStudentsGroup.Size = new System.Drawing.Size(240, 160);
            this.behaviourStudentsGroup.Text = "Students";
            //
            // behaviourBasicStudents
            //
            this.behaviourBasicStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourEntriesAndPointsStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourBasicStudents.Location = new System.Drawing.Point(12, 24);
            this.behaviourBasicStudents.Name = "behaviourBasicStudents";
            this.behaviourBasicStudents.Size = new System.Drawing.Size(220, 22);
            this.behaviourBasicStudents.Text = "Incidents and points";
            this.behaviourBasicStudents.CheckedChanged += new System.EventHandler(this.BehaviourBasicStudents_CheckedChanged);
            //
            // behaviourRecordedByStudents
            //
            this.behaviourRecordedByStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourRecordedByStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourRecordedByStudents.Location = new System.Drawing.Point(12, 50);
            this.behaviourRecordedByStudents.Name = "behaviourRecordedByStudents";
            this.behaviourRecordedByStudents.Size = new System.Drawing.Size(220, 22);
            this.behaviourRecordedByStudents.Text = "Recorded by";
            //
            // behaviourLocationStudents
            //
            this.behaviourLocationStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourLocationStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourLocationStudents.Location = new System.Drawing.Point(12, 76);
            this.behaviourLocationStudents.Name = "behaviourLocationStudents";
            this.behaviourLocationStudents.Size = new System.Drawing.Size(220, 22);
            this.behaviourLocationStudents.Text = "Location";
            //
            // behaviourCommentsStudents
            //
            this.behaviourCommentsStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourCommentStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourCommentsStudents.Location = new System.Drawing.Point(12, 102);
            this.behaviourCommentsStudents.Name = "behaviourCommentsStudents";
            this.behaviourCommentsStudents.Size = new System.Drawing.Size(220, 22);
            this.behaviourCommentsStudents.Text = "Comments";
            //
            // behaviourNotificationsStudents
            //
            this.behaviourNotificationsStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourNotificationsStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourNotificationsStudents.Location = new System.Drawing.Point(12, 128);
            this.behaviourNotificationsStudents.Name = "behaviourNotificationsStudents";
            this.behaviourNotificationsStudents.Size = new System.Drawing.Size(220, 22);
            this.behaviourNotificationsStudents.Text = "Notifications";
            //
            // behaviourZeroPointIgnore
            //
            this.behaviourZeroPointIgnore.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourEntriesIgnoreZeroBP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourZeroPointIgnore.Location = new System.Drawing.Point(16, 190);
            this.behaviourZeroPointIgnore.Name = "behaviourZeroPointIgnore";
            this.behaviourZeroPointIgnore.Size = new System.Drawing.Size(300, 22);
            this.behaviourZeroPointIgnore.Text = "Leave out incidents with no points";
            //
            // behaviourReadSinceLabel
            //
            this.behaviourReadSinceLabel.Location = new System.Drawing.Point(16, 224);
            this.behaviourReadSinceLabel.Name = "behaviourReadSinceLabel";
            this.behaviourReadSinceLabel.Size = new System.Drawing.Size(200, 20);
            this.behaviourReadSinceLabel.Text = "Read incidents recorded since";
            //
            // behaviourReadSince
            //
            this.behaviourReadSince.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportingToParentsBindingSource, "BehaviourEarliestDateToRead", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourReadSince.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.behaviourReadSince.Location = new System.Drawing.Point(220, 220);
            this.behaviourReadSince.Name = "behaviourReadSince";
            this.behaviourReadSince.Size = new System.Drawing.Size(150, 20);
            //
            // behaviourImportAllBehaviours
            //
            this.behaviourImportAllBehaviours.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "BehaviourImportAllTypes", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourImportAllBehaviours.Location = new System.Drawing.Point(16, 256);
            this.behaviourImportAllBehaviours.Name = "behaviourImportAllBehaviours";
            this.behaviourImportAllBehaviours.Size = new System.Drawing.Size(300, 22);
            this.behaviourImportAllBehaviours.Text = "Import all behaviour types";
            this.behaviourImportAllBehaviours.CheckedChanged += new System.EventHandler(this.behaviourImportAllBehaviours_CheckedChanged);
            //
            // behaviourImportSelectedBehaviours
            //
            this.behaviourImportSelectedBehaviours.Location = new System.Drawing.Point(16, 282);
            this.behaviourImportSelectedBehaviours.Name = "behaviourImportSelectedBehaviours";
            this.behaviourImportSelectedBehaviours.Size = new System.Drawing.Size(300, 22);
            this.behaviourImportSelectedBehaviours.Text = "Import only the types ticked in the list";
            //
            // behaviourTypesLabel
            //
            this.behaviourTypesLabel.Location = new System.Drawing.Point(530, 6);
            this.behaviourTypesLabel.Name = "behaviourTypesLabel";
            this.behaviourTypesLabel.Size = new System.Drawing.Size(240, 16);
            this.behaviourTypesLabel.Text = "Behaviour types";
            //
            // behaviourTypes
            //
            this.behaviourTypes.CheckOnClick = true;
            this.behaviourTypes.Location = new System.Drawing.Point(530, 24);
            this.behaviourTypes.Name = "behaviourTypes";
            this.behaviourTypes.Size = new System.Drawing.Size(240, 454);
            //
            // achievementPage
            //
            this.achievementPage.Controls.Add(this.achievementParentsGroup);
            this.achievementPage.Controls.Add(this.achievementStudentsGroup);
            this.achievementPage.Controls.Add(this.achievementReadSinceLabel);
            this.achievementPage.Controls.Add(this.achievementReadSince);
            this.achievementPage.Controls.Add(this.achievementImportAllAchievements);
            this.achievementPage.Controls.Add(this.achievementImportSelectedAchievementTypes);
            this.achievementPage.Controls.Add(this.achievementTypesLabel);
            this.achievementPage.Controls.Add(this.achievementTypes);
            this.achievementPage.Name = "achievementPage";
            this.achievementPage.Padding = new System.Windows.Forms.Padding(3);
            this.achievementPage.Text = "Achievements";
            this.achievementPage.UseVisualStyleBackColor = true;
            //
            // achievementParentsGroup
            //
            this.achievementParentsGroup.Controls.Add(this.achievementBasicParents);
            this.achievementParentsGroup.Controls.Add(this.achievementRecordedByParents);
            this.achievementParentsGroup.Controls.Add(this.achievementLocationParents);
            this.achievementParentsGroup.Controls.Add(this.achievementCommentsParents);
            this.achievementParentsGroup.Controls.Add(this.achievementNotificationsParents);
            this.achievementParentsGroup.Location = new System.Drawing.Point(16, 16);
            this.achievementParentsGroup.Name = "achievementParentsGroup";
            this.achievementParentsGroup.Size = new System.Drawing.Size(240, 160);
            this.achievementParentsGroup.Text = "Parents";
            //
            // achievementBasicParents
            //
            this.achievementBasicParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementEntriesAndPointsParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementBasicParents.Location = new System.Drawing.Point(12, 24);
            this.achievementBasicParents.Name = "achievementBasicParents";
            this.achievementBasicParents.Size = new System.Drawing.Size(220, 22);
            this.achievementBasicParents.Text = "Achievements and points";
            this.achievementBasicParents.CheckedChanged += new System.EventHandler(this.achievementBasicParents_CheckedChanged);
            //
            // achievementRecordedByParents
            //
            this.achievementRecordedByParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementRecordedByParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementRecordedByParents.Location = new System.Drawing.Point(12, 50);
            this.achievementRecordedByParents.Name = "achievementRecordedByParents";
            this.achievementRecordedByParents.Size = new System.Drawing.Size(220, 22);
            this.achievementRecordedByParents.Text = "Recorded by";
            //
            // achievementLocationParents
            //
            this.achievementLocationParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementLocationParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementLocationParents.Location = new System.Drawing.Point(12, 76);
            this.achievementLocationParents.Name = "achievementLocationParents";
            this.achievementLocationParents.Size = new System.Drawing.Size(220, 22);
            this.achievementLocationParents.Text = "Location";
            //
            // achievementCommentsParents
            //
            this.achievementCommentsParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementCommentParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementCommentsParents.Location = new System.Drawing.Point(12, 102);
            this.achievementCommentsParents.Name = "achievementCommentsParents";
            this.achievementCommentsParents.Size = new System.Drawing.Size(220, 22);
            this.achievementCommentsParents.Text = "Comments";
            //
            // achievementNotificationsParents
            //
            this.achievementNotificationsParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementNotificationsParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementNotificationsParents.Location = new System.Drawing.Point(12, 128);
            this.achievementNotificationsParents.Name = "achievementNotificationsParents";
            this.achievementNotificationsParents.Size = new System.Drawing.Size(220, 22);
            this.achievementNotificationsParents.Text = "Notifications";
            //
            // achievementStudentsGroup
            //
            this.achievementStudentsGroup.Controls.Add(this.achievementBasicStudents);
            this.achievementStudentsGroup.Controls.Add(this.achievementRecordedByStudents);
            this.achievementStudentsGroup.Controls.Add(this.achievementLocationStudents);
            this.achievementStudentsGroup.Controls.Add(this.achievementCommentsStudents);
            this.achievementStudentsGroup.Controls.Add(this.achievementNotificationsStudents);
            this.achievementStudentsGroup.Location = new System.Drawing.Point(270, 16);
            this.achievementStudentsGroup.Name = "achievementStudentsGroup";
            this.achievementStudentsGroup.Size = new System.Drawing.Size(240, 160);
            this.achievementStudentsGroup.Text = "Students";
            //
            // achievementBasicStudents
            //
            this.achievementBasicStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementEntriesAndPointsStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementBasicStudents.Location = new System.Drawing.Point(12, 24);
            this.achievementBasicStudents.Name = "achievementBasicStudents";
            this.achievementBasicStudents.Size = new System.Drawing.Size(220, 22);
            this.achievementBasicStudents.Text = "Achievements and points";
            this.achievementBasicStudents.CheckedChanged += new System.EventHandler(this.achievementBasicStudents_CheckedChanged);
            //
            // achievementRecordedByStudents
            //
            this.achievementRecordedByStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementRecordedByStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementRecordedByStudents.Location = new System.Drawing.Point(12, 50);
            this.achievementRecordedByStudents.Name = "achievementRecordedByStudents";
            this.achievementRecordedByStudents.Size = new System.Drawing.Size(220, 22);
            this.achievementRecordedByStudents.Text = "Recorded by";
            //
            // achievementLocationStudents
            //
            this.achievementLocationStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementLocationStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementLocationStudents.Location = new System.Drawing.Point(12, 76);
            this.achievementLocationStudents.Name = "achievementLocationStudents";
            this.achievementLocationStudents.Size = new System.Drawing.Size(220, 22);
            this.achievementLocationStudents.Text = "Location";
            //
            // achievementCommentsStudents
            //
            this.achievementCommentsStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementCommentStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementCommentsStudents.Location = new System.Drawing.Point(12, 102);
            this.achievementCommentsStudents.Name = "achievementCommentsStudents";
            this.achievementCommentsStudents.Size = new System.Drawing.Size(220, 22);
            this.achievementCommentsStudents.Text = "Comments";
            //
            // achievementNotificationsStudents
            //
            this.achievementNotificationsStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementNotificationsStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementNotificationsStudents.Location = new System.Drawing.Point(12, 128);
            this.achievementNotificationsStudents.Name = "achievementNotificationsStudents";
            this.achievementNotificationsStudents.Size = new System.Drawing.Size(220, 22);
            this.achievementNotificationsStudents.Text = "Notifications";
            //
            // achievementReadSinceLabel
            //
            this.achievementReadSinceLabel.Location = new System.Drawing.Point(16, 194);
            this.achievementReadSinceLabel.Name = "achievementReadSinceLabel";
            this.achievementReadSinceLabel.Size = new System.Drawing.Size(200, 20);
            this.achievementReadSinceLabel.Text = "Read achievements recorded since";
            //
            // achievementReadSince
            //
            this.achievementReadSince.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportingToParentsBindingSource, "AchievementEarliestDateToRead", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementReadSince.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.achievementReadSince.Location = new System.Drawing.Point(220, 190);
            this.achievementReadSince.Name = "achievementReadSince";
            this.achievementReadSince.Size = new System.Drawing.Size(150, 20);
            //
            // achievementImportAllAchievements
            //
            this.achievementImportAllAchievements.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AchievementImportAllTypes", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementImportAllAchievements.Location = new System.Drawing.Point(16, 226);
            this.achievementImportAllAchievements.Name = "achievementImportAllAchievements";
            this.achievementImportAllAchievements.Size = new System.Drawing.Size(300, 22);
            this.achievementImportAllAchievements.Text = "Import all achievement types";
            this.achievementImportAllAchievements.CheckedChanged += new System.EventHandler(this.achievementImportAllAchievements_CheckedChanged);
            //
            // achievementImportSelectedAchievementTypes
            //
            this.achievementImportSelectedAchievementTypes.Location = new System.Drawing.Point(16, 252);
            this.achievementImportSelectedAchievementTypes.Name = "achievementImportSelectedAchievementTypes";
            this.achievementImportSelectedAchievementTypes.Size = new System.Drawing.Size(300, 22);
            this.achievementImportSelectedAchievementTypes.Text = "Import only the types ticked in the list";
            //
            // achievementTypesLabel
            //
            this.achievementTypesLabel.Location = new System.Drawing.Point(530, 6);
            this.achievementTypesLabel.Name = "achievementTypesLabel";
            this.achievementTypesLabel.Size = new System.Drawing.Size(240, 16);
            this.achievementTypesLabel.Text = "Achievement types";
            //
            // achievementTypes
            //
            this.achievementTypes.CheckOnClick = true;
            this.achievementTypes.Location = new System.Drawing.Point(530, 24);
            this.achievementTypes.Name = "achievementTypes";
            this.achievementTypes.Size = new System.Drawing.Size(240, 454);
            //
            // assessmentPage
            //
            this.assessmentPage.Controls.Add(this.assessmentMarksheetParents);
            this.assessmentPage.Controls.Add(this.assessmentMarksheetStudents);
            this.assessmentPage.Controls.Add(this.assessmentNotificationsGradeParents);
            this.assessmentPage.Controls.Add(this.assessmentNotificationsGradeStudents);
            this.assessmentPage.Controls.Add(this.assessmentNotificationWhenLabel);
            this.assessmentPage.Controls.Add(this.assessmentNotificationWhen);
            this.assessmentPage.Controls.Add(this.assessmentUpdateMarksheetsOnImport);
            this.assessmentPage.Controls.Add(this.assessmentDontUpdateMarksheets);
            this.assessmentPage.Controls.Add(this.assessmentReadSinceLabel);
            this.assessmentPage.Controls.Add(this.assessmentReadSince);
            this.assessmentPage.Controls.Add(this.assessmentMarksheetsLabel);
            this.assessmentPage.Controls.Add(this.assessmentMarksheetsToReadFromSymetro);
            this.assessmentPage.Name = "assessmentPage";
            this.assessmentPage.Padding = new System.Windows.Forms.Padding(3);
            this.assessmentPage.Text = "Assessment";
            this.assessmentPage.UseVisualStyleBackColor = true;
            //
            // assessmentMarksheetParents
            //
            this.assessmentMarksheetParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AssessmentMarksheetAndResultsParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.assessmentMarksheetParents.Location = new System.Drawing.Point(16, 16);
            this.assessmentMarksheetParents.Name = "assessmentMarksheetParents";
            this.assessmentMarksheetParents.Size = new System.Drawing.Size(400, 22);
            this.assessmentMarksheetParents.Text = "Share marksheets and results with parents";
            //
            // assessmentMarksheetStudents
            //
            this.assessmentMarksheetStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AssessmentMarksheetAndResultsStudent", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.assessmentMarksheetStudents.Location = new System.Drawing.Point(16, 42);
            this.assessmentMarksheetStudents.Name = "assessmentMarksheetStudents";
            this.assessmentMarksheetStudents.Size = new System.Drawing.Size(400, 22);
            this.assessmentMarksheetStudents.Text = "Share marksheets and results with students";
            //
            // assessmentNotificationsGradeParents
            //
            this.assessmentNotificationsGradeParents.Location = new System.Drawing.Point(16, 80);
            this.assessmentNotificationsGradeParents.Name = "assessmentNotificationsGradeParents";
            this.assessmentNotificationsGradeParents.Size = new System.Drawing.Size(400, 22);
            this.assessmentNotificationsGradeParents.Text = "Notify parents about grades";
            this.assessmentNotificationsGradeParents.CheckedChanged += new System.EventHandler(this.assessmentNotificationsGradeParents_CheckedChanged);
            //
            // assessmentNotificationsGradeStudents
            //
            this.assessmentNotificationsGradeStudents.Location = new System.Drawing.Point(16, 106);
            this.assessmentNotificationsGradeStudents.Name = "assessmentNotificationsGradeStudents";
            this.assessmentNotificationsGradeStudents.Size = new System.Drawing.Size(400, 22);
            this.assessmentNotificationsGradeStudents.Text = "Notify students about grades";
            this.assessmentNotificationsGradeStudents.CheckedChanged += new System.EventHandler(this.assessmentNotificationsGradeStudents_CheckedChanged);
            //
            // assessmentNotificationWhenLabel
            //
            this.assessmentNotificationWhenLabel.Location = new System.Drawing.Point(16, 140);
            this.assessmentNotificationWhenLabel.Name = "assessmentNotificationWhenLabel";
            this.assessmentNotificationWhenLabel.Size = new System.Drawing.Size(180, 20);
            this.assessmentNotificationWhenLabel.Text = "Send a notification when";
            //
            // assessmentNotificationWhen
            //
            this.assessmentNotificationWhen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.assessmentNotificationWhen.Items.AddRange(new object[] {
            "A grade is entered or changed",
            "A grade is entered",
            "A grade is changed"});
            this.assessmentNotificationWhen.Location = new System.Drawing.Point(200, 136);
            this.assessmentNotificationWhen.Name = "assessmentNotificationWhen";
            this.assessmentNotificationWhen.Size = new System.Drawing.Size(216, 21);
            //
            // assessmentUpdateMarksheetsOnImport
            //
            this.assessmentUpdateMarksheetsOnImport.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AssessmentUpdateMarksheetsOnImport", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.assessmentUpdateMarksheetsOnImport.Location = new System.Drawing.Point(16, 178);
            this.assessmentUpdateMarksheetsOnImport.Name = "assessmentUpdateMarksheetsOnImport";
            this.assessmentUpdateMarksheetsOnImport.Size = new System.Drawing.Size(400, 22);
            this.assessmentUpdateMarksheetsOnImport.Text = "Update the marksheets ticked in the list on every import";
            //
            // assessmentDontUpdateMarksheets
            //
            this.assessmentDontUpdateMarksheets.Location = new System.Drawing.Point(16, 204);
            this.assessmentDontUpdateMarksheets.Name = "assessmentDontUpdateMarksheets";
            this.assessmentDontUpdateMarksheets.Size = new System.Drawing.Size(400, 22);
            this.assessmentDontUpdateMarksheets.Text = "Don't update marksheets on import";
            //
            // assessmentReadSinceLabel
            //
            this.assessmentReadSinceLabel.Location = new System.Drawing.Point(16, 242);
            this.assessmentReadSinceLabel.Name = "assessmentReadSinceLabel";
            this.assessmentReadSinceLabel.Size = new System.Drawing.Size(180, 20);
            this.assessmentReadSinceLabel.Text = "Read results entered since";
            //
            // assessmentReadSince
            //
            this.assessmentReadSince.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.reportingToParentsBindingSource, "AssessmentMarksheetsEarliestDateToRead", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.assessmentReadSince.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.assessmentReadSince.Location = new System.Drawing.Point(200, 238);
            this.assessmentReadSince.Name = "assessmentReadSince";
            this.assessmentReadSince.Size = new System.Drawing.Size(150, 20);
            //
            // assessmentMarksheetsLabel
            //
            this.assessmentMarksheetsLabel.Location = new System.Drawing.Point(450, 6);
            this.assessmentMarksheetsLabel.Name = "assessmentMarksheetsLabel";
            this.assessmentMarksheetsLabel.Size = new System.Drawing.Size(320, 16);
            this.assessmentMarksheetsLabel.Text = "Marksheets to read from SYMETRO";
            //
            // assessmentMarksheetsToReadFromSymetro
            //
            this.assessmentMarksheetsToReadFromSymetro.CheckOnClick = true;
            this.assessmentMarksheetsToReadFromSymetro.Location = new System.Drawing.Point(450, 24);
            this.assessmentMarksheetsToReadFromSymetro.Name = "assessmentMarksheetsToReadFromSymetro";
            this.assessmentMarksheetsToReadFromSymetro.Size = new System.Drawing.Size(320, 454);
            //
            // schoolDetailsPage
            //
            this.schoolDetailsPage.Controls.Add(this.schoolDetailsParents);
            this.schoolDetailsPage.Controls.Add(this.schoolDetailsStudents);
            this.schoolDetailsPage.Controls.Add(this.schoolDetailsStaff);
            this.schoolDetailsPage.Controls.Add(this.schoolDetailsWebsiteURLLabel);
            this.schoolDetailsPage.Controls.Add(this.schoolDetailsWebsiteURL);
            this.schoolDetailsPage.Controls.Add(this.schoolDetailsDescriptionLabel);
            this.schoolDetailsPage.Controls.Add(this.schoolDetailsDescription);
            this.schoolDetailsPage.Name = "schoolDetailsPage";
            this.schoolDetailsPage.Padding = new System.Windows.Forms.Padding(3);
            this.schoolDetailsPage.Text = "School Details";
            this.schoolDetailsPage.UseVisualStyleBackColor = true;
            //
            // schoolDetailsParents
            //
            this.schoolDetailsParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "SchoolDetailsParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.schoolDetailsParents.Location = new System.Drawing.Point(16, 16);
            this.schoolDetailsParents.Name = "schoolDetailsParents";
            this.schoolDetailsParents.Size = new System.Drawing.Size(300, 22);
            this.schoolDetailsParents.Text = "Show the school's details to parents";
            //
            // schoolDetailsStudents
            //
            this.schoolDetailsStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "SchoolDetailsStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.schoolDetailsStudents.Location = new System.Drawing.Point(16, 42);
            this.schoolDetailsStudents.Name = "schoolDetailsStudents";
            this.schoolDetailsStudents.Size = new System.Drawing.Size(300, 22);
            this.schoolDetailsStudents.Text = "Show the school's details to students";
            //
            // schoolDetailsStaff
            //
            this.schoolDetailsStaff.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "SchoolDetailsStaff", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.schoolDetailsStaff.Location = new System.Drawing.Point(16, 68);
            this.schoolDetailsStaff.Name = "schoolDetailsStaff";
            this.schoolDetailsStaff.Size = new System.Drawing.Size(300, 22);
            this.schoolDetailsStaff.Text = "Show the school's details to staff";
            //
            // schoolDetailsWebsiteURLLabel
            //
            this.schoolDetailsWebsiteURLLabel.Location = new System.Drawing.Point(16, 108);
            this.schoolDetailsWebsiteURLLabel.Name = "schoolDetailsWebsiteURLLabel";
            this.schoolDetailsWebsiteURLLabel.Size = new System.Drawing.Size(300, 18);
            this.schoolDetailsWebsiteURLLabel.Text = "Website address";
            //
            // schoolDetailsWebsiteURL
            //
            this.schoolDetailsWebsiteURL.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.reportingToParentsBindingSource, "SchoolDetailsWebsiteURL", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.schoolDetailsWebsiteURL.Location = new System.Drawing.Point(16, 128);
            this.schoolDetailsWebsiteURL.Name = "schoolDetailsWebsiteURL";
            this.schoolDetailsWebsiteURL.Size = new System.Drawing.Size(500, 20);
            //
            // schoolDetailsDescriptionLabel
            //
            this.schoolDetailsDescriptionLabel.Location = new System.Drawing.Point(16, 162);
            this.schoolDetailsDescriptionLabel.Name = "schoolDetailsDescriptionLabel";
            this.schoolDetailsDescriptionLabel.Size = new System.Drawing.Size(300, 18);
            this.schoolDetailsDescriptionLabel.Text = "Description";
            //
            // schoolDetailsDescription
            //
            this.schoolDetailsDescription.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.reportingToParentsBindingSource, "SchoolDetailsDescription", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.schoolDetailsDescription.Location = new System.Drawing.Point(16, 182);
            this.schoolDetailsDescription.Multiline = true;
            this.schoolDetailsDescription.Name = "schoolDetailsDescription";
            this.schoolDetailsDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.schoolDetailsDescription.Size = new System.Drawing.Size(500, 200);
            //
            // studentDetailsPage
            //
            this.studentDetailsPage.Controls.Add(this.studentDetailsBasicLabel);
            this.studentDetailsPage.Controls.Add(this.studentDetailsBasicParents);
            this.studentDetailsPage.Controls.Add(this.studentDetailsRelationshipsLabel);
            this.studentDetailsPage.Controls.Add(this.studentDetailsRelationshipsParents);
            this.studentDetailsPage.Controls.Add(this.aboutMeLabel);
            this.studentDetailsPage.Controls.Add(this.aboutMeParents);
            this.studentDetailsPage.Controls.Add(this.aboutMeStudents);
            this.studentDetailsPage.Controls.Add(this.aboutMeStaff);
            this.studentDetailsPage.Controls.Add(this.attendanceLabel);
            this.studentDetailsPage.Controls.Add(this.attendanceParents);
            this.studentDetailsPage.Controls.Add(this.attendanceStudents);
            this.studentDetailsPage.Controls.Add(this.curriculumTimetableLabel);
            this.studentDetailsPage.Controls.Add(this.curriculumTimetableParents);
            this.studentDetailsPage.Controls.Add(this.curriculumTimetableStudents);
            this.studentDetailsPage.Controls.Add(this.curriculumTimetableStaff);
            this.studentDetailsPage.Controls.Add(this.pupilPremiumLabel);
            this.studentDetailsPage.Controls.Add(this.pupilPremiumParents);
            this.studentDetailsPage.Controls.Add(this.paymentsLabel);
            this.studentDetailsPage.Controls.Add(this.paymentsParents);
            this.studentDetailsPage.Controls.Add(this.paymentsStaff);
            this.studentDetailsPage.Controls.Add(this.dinnerMoneyLabel);
            this.studentDetailsPage.Controls.Add(this.dinnerMoneyEnabled);
            this.studentDetailsPage.Name = "studentDetailsPage";
            this.studentDetailsPage.Padding = new System.Windows.Forms.Padding(3);
            this.studentDetailsPage.Text = "Student Details";
            this.studentDetailsPage.UseVisualStyleBackColor = true;
            //
            // studentDetailsBasicLabel
            //
            this.studentDetailsBasicLabel.Location = new System.Drawing.Point(16, 20);
            this.studentDetailsBasicLabel.Name = "studentDetailsBasicLabel";
            this.studentDetailsBasicLabel.Size = new System.Drawing.Size(200, 18);
            this.studentDetailsBasicLabel.Text = "Basic student details";
            //
            // studentDetailsBasicParents
            //
            this.studentDetailsBasicParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "StudentDetailsBasicParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.studentDetailsBasicParents.Location = new System.Drawing.Point(230, 16);
            this.studentDetailsBasicParents.Name = "studentDetailsBasicParents";
            this.studentDetailsBasicParents.Size = new System.Drawing.Size(90, 22);
            this.studentDetailsBasicParents.Text = "Parents";
            this.studentDetailsBasicParents.CheckedChanged += new System.EventHandler(this.studentDetailsBasicParents_CheckedChanged);
            //
            // studentDetailsRelationshipsLabel
            //
            this.studentDetailsRelationshipsLabel.Location = new System.Drawing.Point(16, 48);
            this.studentDetailsRelationshipsLabel.Name = "studentDetailsRelationshipsLabel";
            this.studentDetailsRelationshipsLabel.Size = new System.Drawing.Size(200, 18);
            this.studentDetailsRelationshipsLabel.Text = "Family and contacts";
            //
            // studentDetailsRelationshipsParents
            //
            this.studentDetailsRelationshipsParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "StudentDetailsRelationshipsParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.studentDetailsRelationshipsParents.Location = new System.Drawing.Point(230, 44);
            this.studentDetailsRelationshipsParents.Name = "studentDetailsRelationshipsParents";
            this.studentDetailsRelationshipsParents.Size = new System.Drawing.Size(90, 22);
            this.studentDetailsRelationshipsParents.Text = "Parents";
            //
            // aboutMeLabel
            //
            this.aboutMeLabel.Location = new System.Drawing.Point(16, 76);
            this.aboutMeLabel.Name = "aboutMeLabel";
            this.aboutMeLabel.Size = new System.Drawing.Size(200, 18);
            this.aboutMeLabel.Text = "About me";
            //
            // aboutMeParents
            //
            this.aboutMeParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AboutMeParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.aboutMeParents.Location = new System.Drawing.Point(230, 72);
            this.aboutMeParents.Name = "aboutMeParents";
            this.aboutMeParents.Size = new System.Drawing.Size(90, 22);
            this.aboutMeParents.Text = "Parents";
            //
            // aboutMeStudents
            //
            this.aboutMeStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AboutMeStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.aboutMeStudents.Location = new System.Drawing.Point(330, 72);
            this.aboutMeStudents.Name = "aboutMeStudents";
            this.aboutMeStudents.Size = new System.Drawing.Size(90, 22);
            this.aboutMeStudents.Text = "Students";
            //
            // aboutMeStaff
            //
            this.aboutMeStaff.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AboutMeStaff", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.aboutMeStaff.Location = new System.Drawing.Point(430, 72);
            this.aboutMeStaff.Name = "aboutMeStaff";
            this.aboutMeStaff.Size = new System.Drawing.Size(90, 22);
            this.aboutMeStaff.Text = "Staff";
            //
            // attendanceLabel
            //
            this.attendanceLabel.Location = new System.Drawing.Point(16, 104);
            this.attendanceLabel.Name = "attendanceLabel";
            this.attendanceLabel.Size = new System.Drawing.Size(200, 18);
            this.attendanceLabel.Text = "Attendance";
            //
            // attendanceParents
            //
            this.attendanceParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AttendanceParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.attendanceParents.Location = new System.Drawing.Point(230, 100);
            this.attendanceParents.Name = "attendanceParents";
            this.attendanceParents.Size = new System.Drawing.Size(90, 22);
            this.attendanceParents.Text = "Parents";
            //
            // attendanceStudents
            //
            this.attendanceStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "AttendanceStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.attendanceStudents.Location = new System.Drawing.Point(330, 100);
            this.attendanceStudents.Name = "attendanceStudents";
            this.attendanceStudents.Size = new System.Drawing.Size(90, 22);
            this.attendanceStudents.Text = "Students";
            //
            // curriculumTimetableLabel
            //
            this.curriculumTimetableLabel.Location = new System.Drawing.Point(16, 132);
            this.curriculumTimetableLabel.Name = "curriculumTimetableLabel";
            this.curriculumTimetableLabel.Size = new System.Drawing.Size(200, 18);
            this.curriculumTimetableLabel.Text = "Timetable";
            //
            // curriculumTimetableParents
            //
            this.curriculumTimetableParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "CurriculumTimetableParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.curriculumTimetableParents.Location = new System.Drawing.Point(230, 128);
            this.curriculumTimetableParents.Name = "curriculumTimetableParents";
            this.curriculumTimetableParents.Size = new System.Drawing.Size(90, 22);
            this.curriculumTimetableParents.Text = "Parents";
            //
            // curriculumTimetableStudents
            //
            this.curriculumTimetableStudents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "CurriculumTimetableStudents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.curriculumTimetableStudents.Location = new System.Drawing.Point(330, 128);
            this.curriculumTimetableStudents.Name = "curriculumTimetableStudents";
            this.curriculumTimetableStudents.Size = new System.Drawing.Size(90, 22);
            this.curriculumTimetableStudents.Text = "Students";
            //
            // curriculumTimetableStaff
            //
            this.curriculumTimetableStaff.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "CurriculumTimetableStaff", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.curriculumTimetableStaff.Location = new System.Drawing.Point(430, 128);
            this.curriculumTimetableStaff.Name = "curriculumTimetableStaff";
            this.curriculumTimetableStaff.Size = new System.Drawing.Size(90, 22);
            this.curriculumTimetableStaff.Text = "Staff";
            //
            // pupilPremiumLabel
            //
            this.pupilPremiumLabel.Location = new System.Drawing.Point(16, 160);
            this.pupilPremiumLabel.Name = "pupilPremiumLabel";
            this.pupilPremiumLabel.Size = new System.Drawing.Size(200, 18);
            this.pupilPremiumLabel.Text = "Pupil Premium survey";
            //
            // pupilPremiumParents
            //
            this.pupilPremiumParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "PupilPremiumParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.pupilPremiumParents.Location = new System.Drawing.Point(230, 156);
            this.pupilPremiumParents.Name = "pupilPremiumParents";
            this.pupilPremiumParents.Size = new System.Drawing.Size(90, 22);
            this.pupilPremiumParents.Text = "Parents";
            //
            // paymentsLabel
            //
            this.paymentsLabel.Location = new System.Drawing.Point(16, 188);
            this.paymentsLabel.Name = "paymentsLabel";
            this.paymentsLabel.Size = new System.Drawing.Size(200, 18);
            this.paymentsLabel.Text = "Payments";
            //
            // paymentsParents
            //
            this.paymentsParents.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "PaymentsParents", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.paymentsParents.Location = new System.Drawing.Point(230, 184);
            this.paymentsParents.Name = "paymentsParents";
            this.paymentsParents.Size = new System.Drawing.Size(90, 22);
            this.paymentsParents.Text = "Parents";
            //
            // paymentsStaff
            //
            this.paymentsStaff.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "PaymentsStaff", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.paymentsStaff.Location = new System.Drawing.Point(430, 184);
            this.paymentsStaff.Name = "paymentsStaff";
            this.paymentsStaff.Size = new System.Drawing.Size(90, 22);
            this.paymentsStaff.Text = "Staff";
            //
            // dinnerMoneyLabel
            //
            this.dinnerMoneyLabel.Location = new System.Drawing.Point(16, 216);
            this.dinnerMoneyLabel.Name = "dinnerMoneyLabel";
            this.dinnerMoneyLabel.Size = new System.Drawing.Size(200, 18);
            this.dinnerMoneyLabel.Text = "Dinner money";
            //
            // dinnerMoneyEnabled
            //
            this.dinnerMoneyEnabled.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.reportingToParentsBindingSource, "DinnerMoneyEnabled", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.dinnerMoneyEnabled.Location = new System.Drawing.Point(230, 212);
            this.dinnerMoneyEnabled.Name = "dinnerMoneyEnabled";
            this.dinnerMoneyEnabled.Size = new System.Drawing.Size(90, 22);
            this.dinnerMoneyEnabled.Text = "On";
            //
            // notificationsPage
            //
            this.notificationsPage.Controls.Add(this.notificationRouteLabel);
            this.notificationsPage.Controls.Add(this.comboBox1);
            this.notificationsPage.Controls.Add(this.appTextLabel);
            this.notificationsPage.Controls.Add(this.smsTextLabel);
            this.notificationsPage.Controls.Add(this.behaviourNotificationTextLabel);
            this.notificationsPage.Controls.Add(this.behaviourAppNotificationText);
            this.notificationsPage.Controls.Add(this.behaviourSmsNotificationText);
            this.notificationsPage.Controls.Add(this.achievementNotificationTextLabel);
            this.notificationsPage.Controls.Add(this.achievementAppNotificationText);
            this.notificationsPage.Controls.Add(this.achievementSmsNotificationText);
            this.notificationsPage.Controls.Add(this.assessmentNotificationTextLabel);
            this.notificationsPage.Controls.Add(this.assessmentAppNotificationText);
            this.notificationsPage.Controls.Add(this.assessmentSmsNotificationText);
            this.notificationsPage.Name = "notificationsPage";
            this.notificationsPage.Padding = new System.Windows.Forms.Padding(3);
            this.notificationsPage.Text = "Notifications";
            this.notificationsPage.UseVisualStyleBackColor = true;
            //
            // notificationRouteLabel
            //
            this.notificationRouteLabel.Location = new System.Drawing.Point(16, 20);
            this.notificationRouteLabel.Name = "notificationRouteLabel";
            this.notificationRouteLabel.Size = new System.Drawing.Size(160, 18);
            this.notificationRouteLabel.Text = "Send notifications by";
            //
            // comboBox1
            //
            this.comboBox1.DisplayMember = "Description";
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(180, 16);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(160, 21);
            this.comboBox1.ValueMember = "Id";
            //
            // appTextLabel
            //
            this.appTextLabel.Location = new System.Drawing.Point(120, 56);
            this.appTextLabel.Name = "appTextLabel";
            this.appTextLabel.Size = new System.Drawing.Size(320, 18);
            this.appTextLabel.Text = "App message";
            //
            // smsTextLabel
            //
            this.smsTextLabel.Location = new System.Drawing.Point(450, 56);
            this.smsTextLabel.Name = "smsTextLabel";
            this.smsTextLabel.Size = new System.Drawing.Size(320, 18);
            this.smsTextLabel.Text = "Text message (SMS)";
            //
            // behaviourNotificationTextLabel
            //
            this.behaviourNotificationTextLabel.Location = new System.Drawing.Point(16, 80);
            this.behaviourNotificationTextLabel.Name = "behaviourNotificationTextLabel";
            this.behaviourNotificationTextLabel.Size = new System.Drawing.Size(100, 18);
            this.behaviourNotificationTextLabel.Text = "Behaviour";
            //
            // behaviourAppNotificationText
            //
            this.behaviourAppNotificationText.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.reportingToParentsBindingSource, "BehaviourNotificationAppDefaultText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourAppNotificationText.Location = new System.Drawing.Point(120, 78);
            this.behaviourAppNotificationText.Multiline = true;
            this.behaviourAppNotificationText.Name = "behaviourAppNotificationText";
            this.behaviourAppNotificationText.Size = new System.Drawing.Size(320, 60);
            //
            // behaviourSmsNotificationText
            //
            this.behaviourSmsNotificationText.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.reportingToParentsBindingSource, "BehaviourNotificationSMSDefaultText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.behaviourSmsNotificationText.Location = new System.Drawing.Point(450, 78);
            this.behaviourSmsNotificationText.Multiline = true;
            this.behaviourSmsNotificationText.Name = "behaviourSmsNotificationText";
            this.behaviourSmsNotificationText.Size = new System.Drawing.Size(320, 60);
            //
            // achievementNotificationTextLabel
            //
            this.achievementNotificationTextLabel.Location = new System.Drawing.Point(16, 152);
            this.achievementNotificationTextLabel.Name = "achievementNotificationTextLabel";
            this.achievementNotificationTextLabel.Size = new System.Drawing.Size(100, 18);
            this.achievementNotificationTextLabel.Text = "Achievements";
            //
            // achievementAppNotificationText
            //
            this.achievementAppNotificationText.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.reportingToParentsBindingSource, "AchievementNotificationAppDefaultText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementAppNotificationText.Location = new System.Drawing.Point(120, 150);
            this.achievementAppNotificationText.Multiline = true;
            this.achievementAppNotificationText.Name = "achievementAppNotificationText";
            this.achievementAppNotificationText.Size = new System.Drawing.Size(320, 60);
            //
            // achievementSmsNotificationText
            //
            this.achievementSmsNotificationText.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.reportingToParentsBindingSource, "AchievementNotificationSMSDefaultText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.achievementSmsNotificationText.Location = new System.Drawing.Point(450, 150);
            this.achievementSmsNotificationText.Multiline = true;
            this.achievementSmsNotificationText.Name = "achievementSmsNotificationText";
            this.achievementSmsNotificationText.Size = new System.Drawing.Size(320, 60);
            //
            // assessmentNotificationTextLabel
            //
            this.assessmentNotificationTextLabel.Location = new System.Drawing.Point(16, 224);
            this.assessmentNotificationTextLabel.Name = "assessmentNotificationTextLabel";
            this.assessmentNotificationTextLabel.Size = new System.Drawing.Size(100, 18);
            this.assessmentNotificationTextLabel.Text = "Assessment";
            //
            // assessmentAppNotificationText
            //
            this.assessmentAppNotificationText.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.reportingToParentsBindingSource, "AssessmentNotificationAppDefaultText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.assessmentAppNotificationText.Location = new System.Drawing.Point(120, 222);
            this.assessmentAppNotificationText.Multiline = true;
            this.assessmentAppNotificationText.Name = "assessmentAppNotificationText";
            this.assessmentAppNotificationText.Size = new System.Drawing.Size(320, 60);
            //
            // assessmentSmsNotificationText
            //
            this.assessmentSmsNotificationText.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.reportingToParentsBindingSource, "AssessmentNotificationSMSDefaultText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.assessmentSmsNotificationText.Location = new System.Drawing.Point(450, 222);
            this.assessmentSmsNotificationText.Multiline = true;
            this.assessmentSmsNotificationText.Name = "assessmentSmsNotificationText";
            this.assessmentSmsNotificationText.Size = new System.Drawing.Size(320, 60);
            //
            // reportsPage
            //
            this.reportsPage.Controls.Add(this.reportsInformation);
            this.reportsPage.Name = "reportsPage";
            this.reportsPage.Padding = new System.Windows.Forms.Padding(3);
            this.reportsPage.Text = "Reports";
            this.reportsPage.UseVisualStyleBackColor = true;
            //
            // reportsInformation
            //
            this.reportsInformation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.reportsInformation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.reportsInformation.Location = new System.Drawing.Point(16, 16);
            this.reportsInformation.Name = "reportsInformation";
            this.reportsInformation.ReadOnly = true;
            this.reportsInformation.Size = new System.Drawing.Size(750, 200);
            this.reportsInformation.TabStop = false;
            this.reportsInformation.Click += new System.EventHandler(this.reportsInformation_Click);
            //
            // cmdHelp
            //
            this.cmdHelp.Location = new System.Drawing.Point(12, 558);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.Size = new System.Drawing.Size(90, 28);
            this.cmdHelp.TabIndex = 3;
            this.cmdHelp.Text = "&Help";
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            //
            // cmdBack
            //
            this.cmdBack.Location = new System.Drawing.Point(622, 558);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Size = new System.Drawing.Size(90, 28);
            this.cmdBack.TabIndex = 2;
            this.cmdBack.Text = "&Cancel";
            this.cmdBack.UseVisualStyleBackColor = true;
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            //
            // cmdNext
            //
            this.cmdNext.Location = new System.Drawing.Point(718, 558);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(90, 28);
            this.cmdNext.TabIndex = 1;
            this.cmdNext.Text = "&Save";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            //
            // FrmReportingSettings
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(820, 598);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdBack);
            this.Controls.Add(this.cmdNext);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmReportingSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Online Reporting Settings";
            this.Activated += new System.EventHandler(this.frmReportingSettings_Activated);
            this.Load += new System.EventHandler(this.frmReportingSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.reportingToParentsBindingSource)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.introductionPage.ResumeLayout(false);
            this.behaviourPage.ResumeLayout(false);
            this.behaviourParentsGroup.ResumeLayout(false);
            this.behaviourStudentsGroup.ResumeLayout(false);
            this.achievementPage.ResumeLayout(false);
            this.achievementParentsGroup.ResumeLayout(false);
            this.achievementStudentsGroup.ResumeLayout(false);
            this.assessmentPage.ResumeLayout(false);
            this.schoolDetailsPage.ResumeLayout(false);
            this.schoolDetailsPage.PerformLayout();
            this.studentDetailsPage.ResumeLayout(false);
            this.notificationsPage.ResumeLayout(false);
            this.notificationsPage.PerformLayout();
            this.reportsPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.BindingSource reportingToParentsBindingSource;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage introductionPage;
        private System.Windows.Forms.Label leftPaneHeaderText;
        private System.Windows.Forms.Label leftPaneIntroduction;
        private System.Windows.Forms.RichTextBox enableOLRBulletList;
        private System.Windows.Forms.RichTextBox enableOLRLHSFinalPara;
        private System.Windows.Forms.Label rightPaneMainHeaderText;
        private System.Windows.Forms.Label rightPaneSubHeader;
        private System.Windows.Forms.Label rightPaneSubText;
        private System.Windows.Forms.Label rightPaneConvincer;
        private System.Windows.Forms.Button ToggleOnlineReporting;
        private System.Windows.Forms.TabPage behaviourPage;
        private System.Windows.Forms.GroupBox behaviourParentsGroup;
        private System.Windows.Forms.CheckBox behaviourBasicParents;
        private System.Windows.Forms.CheckBox behaviourRecordedByParents;
        private System.Windows.Forms.CheckBox behaviourLocationParents;
        private System.Windows.Forms.CheckBox behaviourCommentsParents;
        private System.Windows.Forms.CheckBox behaviourNotificationsParents;
        private System.Windows.Forms.GroupBox behaviourStudentsGroup;
        private System.Windows.Forms.CheckBox behaviourBasicStudents;
        private System.Windows.Forms.CheckBox behaviourRecordedByStudents;
        private System.Windows.Forms.CheckBox behaviourLocationStudents;
        private System.Windows.Forms.CheckBox behaviourCommentsStudents;
        private System.Windows.Forms.CheckBox behaviourNotificationsStudents;
        private System.Windows.Forms.CheckBox behaviourZeroPointIgnore;
        private System.Windows.Forms.Label behaviourReadSinceLabel;
        private System.Windows.Forms.DateTimePicker behaviourReadSince;
        private System.Windows.Forms.RadioButton behaviourImportAllBehaviours;
        private System.Windows.Forms.RadioButton behaviourImportSelectedBehaviours;
        private System.Windows.Forms.Label behaviourTypesLabel;
        private System.Windows.Forms.CheckedListBox behaviourTypes;
        private System.Windows.Forms.TabPage achievementPage;
        private System.Windows.Forms.GroupBox achievementParentsGroup;
        private System.Windows.Forms.CheckBox achievementBasicParents;
        private System.Windows.Forms.CheckBox achievementRecordedByParents;
        private System.Windows.Forms.CheckBox achievementLocationParents;
        private System.Windows.Forms.CheckBox achievementCommentsParents;
        private System.Windows.Forms.CheckBox achievementNotificationsParents;
        private System.Windows.Forms.GroupBox achievementStudentsGroup;
        private System.Windows.Forms.CheckBox achievementBasicStudents;
        private System.Windows.Forms.CheckBox achievementRecordedByStudents;
        private System.Windows.Forms.CheckBox achievementLocationStudents;
        private System.Windows.Forms.CheckBox achievementCommentsStudents;
        private System.Windows.Forms.CheckBox achievementNotificationsStudents;
        private System.Windows.Forms.Label achievementReadSinceLabel;
        private System.Windows.Forms.DateTimePicker achievementReadSince;
        private System.Windows.Forms.RadioButton achievementImportAllAchievements;
        private System.Windows.Forms.RadioButton achievementImportSelectedAchievementTypes;
        private System.Windows.Forms.Label achievementTypesLabel;
        private System.Windows.Forms.CheckedListBox achievementTypes;
        private System.Windows.Forms.TabPage assessmentPage;
        private System.Windows.Forms.CheckBox assessmentMarksheetParents;
        private System.Windows.Forms.CheckBox assessmentMarksheetStudents;
        private System.Windows.Forms.CheckBox assessmentNotificationsGradeParents;
        private System.Windows.Forms.CheckBox assessmentNotificationsGradeStudents;
        private System.Windows.Forms.Label assessmentNotificationWhenLabel;
        private System.Windows.Forms.ComboBox assessmentNotificationWhen;
        private System.Windows.Forms.RadioButton assessmentUpdateMarksheetsOnImport;
        private System.Windows.Forms.RadioButton assessmentDontUpdateMarksheets;
        private System.Windows.Forms.Label assessmentReadSinceLabel;
        private System.Windows.Forms.DateTimePicker assessmentReadSince;
        private System.Windows.Forms.Label assessmentMarksheetsLabel;
        private System.Windows.Forms.CheckedListBox assessmentMarksheetsToReadFromSymetro;
        private System.Windows.Forms.TabPage schoolDetailsPage;
        private System.Windows.Forms.CheckBox schoolDetailsParents;
        private System.Windows.Forms.CheckBox schoolDetailsStudents;
        private System.Windows.Forms.CheckBox schoolDetailsStaff;
        private System.Windows.Forms.Label schoolDetailsWebsiteURLLabel;
        private System.Windows.Forms.TextBox schoolDetailsWebsiteURL;
        private System.Windows.Forms.Label schoolDetailsDescriptionLabel;
        private System.Windows.Forms.TextBox schoolDetailsDescription;
        private System.Windows.Forms.TabPage studentDetailsPage;
        private System.Windows.Forms.Label studentDetailsBasicLabel;
        private System.Windows.Forms.CheckBox studentDetailsBasicParents;
        private System.Windows.Forms.Label studentDetailsRelationshipsLabel;
        private System.Windows.Forms.CheckBox studentDetailsRelationshipsParents;
        private System.Windows.Forms.Label aboutMeLabel;
        private System.Windows.Forms.CheckBox aboutMeParents;
        private System.Windows.Forms.CheckBox aboutMeStudents;
        private System.Windows.Forms.CheckBox aboutMeStaff;
        private System.Windows.Forms.Label attendanceLabel;
        private System.Windows.Forms.CheckBox attendanceParents;
        private System.Windows.Forms.CheckBox attendanceStudents;
        private System.Windows.Forms.Label curriculumTimetableLabel;
        private System.Windows.Forms.CheckBox curriculumTimetableParents;
        private System.Windows.Forms.CheckBox curriculumTimetableStudents;
        private System.Windows.Forms.CheckBox curriculumTimetableStaff;
        private System.Windows.Forms.Label pupilPremiumLabel;
        private System.Windows.Forms.CheckBox pupilPremiumParents;
        private System.Windows.Forms.Label paymentsLabel;
        private System.Windows.Forms.CheckBox paymentsParents;
        private System.Windows.Forms.CheckBox paymentsStaff;
        private System.Windows.Forms.Label dinnerMoneyLabel;
        private System.Windows.Forms.CheckBox dinnerMoneyEnabled;
        private System.Windows.Forms.TabPage notificationsPage;
        private System.Windows.Forms.Label notificationRouteLabel;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label appTextLabel;
        private System.Windows.Forms.Label smsTextLabel;
        private System.Windows.Forms.Label behaviourNotificationTextLabel;
        private System.Windows.Forms.TextBox behaviourAppNotificationText;
        private System.Windows.Forms.TextBox behaviourSmsNotificationText;
        private System.Windows.Forms.Label achievementNotificationTextLabel;
        private System.Windows.Forms.TextBox achievementAppNotificationText;
        private System.Windows.Forms.TextBox achievementSmsNotificationText;
        private System.Windows.Forms.Label assessmentNotificationTextLabel;
        private System.Windows.Forms.TextBox assessmentAppNotificationText;
        private System.Windows.Forms.TextBox assessmentSmsNotificationText;
        private System.Windows.Forms.TabPage reportsPage;
        private System.Windows.Forms.RichTextBox reportsInformation;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.Button cmdBack;
        private System.Windows.Forms.Button cmdNext;
    }
}
