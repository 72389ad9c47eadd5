using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LorleNo;
using LorleNo.SIMSUI;
using LorleNo.SYMETROLinking;
using Talvenia.MIS;
using Talvenia.Security;
using Talvenia.SchoolMembers;
using Talvenia.SYMETROLinking;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// The SYMETRO link (ImportData) with the program's UserVariables, against the SYMETRO stand-in found as on a
    /// school's machine (SYMETRO.ini in the Windows folder names the SYMETRO folder). Login prompts are answered
    /// and alerts closed as they open.
    /// </summary>
    [Collection("SYMETRO")]
    public class SymetroLinkTests : IDisposable
    {
        private const int SchoolCode = 8234001;
        /// <summary>
        /// Private static cache in FileSharing. If the field is renamed, GetField returns null and
        /// the SetValue calls throw NullReferenceException.
        /// </summary>
        private static readonly FieldInfo SymetroPathCache = typeof(FileSharing).GetField("_symetroPath", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// A unique temporary folder stands in for the Windows folder of each test instance.
        /// Dispose deletes it.
        /// </summary>
        private readonly string windows = Path.Combine(Path.GetTempPath(), "talvenia-link-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// windir is process-wide, so it is saved here and restored in Dispose.
        /// </summary>
        private readonly string savedWindir = Environment.GetEnvironmentVariable("windir");
        private readonly List<string> alerts = new List<string>();
        private readonly Queue<string[]> answers = new Queue<string[]>();
        private readonly UserVariables userVariables = new UserVariables();
        private int prompts;

        public SymetroLinkTests()
        {
            Directory.CreateDirectory(windows);
            File.WriteAllText(Path.Combine(windows, "SYMETRO.ini"), "[Setup]\r\nSYMETRODotNetDirectory=" + SymetroDataInterfaceTests.SymetroFolder + "\r\n");
            // FileSharing finds SYMETRO.ini through windir, so windir is pointed at the temporary
            // folder that holds the ini.
            Environment.SetEnvironmentVariable("windir", windows);
            // FileSharing keeps the SYMETRO path it first finds for the process.
            SymetroPathCache.SetValue(null, string.Empty);
            // Reading SYMETROPath after the cache is cleared makes FileSharing read the ini again.
            // The gateway then uses the same folder.
            SymetroGateway.Initialise(FileSharing.SYMETROPath);
            // Logs out so a session left by an earlier test cannot make linking skip the prompt.
            ImportData.fLogoutFromSYMETRODotNet();
            userVariables.Credential = new SessionCredential("schooladmin", "Memorable1", 1);
            userVariables.SchoolLADDCSFCode = SchoolCode;
            // Stored logins are deleted before and after each test so a remembered login never
            // answers another test's prompt.
            userVariables.SymetroCredentialsPersistUtility.DeleteStoredSYMETROCredentials();
        }

        public void Dispose()
        {
            userVariables.SymetroCredentialsPersistUtility.DeleteStoredSYMETROCredentials();
            ImportData.fLogoutFromSYMETRODotNet();
            Environment.SetEnvironmentVariable("windir", savedWindir);
            SymetroPathCache.SetValue(null, string.Empty);
            Directory.Delete(windows, true);
        }

        /// <summary>Links to SYMETRO, answering each login prompt with the next answer (Cancel when none is left).</summary>
        private EstablishConnectionResult Link(UserVariables uv)
        {
            // A WinForms timer ticks on this thread's message loop, which a modal dialog keeps
            // running, so it can answer dialogs that block the link call.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Copied with ToList because closing a form changes Application.OpenForms during
                // the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    frmLogin login = form as frmLogin;
                    // Any other modal form is treated as an alert: its text is recorded and the
                    // form is closed.
                    if (login == null)
                    {
                        // Mono's MessageBox is a form that keeps its text in a private field.
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        // Falls back to the form's title when the private field is not there.
                        alerts.Add(text == null ? form.Text : (string)text.GetValue(form));
                        form.Close();
                        continue;
                    }
                    prompts++;
                    // Cancelling when no answers are left turns an unexpected extra prompt into a
                    // failed link instead of a hang.
                    if (answers.Count == 0)
                    {
                        login.DialogResult = DialogResult.Cancel;
                        continue;
                    }
                    string[] answer = answers.Dequeue();
                    login.Controls["txtUsername"].Text = answer[0];
                    login.Controls["txtPassword"].Text = answer[1];
                    ((CheckBox)login.Controls["chkRemember"]).Checked = answer.Length > 2;
                    login.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            try
            {
                int signature = -1;
                return ImportData.SetUpSYMETROLinkFullReturn(uv, ref signature, null);
            }
            finally
            {
                // Disposing stops the timer so it cannot answer dialogs after this link returns.
                timer.Dispose();
            }
        }

        [Fact]
        public void PromptedLoginIsRememberedAndUsedNextTime()
        {
            answers.Enqueue(new[] { SymetroDataInterfaceTests.User, SymetroDataInterfaceTests.Password, "remember" });
            Assert.Equal(EstablishConnectionResult.ConnectionSuccess, Link(userVariables));
            Assert.Equal(1, prompts);

            ImportData.fLogoutFromSYMETRODotNet();
            // Clears the in-memory login so only the stored one can supply it. The prompt count
            // staying at 1 shows no new prompt opened.
            userVariables.SYMETROCredentials = null;
            Assert.Equal(EstablishConnectionResult.ConnectionSuccess, Link(userVariables));
            Assert.Equal(1, prompts);
            Assert.Equal(SymetroDataInterfaceTests.User, userVariables.SYMETROCredentials.Username);
            Assert.Empty(alerts);
        }

        [Fact]
        public void WrongPasswordAsksAgain()
        {
            answers.Enqueue(new[] { SymetroDataInterfaceTests.User, "wrong" });
            answers.Enqueue(new[] { SymetroDataInterfaceTests.User, SymetroDataInterfaceTests.Password });
            Assert.Equal(EstablishConnectionResult.ConnectionSuccess, Link(userVariables));
            Assert.Equal(2, prompts);
            // A rejected password raises an alert and the prompt opens again.
            Assert.Contains(alerts, a => a.Contains("the SYMETRO username and password you supplied are invalid"));
            // Remember was not ticked in either answer, so nothing is stored.
            Assert.False(userVariables.SymetroCredentialsPersistUtility.IsSYMETROCredentialsStored());
        }

        [Fact]
        public void DifferentSchoolCodeLogsOutAndForgetsTheLogin()
        {
            userVariables.SchoolLADDCSFCode = 8239999;
            userVariables.SymetroCredentialsPersistUtility.EncryptSYMETROCredentials(
                new SYMETROCredentials { Username = SymetroDataInterfaceTests.User, Password = SymetroDataInterfaceTests.Password }, "schooladminMemorable1");
            // Linking stops before any prompt. The stored and in-memory logins are both removed.
            Assert.Equal(EstablishConnectionResult.None, Link(userVariables));
            Assert.Contains(alerts, a => a.Contains("in SYMETRO: 8234001 is different to the one stored in Talvenia: 8239999"));
            Assert.Null(userVariables.SYMETROCredentials);
            Assert.False(userVariables.SymetroCredentialsPersistUtility.IsSYMETROCredentialsStored());
            Assert.Equal(0, prompts);
        }

        [Fact]
        public void ReadsOfTheSampleSchool()
        {
            answers.Enqueue(new[] { SymetroDataInterfaceTests.User, SymetroDataInterfaceTests.Password });
            userVariables.LowestContactPriorityToImport = 1;
            Assert.Equal(EstablishConnectionResult.ConnectionSuccess, Link(userVariables));
            ImportData reads = new ImportData(userVariables);

            string addressee, salutation;
            reads.GetParentalAddresseeAndSalutation(1001, "Amy Baker", out addressee, out salutation);
            Assert.Equal("Mr T and Mrs S Baker / Mr and Mrs Baker", addressee + " / " + salutation);

            Talvenia.Entities.PostalAddress home = reads.GetStudentHomeAddress(1002);
            Assert.Equal("Flat 3, Oak House | 4 Mill Lane | Talvenbury | TV2 4CD | 5002", string.Join(" | ", home.Address1, home.Address2, home.Town, home.Postcode, home.AddressID));
            // Person 3003 is expected to share the student's home address.
            Assert.True(reads.PersonLivesAtAddress(3003, home));

            Assert.Equal("Home: 01632960101", reads.GetAllStudentPhoneNumbers(1001));
            Assert.Equal("Mother: Sarah Baker - Mobile: 07700900101", reads.GetParentalResponsibilityMainContactPhoneNumber(1001));

            LinkedPersonCollection all = reads.GetStudentContactDetailsFromSYMETRO(1001, new Talvenia.Entities.Int32Collection(), false, false, false, true, true);
            // GetNumber gives the mobile with the 44 country code in place of the leading 0 used
            // in the phone strings above.
            Assert.Equal(new[] { "Sarah Baker sarah.baker@example.org 447700900101", "Tom Baker tom.baker@example.com 447700900102" },
                all.Cast<LinkedPerson>().Select(p => p.Forename + " " + p.Surname + " " + p.EmailAddress + " " + p.MobileNumber.GetNumber));
            // Changing only the third flag to true returns one contact, the first of the two.
            LinkedPersonCollection firstOnly = reads.GetStudentContactDetailsFromSYMETRO(1001, new Talvenia.Entities.Int32Collection(), true, false, false, true, true);
            Assert.Equal(3001, firstOnly.Cast<LinkedPerson>().Single().SYMETROContactPersonID);
        }
    }
}
