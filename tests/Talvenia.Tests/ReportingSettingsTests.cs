using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LorleNo;
using LorleNo.Screens.ReportingToParents;
using LorleNo.SYMETROLinking;
using Talvenia.Entities;
using Talvenia.Security;
using Talvenia.Settings;
using Talvenia.SYMETROLinking;
using TalveniaServer;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// The online reporting settings screen, opened from the main window's menu, against the server stand-in
    /// (seed: online reporting on for the sample school) and the SYMETRO stand-in's sample school.
    /// </summary>
    [Collection("Server")]
    public class ReportingSettingsTests : IDisposable
    {
        /// <summary>
        /// The located SYMETRO path is cached in this private static field. Clearing it forces a
        /// fresh lookup through the SYMETRO.ini in this test's windir.
        /// </summary>
        private static readonly FieldInfo SymetroPathCache = typeof(FileSharing).GetField("_symetroPath", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly ServerFixture server;
        private readonly string windows = Path.Combine(Path.GetTempPath(), "talvenia-olr-" + Guid.NewGuid().ToString("N"));
        private readonly string savedWindir = Environment.GetEnvironmentVariable("windir");
        private frmDashboard dashboard;

        public ReportingSettingsTests(ServerFixture server)
        {
            this.server = server;
            server.Reset();
            // SYMETRO found as on a school's machine: SYMETRO.ini in the Windows folder names the stand-in's folder.
            Directory.CreateDirectory(windows);
            File.WriteAllText(Path.Combine(windows, "SYMETRO.ini"), "[Setup]\r\nSYMETRODotNetDirectory=" + SymetroDataInterfaceTests.SymetroFolder + "\r\n");
            // The variable is process-wide and restored in Dispose. Tests in one xUnit collection
            // do not run in parallel, so no other test sees it changed.
            Environment.SetEnvironmentVariable("windir", windows);
            SymetroPathCache.SetValue(null, string.Empty);
        }

        public void Dispose()
        {
            if (dashboard != null) dashboard.Dispose();
            // Ends the SYMETRO session, so the next test does not start already logged in.
            ImportData.fLogoutFromSYMETRODotNet();
            Environment.SetEnvironmentVariable("windir", savedWindir);
            SymetroPathCache.SetValue(null, string.Empty);
            Directory.Delete(windows, true);
        }

        private UserVariables SignIn(string user, string memorableData)
        {
            UserVariables userVariables = server.CreateUserVariables();
            // The session is opened straight in the store, skipping the sign-in screen.
            userVariables.StartSession(new SessionCredential(user, memorableData, Server.Store.OpenSession(user, memorableData).SessionID));
            userVariables.SYMETROCredentials = new SYMETROCredentials { Username = SymetroDataInterfaceTests.User, Password = SymetroDataInterfaceTests.Password };
            userVariables.Dashboard = dashboard = new frmDashboard(Program.MenuRows, userVariables);
            dashboard.Show();
            return userVariables;
        }

        /// <summary>Runs the action, answering each message box it shows (Mono's MessageBox is a modal form); returns their texts.</summary>
        private static string Answering(DialogResult answer, Action action)
        {
            string texts = "";
            // WinForms timers still tick while a modal box runs its own message loop, so each box
            // is answered from here. Setting DialogResult closes it. When no box appears, the
            // result is "".
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    // Mono keeps the message in this private field. When the field is absent, the
                    // form's title is used instead.
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    texts += (text == null ? box.Text : (string)text.GetValue(box)) + "\n";
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            try
            {
                action();
                // Runs pending events, so any box shown at the end of the action is handled before
                // the timer is disposed.
                Application.DoEvents();
            }
            finally
            {
                timer.Dispose();
            }
            return texts;
        }

        private static FrmReportingSettings Open(UserVariables userVariables)
        {
            MenuData row = Program.MenuRows.Single(r => r.ScreenFormName == "FrmReportingSettings");
            Form screen = null;
            // Opening the screen must show no message box at all.
            Assert.Equal("", Answering(DialogResult.OK, () => screen = userVariables.Dashboard.OpenScreen(row)));
            return Assert.IsType<FrmReportingSettings>(screen);
        }

        /// <summary>The named control, with its tab page opened first, as a user would.</summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            Control control = form.Controls.Find(name, true).Single();
            // A control sits either directly on a tab page or inside a container on one. Its page
            // is selected before the control is used, as a user would select it.
            TabPage page = control.Parent as TabPage ?? control.Parent.Parent as TabPage;
            if (page != null) ((TabControl)page.Parent).SelectedTab = page;
            Application.DoEvents();
            return (T)control;
        }

        private static ReportingToParents Stored
        {
            // The stored settings of the first school.
            get { return Server.Store.GetReportingSettings(Server.Store.Schools[0]); }
        }

        [Fact]
        public void SettingsLoadWithTheSchoolsListsAndAChangeSavedIsThereOnReopening()
        {
            UserVariables userVariables = SignIn("schooladmin", "Memorable1");
            using (FrmReportingSettings form = Open(userVariables))
            {
                Assert.True(Find<CheckBox>(form, "behaviourBasicParents").Checked);
                Assert.False(Find<CheckBox>(form, "curriculumTimetableParents").Checked);
                CheckedListBox marksheets = Find<CheckedListBox>(form, "assessmentMarksheetsToReadFromSymetro");
                Assert.Equal(new[] { "Year 7 Maths Autumn", "Year 8 English Autumn" }, marksheets.Items.Cast<MarksheetSummary>().Select(m => m.Description));
                Assert.Equal(new[] { "DIS", "LATE", "HW" }, Find<CheckedListBox>(form, "behaviourTypes").Items.Cast<BehaviourType>().Select(b => b.Code));
                Assert.Contains("Helping others", Find<CheckedListBox>(form, "achievementTypes").Items.Cast<AchievementType>().Select(a => a.Description));

                Find<CheckBox>(form, "curriculumTimetableParents").Checked = true;
                Find<CheckBox>(form, "assessmentMarksheetParents").Checked = true;
                // Checks the second marksheet, "Year 8 English Autumn", which is stored as Id 72.
                // Behaviour type 1 is "LATE".
                marksheets.SetItemChecked(1, true);
                Find<CheckedListBox>(form, "behaviourTypes").SetItemChecked(1, true);
                // Saving shows a message containing "updated", then closes the form with OK.
                Assert.Contains("updated", Answering(DialogResult.OK, Find<Button>(form, "cmdNext").PerformClick));
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.True(Stored.CurriculumTimetableParents);
            Assert.Equal(new[] { 72 }, Stored.SelectedMarksheetSummaries.Select(m => m.Id));
            Assert.Equal(new[] { "LATE" }, Stored.BehaviourTypes.Select(b => b.Code));

            using (FrmReportingSettings form = Open(userVariables))
            {
                Assert.True(Find<CheckBox>(form, "curriculumTimetableParents").Checked);
                Assert.Equal(new[] { 72 }, Find<CheckedListBox>(form, "assessmentMarksheetsToReadFromSymetro").CheckedItems.Cast<MarksheetSummary>().Select(m => m.Id));
                Assert.Equal(new[] { "LATE" }, Find<CheckedListBox>(form, "behaviourTypes").CheckedItems.Cast<BehaviourType>().Select(b => b.Code));
            }
        }

        [Fact]
        public void AUserWhoIsNotASchoolAdminCannotSave()
        {
            UserVariables userVariables = SignIn("teacher01", "Memorable2");
            using (FrmReportingSettings form = Open(userVariables))
            {
                Find<CheckBox>(form, "curriculumTimetableParents").Checked = true;
                // A refused save leaves the form open and stores nothing.
                Assert.Contains("do not have permission", Answering(DialogResult.OK, Find<Button>(form, "cmdNext").PerformClick));
                Assert.True(form.Visible);
            }
            Assert.False(Stored.CurriculumTimetableParents);
        }

        [Fact]
        public void TurningItOffRevertsTheSchoolsSettings()
        {
            UserVariables userVariables = SignIn("schooladmin", "Memorable1");
            using (FrmReportingSettings form = Open(userVariables))
            {
                Button toggle = Find<Button>(form, "ToggleOnlineReporting");
                // The toggle asks for confirmation, and Yes switches reporting off. Behaviour
                // settings are cleared, marksheet settings are kept, and the user's OLREnabled is
                // cleared.
                Assert.Contains("switch OFF", Answering(DialogResult.Yes, toggle.PerformClick));
                Assert.Equal("Switch ON Online Reporting", toggle.Text);
                Assert.False(Find<CheckBox>(form, "behaviourBasicParents").Checked);
            }
            Assert.False(Stored.SchoolEnabledOLR);
            Assert.False(Stored.BehaviourEntriesAndPointsParents);
            Assert.True(Stored.MarksheetAndResultsEnabled);
            Assert.False(userVariables.OLREnabled);
        }
    }
}
