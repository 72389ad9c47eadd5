using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BravoNix.Entities;
using Talvenia.Compression;
using Talvenia.General;
using Talvenia.Merge;
using Talvenia.Messages;
using Talvenia.SchoolMembers;
using Talvenia.Security;
using Talvenia.Settings;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// The Talvenia library's public calls on sample input.
    /// </summary>
    public class LibraryTests
    {
        [Fact]
        public void ComparersSortNaturallyAndMatchCommunicateesByUser()
        {
            string[] files = { "11.JPG", "3.JPG", "111.JPG", "1.JPG", "21.JPG" };
            // Digit runs compare as numbers: 3 before 11, 21 before 111.
            Array.Sort(files, StringLogicalComparer.Compare);
            Assert.Equal(new[] { "1.JPG", "3.JPG", "11.JPG", "21.JPG", "111.JPG" }, files);

            ArrayList rolls = new ArrayList { "Year 10", "Year 9", "Year 7" };
            // "Year 9" sorts before "Year 10", which a plain string order would reverse.
            rolls.Sort(new NumericComparer());
            Assert.Equal(new object[] { "Year 7", "Year 9", "Year 10" }, rolls.ToArray());

            Communicatee[] people =
            {
                new Communicatee { UserID = 5, ForeName = "Ann" },
                new Communicatee { UserID = 7, ForeName = "Bob" },
                new Communicatee { UserID = 5, ForeName = "Ann (again)" }
            };
            // The comparer matches on UserID only. Distinct keeps the first Ann.
            Assert.Equal(new long[] { 5, 7 }, people.Distinct(new CommunicateeComparer()).Select(p => p.UserID));
        }

        [Fact]
        public void CompressionRoundTripsAndRefusesNonGzip()
        {
            string text = string.Join(" ", Enumerable.Repeat("Parents evening on Thursday.", 50));
            byte[] packed = Routines.Compress(text);
            // 50 repeats joined by spaces are 28 × 50 + 49 = 1449 characters, enough to pack
            // smaller.
            Assert.True(packed.Length < text.Length);
            Assert.Equal(text, Routines.DeCompressToString(packed));
            // .NET throws InvalidDataException, Mono IOException.
            Assert.NotNull(Record.Exception(() => Routines.DeCompress(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 })));
        }

        [Fact]
        public void GatewayAddressCarriesTheDfesNumber()
        {
            // The number is wrapped as "SC" + number + "a", and the domain is passed with its "@".
            string address = Talvenia.Email.Address.GenerateFromAddress("8234567", "@mail.school.example");
            Assert.Equal("SC8234567a@mail.school.example", address);
            // Here the domain is given without "@".
            Assert.Equal("8234567", Talvenia.Email.Address.GetDFESNumberFromAddress(address, "mail.school.example"));
            // A different domain gives "", not an exception.
            Assert.Equal("", Talvenia.Email.Address.GetDFESNumberFromAddress(address, "other.example"));
            // A non-digit in the number part also gives "".
            Assert.Equal("", Talvenia.Email.Address.GetDFESNumberFromAddress("SC82x4567a@mail.school.example", "mail.school.example"));
        }

        [Fact]
        public void WildCardsAreFoundMeasuredAndPreviewed()
        {
            WildCardStrings defaults = new WildCardStrings(true);
            Assert.True(defaults.CheckForWildCards("Dear $ParentalSalutation$, ..."));
            // Wild cards are found in lower case too.
            Assert.True(defaults.CheckForWildCards("Dear $forename$"));
            Assert.False(defaults.CheckForWildCards("Dear parent, school is closed."));

            WildCardStrings wildCards = new WildCardStrings(false);
            // Arguments run: id, token, description, sample text, maximum length, then two flags.
            wildCards.Add(new WildCard(1, "$Forename$", "Forename", "Daisy", 20, true, true));
            wildCards.Add(new WildCard(2, "$RegGroup$", "Reg group", "7A", 5, false, true));
            wildCards.Add(new WildCard(3, "$his/her$", "His or her", "her", 3, true, true));
            string message = "Hi $Forename$ and $forename$ [7A]";
            // Each occurrence may grow by MaxLength - name length (20 - 10); "[" and "]" are two GSM characters each.
            Assert.Equal(message.Length + 20, wildCards.GetMessageLength(message, Devices.sms, false));
            // With the last flag true, "[" and "]" add one extra each: +2.
            Assert.Equal(message.Length + 2 + 20, wildCards.GetMessageLength(message, Devices.sms, true));
            // An all-lower-case name is its own lower-case form, counted once: $his/her$ (9) becomes at most 3.
            string report = "Dear $Forename$, $his/her$ report is ready";
            // $Forename$ adds 10 and $his/her$ shrinks by 6 (9 to 3).
            Assert.Equal(report.Length + 10 - 6, wildCards.GetMessageLength(report, Devices.sms, false));

            Assert.Equal("Hi Daisy and Daisy [7A]", wildCards.SampleDataPreview(message, Devices.sms));
            // In an SMS preview $RegGroup$ is left as typed; an email preview (474) fills it in.
            // It is the only wild card here with its first flag false.
            Assert.Equal("Class $RegGroup$", wildCards.SampleDataPreview("Class $RegGroup$", Devices.sms));
            Assert.Equal("Class 7A", wildCards.SampleDataPreview("Class $RegGroup$", Devices.email));
        }

        [Fact]
        public void RandomPasswordsAndSaltedHash()
        {
            string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            // 300 × 15 = 4500 characters, enough for all 62 alphabet characters to appear; 483
            // requires every one to.
            List<string> strong = Enumerable.Range(0, 300).Select(i => SecurityPassword.CreateRandomStrongPassword(15)).ToList();
            Assert.All(strong, p => Assert.True(p.Length == 15 && p.All(c => alphabet.IndexOf(c) >= 0)));
            Assert.Equal(alphabet.OrderBy(c => c), string.Concat(strong).Distinct().OrderBy(c => c));
            // A length of 2 is refused with an ArgumentException.
            Assert.Throws<ArgumentException>(() => SecurityPassword.CreateRandomStrongPassword(2));
            // CreateRandomPassword uses only upper-case letters.
            Assert.All(SecurityPassword.CreateRandomPassword(40), c => Assert.InRange(c, 'A', 'Z'));
            Assert.InRange(SecurityPassword.CreateRandomNumber(99999999, 9), 99999999, 999999999);

            // SHA1 of the ASCII password then the salt's four bytes, high byte first, read back as ASCII.
            Assert.Equal("w9\u001f~?\u000f???yv???\u0007??@?r", new SecurityPassword("Passw0rd", 0x01020304).ComputeSaltedHash());
            // Only the salt differs, and the hashes must differ.
            Assert.NotEqual(new SecurityPassword("Passw0rd", 1).ComputeSaltedHash(), new SecurityPassword("Passw0rd", 2).ComputeSaltedHash());
        }

        [Fact]
        public void CredentialRulesGiveTheirErrorCodes()
        {
            ValidationErrors errors = new ValidationErrors();
            Assert.True(ValidateCredentials.UsernameIsValid("headteacher1", ref errors));
            Assert.True(ValidateCredentials.PasswordIsValid("Summer2024", ref errors));
            Assert.True(ValidateCredentials.MemorableDataIsValid("Oak0Tree", ref errors));

            // Codes as asserted: "1" for wrong length ("head" is 4 characters, 503 is 17), "0" for
            // a space or hyphen, "2" for a missing character class.
            Assert.Equal("1", FirstError(e => ValidateCredentials.UsernameIsValid("head", ref e)));
            Assert.Equal("0", FirstError(e => ValidateCredentials.UsernameIsValid("head teacher", ref e)));
            Assert.Equal("1", FirstError(e => ValidateCredentials.PasswordIsValid("Summer2024Summer2", ref e)));
            Assert.Equal("0", FirstError(e => ValidateCredentials.PasswordIsValid("Summer-2024", ref e)));
            Assert.Equal("2", FirstError(e => ValidateCredentials.PasswordIsValid("summer2024", ref e)));
            Assert.Equal("2", FirstError(e => ValidateCredentials.MemorableDataIsValid("OAKTREES", ref e)));

            // An error already in the shared list fails a later, valid check.
            ValidationErrors shared = new ValidationErrors();
            // Username "x" fails and leaves its error in the shared list.
            ValidateCredentials.UsernameIsValid("x", ref shared);
            Assert.False(ValidateCredentials.PasswordIsValid("Summer2024", ref shared));
        }


        /// <summary>
        /// The check must fail with exactly one error; the helper returns its code.
        /// </summary>
        private static string FirstError(Func<ValidationErrors, bool> check)
        {
            ValidationErrors errors = new ValidationErrors();
            Assert.False(check(errors));
            return Assert.Single(errors.Cast<ValidationError>()).Code;
        }

        [Fact]
        public void ReportingSettingsNameTheChangedPropertyAndSerializeWhileBound()
        {
            ReportingToParents settings = new ReportingToParents();
            List<string> changed = new List<string>();
            settings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            settings.SchoolEnabledOLR = true;
            settings.AchievementImportAllTypes = true;
            settings.BehaviourImportAllTypes = true;
            // Setting the same value again raises no event, so the name appears once.
            settings.BehaviourImportAllTypes = true;
            Assert.Equal(new[] { "SchoolEnabledOLR", "AchievementImportAllTypes", "BehaviourImportAllTypes" }, changed);

            using (MemoryStream stream = new MemoryStream())
            {
                // Serialized with a handler still attached. The handler's target is a test lambda
                // that is not serializable, so this passes only if the event is kept out of
                // serialization.
                new BinaryFormatter().Serialize(stream, settings);
                stream.Position = 0;
                ReportingToParents copy = (ReportingToParents)new BinaryFormatter().Deserialize(stream);
                Assert.True(copy.SchoolEnabledOLR && copy.AchievementImportAllTypes);
            }
        }

        [Fact]
        public void ImportStatisticsTakeOnlyImportsAfter2004()
        {
            DataTable table = new DataTable();
            foreach (string column in new[] { "NumberOfLeavers", "SecurityLettersNeeded", "LastMemberImport", "LastContactImport" })
                table.Columns.Add(column, column.StartsWith("Last") ? typeof(DateTime) : typeof(int));
            // The contact import date is 1 January 2004.
            DataRow row = table.Rows.Add(3, 12, new DateTime(2024, 9, 2), new DateTime(2004, 1, 1));

            ImportStatistics statistics = new ImportStatistics(row);
            Assert.Equal(3, statistics.NumberOfLeavers);
            Assert.Equal(12, statistics.SecurityLettersNeeded);
            Assert.Equal(new DateTime(2024, 9, 2), statistics.dtmLastSYMETROMemberSync);
            // A date in 2004 is not after 2004, so it reads as no sync at all.
            Assert.Null(statistics.dtmLastSYMETROContactSync);
        }

        [Fact]
        public void ContactsTargetedByTheSymetroLinkCountAsParentalContacts()
        {
            LinkedPersonCollection contacts = new LinkedPersonCollection();
            contacts.Add(new LinkedPerson { SYMETROContactPersonID = 10, Forename = "Amy", Surname = "Lee", target = Targets.TargetPrimaryStudent });
            contacts.Add(new LinkedPerson { SYMETROContactPersonID = 11, Forename = "Jo", Surname = "Lee", SYMETROContactPriority = 1, target = Targets.TargetParent });
            contacts.Add(new LinkedPerson { SYMETROContactPersonID = 12, Forename = "Sam", Surname = "Hart", SYMETROContactPriority = 2, target = Targets.TargetGaurdian });

            // Only parent and guardian targets are listed. The pupil (10) is left out, and the ids
            // come back as ints.
            Assert.Equal(new object[] { 11, 12 }, contacts.ListSYMETROPersonIDsOfParentalContacts().Cast<object>());

            Entities.Int32Collection exclude = new Entities.Int32Collection();
            exclude.Add(11);
            DataTable list = contacts.CreateListForComboBox(exclude);
            // 11 is excluded. Sam's priority is shown as a prefix; Amy has no priority set and
            // gets none.
            Assert.Equal(new object[] { "Amy Lee", "(SYMETRO Priority 2) - Sam Hart" }, list.Rows.Cast<DataRow>().Select(r => r["Text"]));
        }

        [Fact]
        public void ObjectConversionFallsBackToTheDefault()
        {
            Assert.True(ObjectConversion.ConvertToBool("True", false));
            // DBNull gives the default.
            Assert.False(ObjectConversion.ConvertToBool(DBNull.Value, false));
            Assert.Equal(42, ObjectConversion.ConvertToInt32("42", -1));
            Assert.Equal(-1, ObjectConversion.ConvertToInt32("forty-two", -1));
            // The cast to object selects the object overload; the value is beyond the int range.
            Assert.Equal(9000000000L, ObjectConversion.ConvertToInt64((object)"9000000000", 0));
            // null gives "".
            Assert.Equal("", ObjectConversion.ConvertToString(null));
            Assert.Equal(DateTime.MinValue, ObjectConversion.ConvertToDateTime("not a date", DateTime.MinValue));
        }

        [Fact]
        public void MessagesAndRecipientsRoundTripThroughObjectArrays()
        {
            // The array is read in constructor order; ToObjectArray writes it back in the same
            // order.
            Messages.Email email = new Messages.Email(new object[] { 12L, "Trip", "<p>Trip</p>", "Trip", true, "img/", VariableAttachmentType.ExamTimetableSeated, "Summer", true });
            Messages.Email copy = new Messages.Email(email.ToObjectArray());
            Assert.Equal(email.ToObjectArray(), copy.ToObjectArray());
            // A DataRowView gives the id as an int.
            object[] fromRow = email.ToObjectArray();
            // An int id is taken and widened to long.
            fromRow[0] = 12;
            Assert.Equal(12L, new Messages.Email(fromRow, null, null).MessageID);
            Assert.Equal(VariableAttachmentType.ExamTimetableSeated, copy.VariableAttachmentSettings.AttachmentType);
            Assert.True(copy.VariableAttachmentSettings.PublishToSchoolGateway);

            SMS sms = new SMS(new object[] { 30L, "Closed today", false, 2 });
            Assert.Equal(sms.ToObjectArray(), new SMS(sms.ToObjectArray()).ToObjectArray());

            SMSRecipient recipient = new SMSRecipient(new object[] { 7L, "Ann", "Lee", "44", "7700", "900123", Targets.PrimeParent });
            Assert.Equal(recipient.ToObjectArray(), new SMSRecipient(recipient.ToObjectArray()).ToObjectArray());

            SessionCredential credential = new SessionCredential("headteacher1", "0123456789012345678901234567890123456789", 123456789);
            SessionCredential back = new SessionCredential(credential.ToObjectArray());
            // The array holds the user name, the session id, then the memorable data. The expected
            // value is read back from the credential itself.
            Assert.Equal(new object[] { "headteacher1", 123456789, credential.MemorableData }, back.ToObjectArray());

            MessageRecipientCollection recipients = new MessageRecipientCollection { MessageID = 12, PrimeParentsOnly = false };
            recipients.Add(new MessageRecipient(1, MemberUserRelationshipEnum.Themself));
            recipients.Add(new MessageRecipient(2, MemberUserRelationshipEnum.Parent, DatabaseActionEnum.Delete));
            recipients.Add(new MessageRecipient(3, MemberUserRelationshipEnum.Parent, DatabaseActionEnum.Insert));
            // ToInsert takes the default-action and Insert recipients, but not the Delete one.
            Assert.Equal(new long[] { 1, 3 }, recipients.ToInsert().Cast<MessageRecipient>().Select(r => r.SchoolMemberID));
            Assert.Equal(12, recipients.ToDelete().MessageID);
            // IndexOf finds by SchoolMemberID. A Parent recipient's RoleRestriction is 'G'.
            Assert.Equal('G', recipients[recipients.IndexOf(2)].RoleRestriction);
            // The indexer gives null for 5 rather than throwing.
            Assert.Null(recipients[5]);
        }
    }
}
