using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS;
using Talvenia.MIS.EqualityComparer;
using Talvenia.MIS.Importer;
using Talvenia.MIS.Importer.Areas;
using Talvenia.MIS.SyncGateway;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>The import's diff rules (Talvenia.MIS.EqualityComparer) and the areas' ShouldExecute gates.</summary>
    public class MisImportRulesTests
    {
        private static List<TalveniaDataObject> L(params TalveniaDataObject[] items) => items.ToList();

        /// <summary>
        /// Actions become "Type:key" in order, so a whole sequence can be compared as one string.
        /// </summary>
        private static string Actions(IEnumerable<SyncAction> actions) =>
            string.Join(" ", actions.Select(a => a.Type + ":" + SyncGatewayKey(a.Entity)));

        /// <summary>
        /// Each key is the pair the matching handler pairs records on.
        /// </summary>
        private static string SyncGatewayKey(TalveniaDataObject o) =>
            o is TalveniaEntity e ? e.MisID
            : o is MemberContactDetail l ? l.MemberMisID + "-" + l.ContactDetailMisID
            : o is GroupMembership g ? g.GroupMisID + "-" + g.MemberMisID
            : o is TalveniaDataAboutAMember a ? a.MisRecordId + "-" + a.MisPersonId
            : o is TalveniaDataAboutTimetableClass t ? t.MisGroupId + "-" + t.MisRecordId : "?";

        [Fact]
        public void EntitiesMatchOnMisIdAndAChangedOneIsUpdatedWithTheMisCopy()
        {
            var server = L(new Member { MisID = "1", Surname = "Baker" }, new Member { MisID = "2", Surname = "Carter" }, new Member { MisID = "3", Surname = "Gone" });
            var mis = L(new Member { MisID = "1", Surname = "Baker" }, new Member { MisID = "2", Surname = "Carter-Jones" }, new Member { MisID = "4", Surname = "New" });

            var actions = new TalveniaEntityToActionHandler().Compare(server, mis, typeof(Member));

            // Entities come out as updates, then deletes, then inserts; an unchanged member gives
            // no action.
            Assert.Equal("Update:2 Delete:3 Insert:4", Actions(actions));
            // The update carries the MIS object, not the server's copy.
            Assert.Same(mis[1], actions[0].Entity);
        }

        [Fact]
        public void AContactLinkWhoseFlagsChangedIsOneUpdateButOtherLinksAreReplaced()
        {
            var links = new TalveniaEntityLinkToActionHandler();
            var contactActions = links.Compare(
                L(new MemberContactDetail { MemberMisID = "1", ContactDetailMisID = "5", IsPrime = false, Priority = 1 }),
                L(new MemberContactDetail { MemberMisID = "1", ContactDetailMisID = "5", IsPrime = true, Priority = 1 }),
                typeof(MemberContactDetail));
            // The same member and contact with only IsPrime changed gives one Update, not a Delete
            // and an Insert.
            Assert.Equal("Update:1-5", Actions(contactActions));

            var membershipActions = links.Compare(
                L(new GroupMembership { GroupMisID = "7", MemberMisID = "1" }, new GroupMembership { GroupMisID = "7", MemberMisID = "2" }),
                L(new GroupMembership { GroupMisID = "7", MemberMisID = "2" }, new GroupMembership { GroupMisID = "8", MemberMisID = "1" }),
                typeof(GroupMembership));
            // Membership 7-2 is unchanged and gives nothing. Any other change is a Delete of the
            // old pair and an Insert of the new one.
            Assert.Equal("Delete:7-1 Insert:8-1", Actions(membershipActions));
        }

        [Fact]
        public void RecordsAboutAMemberPairOnRecordAndPersonAndAChangedMarkIsFlagged()
        {
            var handler = new AboutAMemberToActionHandler();
            var behaviour = handler.Compare(
                L(new BehaviourIncident { MisRecordId = "9", MisPersonId = "1", Points = 1 }, new BehaviourIncident { MisRecordId = "9", MisPersonId = "2", Points = 1 }),
                L(new BehaviourIncident { MisRecordId = "9", MisPersonId = "1", Points = 3 }),
                typeof(BehaviourIncident));
            // Unlike entities, the delete comes before the update here.
            Assert.Equal("Delete:9-2 Update:9-1", Actions(behaviour));

            var marks = handler.Compare(
                L(new MarksheetDetail { MisRecordId = "4", MisPersonId = "1", AspectMark = "B" }, new MarksheetDetail { MisRecordId = "5", MisPersonId = "1", AspectMark = "A", AspectName = "old" }),
                L(new MarksheetDetail { MisRecordId = "4", MisPersonId = "1", AspectMark = "A" }, new MarksheetDetail { MisRecordId = "5", MisPersonId = "1", AspectMark = "A", AspectName = "new" }),
                typeof(MarksheetDetail));
            Assert.Equal("Update:4-1 Update:5-1", Actions(marks));
            // GradeChanged follows AspectMark only. A changed AspectName still updates, but is not
            // flagged.
            Assert.True(((MarksheetDetail)marks[0].Entity).GradeChanged);
            Assert.False(((MarksheetDetail)marks[1].Entity).GradeChanged);
        }

        [Fact]
        public void TimetableClassesAreNeverUpdatedOnlyDeletedAndInserted()
        {
            var actions = new TimetableClassToActionHandler().Compare(
                L(new TimetableClassStudent { MisGroupId = "301", MisPeriodId = "1", MisRecordId = "1001" }),
                L(new TimetableClassStudent { MisGroupId = "301", MisPeriodId = "2", MisRecordId = "1001" }),
                typeof(TimetableClassStudent));
            // Only the period differs, yet the pair is deleted and inserted again.
            Assert.Equal("Delete:301-1001 Insert:301-1001", Actions(actions));
        }

        [Fact]
        public void TheAcademicYearIsOnlyEverUpdatedToTheMisDates()
        {
            var handler = new AcademicYearToActionHandler();
            var mis = new AcademicYear { Start = new DateTime(2026, 9, 1), End = new DateTime(2027, 7, 31) };
            // With no server year nothing is inserted, and with the same dates nothing happens.
            Assert.Empty(handler.Compare(L(), L(mis), typeof(AcademicYear)));
            Assert.Empty(handler.Compare(L(new AcademicYear { Start = mis.Start, End = mis.End }), L(mis), typeof(AcademicYear)));
            var update = handler.Compare(L(new AcademicYear { Start = mis.Start, End = new DateTime(2027, 7, 20) }), L(mis), typeof(AcademicYear)).Single();
            Assert.Equal(SyncActionType.Update, update.Type);
            // A different end date gives one update, and it carries the MIS object.
            Assert.Same(mis, update.Entity);
        }

        [Fact]
        public void BatchedAchievementsAreDeletedOnlyWhenNoBatchHeldThem()
        {
            // Server records are given once and each Compare takes one batch of MIS records.
            // Record 11 matches exactly and gives nothing.
            var handler = new AboutAMemberToActionBatchedHandler<Achievement>(new List<Achievement>
            {
                new Achievement { MisRecordId = "11", MisPersonId = "1", Points = 2 },
                new Achievement { MisRecordId = "12", MisPersonId = "3", Points = 1 },
                new Achievement { MisRecordId = "13", MisPersonId = "3", Points = 1 }
            });
            var first = handler.Compare(new List<Achievement> { new Achievement { MisRecordId = "11", MisPersonId = "1", Points = 2 }, new Achievement { MisRecordId = "14", MisPersonId = "1" } });
            var second = handler.Compare(new List<Achievement> { new Achievement { MisRecordId = "12", MisPersonId = "3", Points = 5 } });

            Assert.Equal("Insert:14-1", Actions(first));
            Assert.Equal("Update:12-3", Actions(second));
            // Deletions are read only after every batch: 13 appeared in none. Reading them before
            // the second batch would also have listed 12.
            Assert.Equal("Delete:13-3", Actions(handler.GetDeletions()));
        }

        private static ImportArea Area(string name, ImportSettings settings, bool olr)
        {
            // Only the settings and the OLR flag vary between calls; the other arguments stay
            // fixed.
            IImportSession session = ImportSession.Create(settings, 1, 1000, 1, olr, new List<ImportError>(), new List<PermissionError>(), new UploaderLog());
            // No services are passed, because ShouldExecute is read without running the area.
            return new ImporterService(session, null, null, null).CreateAreas().Single(a => a.GetType().Name == name);
        }

        private static ImportSettings Contacts() => new ImportSettings { ImportStudentContacts = true, ImportEmails = true };

        [Theory]
        [InlineData("Members")]
        [InlineData("Groups")]
        [InlineData("MemberContacts")]
        [InlineData("AcademicYears")]
        public void CoreAreasAlwaysRun(string area)
        {
            Assert.True(Area(area, new ImportSettings(), false).ShouldExecute);
        }

        [Fact]
        public void OptionalAreasRunOnlyWhenTheirSettingsAreOn()
        {
            // Once contacts are imported, attendance summaries also need ReadUnexplainedAbsences.
            Assert.False(Area("AttendanceSummaries", Contacts(), true).ShouldExecute);
            Assert.True(Area("AttendanceSummaries", new ImportSettings { ImportStudentContacts = true, ImportEmails = true, ReadUnexplainedAbsences = true }, true).ShouldExecute);
            // No contacts imported: attendance and timetables run so the server's copies are deleted.
            Assert.True(Area("AttendanceSummaries", new ImportSettings(), true).ShouldExecute);
            Assert.True(Area("Timetables", new ImportSettings(), true).ShouldExecute);
            // Timetables stop once contacts are imported.
            Assert.False(Area("Timetables", Contacts(), true).ShouldExecute);

            Assert.False(Area("UnexplainedAbsences", Contacts(), true).ShouldExecute);
            // A null ReadAchievementBasic counts as off.
            Assert.False(Area("Achievements", new ImportSettings { ReadAchievementBasic = null }, true).ShouldExecute);
            // Achievements run without OLR.
            Assert.True(Area("Achievements", new ImportSettings { ReadAchievementBasic = true }, false).ShouldExecute);
            Assert.True(Area("Behaviours", new ImportSettings { ReadBehaviourBasic = true }, true).ShouldExecute);
            Assert.True(Area("MedicalConditions", new ImportSettings { ReadStudentDetails = true }, true).ShouldExecute);

            Assert.False(Area("Assessments", new ImportSettings { ImportUpdateMarksheets = true }, false).ShouldExecute);
            Assert.True(Area("Assessments", new ImportSettings { ImportUpdateMarksheets = true }, true).ShouldExecute);
            // Without OLR, Assessments are skipped even with marksheets on, and this message is
            // given.
            Assert.Equal("OLR not enabled, not importing Assessments", Area("Assessments", new ImportSettings { ImportUpdateMarksheets = true }, false).ExecuteMessage);

            Assert.False(Area("DinnerMoney", new ImportSettings(), true).ShouldExecute);
            // DinnerMoney runs only with DinnerMoneySyncEnabled set.
            Assert.True(Area("DinnerMoney", new ImportSettings { DinnerMoneySyncEnabled = true }, true).ShouldExecute);
            Assert.False(Area("FreeSchoolMeals", new ImportSettings(), true).ShouldExecute);
            // FreeSchoolMeals runs only when HasCashlessRetailer is set.
            Assert.True(Area("FreeSchoolMeals", new ImportSettings { HasCashlessRetailer = true }, true).ShouldExecute);
        }
    }
}
