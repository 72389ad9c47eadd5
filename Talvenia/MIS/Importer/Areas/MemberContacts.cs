/*
 * Builds sync actions that bring Talvenia's member-to-contact links, contact details and postal
 * addresses in line with imported MIS data. Process first reads the existing Talvenia links. It
 * then hands GetData two actions: LoadTalveniaData fills TalveniaData, and a lambda fills
 * SymetroData. The lambda decides which source links qualify by priority, parental responsibility
 * and strategy settings, and turns them into records through GetParentContactDetails.
 * CreateSyncActions then compares the two lists type by type. TalveniaData and SymetroData are
 * instance state that is reset on each Process call, and SymetroDataToCsv reads SymetroData after
 * Process has run.
 */
namespace Talvenia.MIS.Importer.Areas
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using DataAccess;

    using ExtensionMethods;

    using global::Talvenia.MIS.Entities;
    using global::Talvenia.MIS.EqualityComparer;


    using global::Talvenia.MIS.SyncGateway;

    #endregion

    public class MemberContacts : ImportArea
    {
        #region Constructors

        public MemberContacts(IImportSession importSession, IMisDataAccess misDataAccess, ITalveniaDataAccess talveniaDataAccess, ILog log)
            : base(importSession, misDataAccess, talveniaDataAccess, log)
        {
            // ExecuteMessage builds its text from Name, giving "Importing MemberContacts".
            this.Name = "MemberContacts";
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Always true, so this area never gates itself on a setting; the student, staff and
        /// priority settings only narrow what Process selects.
        /// </summary>
        public override bool ShouldExecute
        {
            get
            {
                return true;
            }
        }

        public override string ExecuteMessage
        {
            get
            {
                return string.Format("Importing {0}", this.Name);
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// People on both sides are matched by MIS ID strings, such as MemberMisID,
        /// ContactDetailMisID and MisID. importData is changed in place: its
        /// PostalAddressPersonDetails list loses entries inside the lambda.
        /// </summary>
        public override IEnumerable<SyncAction> Process(ImportData importData)
        {
            // Existing links are read once, before GetData, so the lambda, GetParentContactDetails
            // and the later TalveniaData step all see the same snapshot; Cast throws
            // InvalidCastException if any returned item is not a MemberContactDetail.
            var scMemberContactDetails = this.TalveniaDataAccess.GetMemberContacts().Cast<MemberContactDetail>().ToList();
            // Both lists are replaced on every call, so nothing from an earlier Process run enters
            // the comparison.
            this.TalveniaData = new List<TalveniaDataObject>();
            this.SymetroData = new List<TalveniaDataObject>();
            this.LogSettings();

            // The first action writes only TalveniaData and the second writes only SymetroData;
            // neither action reads the list the other writes.
            this.GetData(
                this.ImportSession.Options, 
                new Action[]
                    {
                        this.LoadTalveniaData, 
                        () =>
                            {
                                // Starts as every person at either end of an existing Talvenia
                                // link; it later grows and decides which postal address person
                                // details survive. Duplicate IDs only cost time in Contains.
                                var completeListOfMisPersonIDsWeAreInterestedIn = scMemberContactDetails.Select(x => x.ContactDetailMisID).Concat(scMemberContactDetails.Select(y => y.MemberMisID)).ToList();
                                // Only members passing ImportMemberTypes can become contacts; with
                                // ImportStudentContacts on and ImportStaffContacts off, only
                                // Student-role members are kept.
                                var symetroMemberContactDetails = importData.Members.Where(this.ImportMemberTypes).ToList();

                                var listOfNewMisPersonIDsWeAreInterestedIn = new List<string>();
                                // Existing links whose member and contact both pass that filter.
                                // It is left as a lazy query, so it is re-run on each Any call in
                                // the loop below.
                                var requiredTalveniaMemberContactDetails = scMemberContactDetails.Where(x => symetroMemberContactDetails.Any(y => y.MisID == x.MemberMisID) && symetroMemberContactDetails.Any(y => y.MisID == x.ContactDetailMisID));

                                // Read once from the strategy; when false, parental responsibility
                                // alone never qualifies a link in the filter below.
                                var importAllcontactsWithParentalResponsibility = PrimeStrategyExtensionMethods.ImportAllContactsWithParentalResponsability(this.ImportSession.ImportSettings.Strategy);

                                foreach (var symetroMemberContactLink in importData.StudentContactDetails.Where(symetroMemberContactLink =>
                                {

                                    // A missing priority counts as 99; with MinPriorityToImport 2,
                                    // priorities 1 and 2 pass, while 3 and null fail.
                                    bool priorityEnough = (symetroMemberContactLink.Priority ?? 99) <= ImportSession.ImportSettings.MinPriorityToImport;
                                    // True only when the strategy flag is set and the link
                                    // explicitly has parental responsibility; null counts as
                                    // false.
                                    bool parentalResponsibilityOK = importAllcontactsWithParentalResponsibility ?
                                        symetroMemberContactLink.HasParentalResponsability ?? false : false;
                                    // A Talvenia link flagged IsSelf does not count as in use, so
                                    // it cannot force a source link through.
                                    bool isContactInUse = scMemberContactDetails.Any(talveniaMemberContactLink =>
                                        talveniaMemberContactLink.ContactDetailMisID == symetroMemberContactLink.ContactDetailMisID
                                        && talveniaMemberContactLink.MemberMisID == symetroMemberContactLink.MemberMisID
                                        && !talveniaMemberContactLink.IsSelf
                                        );

                                    // Always return true if the contact is in use. Otherwise check extra cases.
                                    return isContactInUse || (priorityEnough || parentalResponsibilityOK);
                                }))
                                {
                                    // A link can add a new person only if it is not already among
                                    // the required existing links and its member is active in the
                                    // unfiltered member list.
                                    if (!requiredTalveniaMemberContactDetails.Any(x => x.MemberMisID == symetroMemberContactLink.MemberMisID && x.ContactDetailMisID == symetroMemberContactLink.ContactDetailMisID) && importData.Members.Any(y => y.MisID == symetroMemberContactLink.MemberMisID && y.Active))
                                    {
                                        // The contact must also be in importData.Members. Its ID
                                        // is then kept so its postal address details survive
                                        // below, and it can be added once per student it is linked
                                        // to.
                                        if (!completeListOfMisPersonIDsWeAreInterestedIn.Contains(symetroMemberContactLink.ContactDetailMisID) && importData.Members.Any(x => x.MisID == symetroMemberContactLink.ContactDetailMisID))
                                        {
                                            // Not currently in our list and is also a member
                                            listOfNewMisPersonIDsWeAreInterestedIn.Add(symetroMemberContactLink.ContactDetailMisID);
                                        }
                                    }
                                }

                                // Receives the full member list as selected members and the
                                // role-filtered list as contacts. It applies its own selection to
                                // importData.StudentContactDetails, separate from the priority
                                // filter in the loop above.
                                var result = this.GetParentContactDetails(
                                    importData.Members,
                                    scMemberContactDetails,
                                    symetroMemberContactDetails,
                                    importData.StudentContactDetails,
                                    importData.EmailAddresses,
                                    importData.TelephoneNumbers);

                                completeListOfMisPersonIDsWeAreInterestedIn.AddRange(listOfNewMisPersonIDsWeAreInterestedIn);

                                // Purge the postal address details for the people who are chucking us a random postal address:
                                // only people at either end of a link, held or made now, keep theirs, with the addresses they point at.
                                completeListOfMisPersonIDsWeAreInterestedIn.AddRange(result.OfType<MemberContactDetail>().SelectMany(x => new[] { x.MemberMisID, x.ContactDetailMisID }));
                                // RemoveAll changes importData itself, so any later reader of
                                // importData.PostalAddressPersonDetails sees only the kept
                                // entries.
                                importData.PostalAddressPersonDetails.RemoveAll(x => !completeListOfMisPersonIDsWeAreInterestedIn.Contains(x.MisPersonId));

                                // SymetroData receives the contact details and links first, then
                                // the kept address person details, then the addresses.
                                this.SymetroData.AddRange(result);
                                this.SymetroData.AddRange(importData.PostalAddressPersonDetails);
                                // Addresses come from MisDataAccess, not importData, and are kept
                                // only when some kept person detail's MisRecordId equals the
                                // address MisID; GroupBy with First keeps one address per MisID,
                                // the first in source order.
                                this.SymetroData.AddRange(this.MisDataAccess.GetAddresses().PostalAddress
                                    .Where(a => importData.PostalAddressPersonDetails.Any(p => p.MisRecordId == a.MisID))
                                    .GroupBy(a => a.MisID).Select(g => g.First()));
                            }
                    });

            // Checked after GetData returns, before the comparison runs.
            this.CheckCancellation();
            // Existing links are added to TalveniaData only here, after GetData. TalveniaData was
            // reset at the start of Process, so this step must come before CreateSyncActions or
            // every link would look new.
            this.TalveniaData.AddRange(scMemberContactDetails);

            return this.CreateSyncActions();
        }

        /// <summary>
        /// Extends the base dictionary with one CSV per type held in SymetroData. Dictionary.Add
        /// throws ArgumentException if the base result already has a key for any of these four
        /// types.
        /// </summary>
        public override Dictionary<Type, string> SymetroDataToCsv()
        {
            var dictionary = base.SymetroDataToCsv();
            dictionary.Add(typeof(PostalAddress), this.SymetroData.Where(x => x is PostalAddress).ToCsv());
            dictionary.Add(typeof(PostalAddressPersonDetail), this.SymetroData.Where(x => x is PostalAddressPersonDetail).ToCsv());
            dictionary.Add(typeof(ContactDetail), this.SymetroData.Where(x => x is ContactDetail).ToCsv());
            dictionary.Add(typeof(MemberContactDetail), this.SymetroData.Where(x => x is MemberContactDetail).ToCsv());
            return dictionary;
        }

        #endregion

        #region Methods

        private void LogSettings()
        {
            // Writes nothing unless ImportDebugOutput is set.
            if (this.ImportSession.ImportSettings.ImportDebugOutput)
            {
                this.Log.ScLogInfo(string.Format("MemberContacts: ImportStudentContacts={0}", this.ImportSession.ImportSettings.ImportStudentContacts));
                this.Log.ScLogInfo(string.Format("MemberContacts: ImportStaffContacts={0}", this.ImportSession.ImportSettings.ImportStaffContacts));
                this.Log.ScLogInfo(string.Format("MemberContacts: ImportFamilyContacts={0}", this.ImportSession.ImportSettings.ImportFamilyContacts));
                this.Log.ScLogInfo(string.Format("MemberContacts: ImportEmails={0}", this.ImportSession.ImportSettings.ImportEmails));
                this.Log.ScLogInfo(string.Format("MemberContacts: ImportMobileNumbers={0}", this.ImportSession.ImportSettings.ImportMobileNumbers));
                this.Log.ScLogInfo(string.Format("MemberContacts: ImportAllContactsWithParentalResponsability={0}", this.ImportSession.ImportSettings.Strategy.ImportAllContactsWithParentalResponsability()));
                this.Log.ScLogInfo(string.Format("MemberContacts: ImportPreadmissions={0}", this.ImportSession.ImportSettings.ImportPreadmissions));
                // The setting is nullable, and null is logged as False.
                this.Log.ScLogInfo(string.Format("MemberContacts: ExcludePreviouslyAdmittedAdmissionGroups={0}", this.ImportSession.ImportSettings.ExcludePreviouslyAdmittedAdmissionGroups ?? false));
                this.Log.ScLogInfo(string.Format("MemberContacts: MinPriorityToImport={0}", this.ImportSession.ImportSettings.MinPriorityToImport));
            }
        }

        /// <summary>
        /// Loads contact details, postal addresses and address-person relationships; existing
        /// member contact links are added by Process after GetData.
        /// </summary>
        private void LoadTalveniaData()
        {
            this.TalveniaData.AddRange(this.TalveniaDataAccess.GetContactDetails());
            this.TalveniaData.AddRange(this.TalveniaDataAccess.GetPostalAddresses());
            this.TalveniaData.AddRange(this.TalveniaDataAccess.GetPostalAddressPersonRelationships());
        }

        private string GetEmailAddress(List<MemberEmail> emailAddresses, Member member = null)
        {
            // Find any preferred addresses
            var emailAddress = emailAddresses.Where(x => (member == null || x.MemberId == member.MisID) && this.ImportSession.ImportSettings.ImportEmails).OrderByDescending(x => x.IsMain).FirstOrDefault();

            // Null means no entry passed: either ImportEmails is off or the list has nothing for
            // the member. GetParentContactDetails treats the resulting empty string as no email.
            // Entries with IsMain set sort first, and LINQ ordering is stable, so ties keep list
            // order.
            if (emailAddress == null)
            {
                return string.Empty;
            }

            return emailAddress.Email;
        }

        /// <summary>
        /// Works as GetEmailAddress does, but is gated by ImportMobileNumbers and returns Phone;
        /// callers here pass only the contact's own numbers and no member.
        /// </summary>
        private string GetMobileNumber(List<MemberPhone> phoneNumbers, Member member = null)
        {
            // Find any preferred numbers
            var mobilePhoneNumber =
                phoneNumbers.Where(x => (member == null || x.MemberId == member.MisID) && this.ImportSession.ImportSettings.ImportMobileNumbers)
                    .OrderByDescending(x1 => x1.IsMain).FirstOrDefault();

            if (mobilePhoneNumber == null)
            {
                return string.Empty;
            }

            return mobilePhoneNumber.Phone;
        }

        /// <summary>
        /// Returns a ContactDetail followed by its MemberContactDetail for each qualifying link. A
        /// source link is considered if it already exists in Talvenia, or if its contact has any
        /// email or phone and its member is in symetroSelectedMembers. Links already in Talvenia
        /// are kept even when the contact has no email or mobile, or fails the strategy check.
        /// </summary>
        private List<TalveniaDataObject> GetParentContactDetails(List<Member> symetroSelectedMembers, List<MemberContactDetail> scMemberContactDetails, List<Member> symetroContacts, List<MemberContactDetail> symetroStudentContactDetails, List<MemberEmail> symetroEmailAddresses, List<MemberPhone> symetroPhoneNumbers)
        {
            var listOfParents = new List<TalveniaDataObject>();

            var memberLinkedParents = new List<MemberLinkedParent>();

            // Restrict student contacts to those already existing in Talvenia or those on our selected members list (which we should then find the corresponding entities for)
            foreach (var symetroStudentContactDetail in
                symetroStudentContactDetails.Where(
                    symetroStudentContactDetail =>
                    scMemberContactDetails.Any(
                        x => symetroStudentContactDetail.MemberMisID == x.MemberMisID && symetroStudentContactDetail.ContactDetailMisID == x.ContactDetailMisID) || ((symetroEmailAddresses.Any(x => x.MemberId == symetroStudentContactDetail.ContactDetailMisID) || symetroPhoneNumbers.Any(x => x.MemberId == symetroStudentContactDetail.ContactDetailMisID)) && symetroSelectedMembers.Any(x => x.MisID == symetroStudentContactDetail.MemberMisID))))
            {
                Member parentMember;
                // A link is kept only when its contact is also in symetroContacts. That list is the
                // member list already filtered by the student or staff settings.
                if ((parentMember = symetroContacts.FirstOrDefault(x => x.MisID == symetroStudentContactDetail.ContactDetailMisID)) != null)
                {
                    // Priority is held as a string, so a null priority becomes an empty string and
                    // later turns into 999999. ParentalResponsibility is held as "True" or
                    // "False", with null stored as False, and is read back with bool.Parse.
                    var memberLinkedStudent = new MemberLinkedParent
                    {
                        StudentID = symetroStudentContactDetail.MemberMisID,
                        ParentID = symetroStudentContactDetail.ContactDetailMisID,
                        ParentForename = parentMember.Forename,
                        ParentSurname = parentMember.Surname,
                        ParentTitle = parentMember.Title,
                        ParentSalutation = parentMember.Salutation,
                        ParentAddressee = parentMember.Addressee,
                        Priority = symetroStudentContactDetail.Priority.ToString(),
                        ParentalResponsibility = (symetroStudentContactDetail.HasParentalResponsability ?? false).ToString(),
                        TelephoneNumbers = symetroPhoneNumbers.Where(x => x.MemberId == symetroStudentContactDetail.ContactDetailMisID).ToList(),
                        EmailAddresses = symetroEmailAddresses.Where(x => x.MemberId == symetroStudentContactDetail.ContactDetailMisID).ToList()
                    };

                    memberLinkedParents.Add(memberLinkedStudent);
                }
            }

            // Create entries for all student contact details that correspond to preexisting contacts/parents
            foreach (var memberLink in memberLinkedParents.Where(x => x.ParentID != x.StudentID))
            {
                // Both lookups search only this contact's own lists, so no member is passed.
                var emailAddress = this.GetEmailAddress(memberLink.EmailAddresses);
                var mobilePhoneNumber = this.GetMobileNumber(memberLink.TelephoneNumbers);

                // A strategy decision based on priority, parental responsibility and
                // MinPriorityToImport; a false result drops the link unless Talvenia already holds
                // it.
                var parentalResponsibility = PrimeStrategyExtensionMethods.IsContactToBeIncluded(
            this.ImportSession.ImportSettings.Strategy, 
            memberLink.Priority, 
            bool.Parse(memberLink.ParentalResponsibility), 
            this.ImportSession.ImportSettings.MinPriorityToImport);

                // A new link whose contact has no email and no mobile is dropped even when the
                // strategy passes it. The same link is kept when an existing non-self Talvenia
                // link matches both IDs.
                if ((string.IsNullOrEmpty(emailAddress) && string.IsNullOrEmpty(mobilePhoneNumber)) || !parentalResponsibility)
                {
                    if (!scMemberContactDetails.Where(c => !c.IsSelf).Any(cl => cl.ContactDetailMisID == memberLink.ParentID && cl.MemberMisID == memberLink.StudentID))
                    {
                        continue;
                    }
                }

                // One ContactDetail is added per kept link, so a parent linked to two students
                // appears twice with the same MisID. A blank forename falls back to the title.
                listOfParents.Add(new ContactDetail
                {
                    MisID = memberLink.ParentID,
                    Forename = string.IsNullOrWhiteSpace(memberLink.ParentForename) ? memberLink.ParentTitle : memberLink.ParentForename,
                    Surname = memberLink.ParentSurname,
                    EMailAddress = emailAddress,
                    MobileNumber = mobilePhoneNumber
                });

                // Priority becomes 999999 when the source priority was null, otherwise the parsed
                // number. IsPrime comes from the strategy, using the same inputs as the inclusion
                // check.
                listOfParents.Add(new MemberContactDetail
                {
                    MemberMisID = memberLink.StudentID,
                    ContactDetailMisID = memberLink.ParentID,
                    IsNonResident = false,

                    IsPrime = PrimeStrategyExtensionMethods.IsContactPrime(
                        this.ImportSession.ImportSettings.Strategy, 
                        memberLink.Priority, 
                        bool.Parse(memberLink.ParentalResponsibility), 
                        this.ImportSession.ImportSettings.MinPriorityToImport),

                    IsSelf = false,
                    Priority = string.IsNullOrEmpty(memberLink.Priority) ? 999999 : int.Parse(memberLink.Priority),
                    HasParentalResponsability = bool.Parse(memberLink.ParentalResponsibility)
                });
            }

            return listOfParents;
        }

        /// <summary>
        /// Runs four comparisons, each pairing existing Talvenia entries with source entries of one
        /// type. Their actions are appended in this order: contact details, links, postal
        /// addresses, then address-person details.
        /// </summary>
        private IEnumerable<SyncAction> CreateSyncActions()
        {
            var syncActions = new List<SyncAction>();

            var listOfStudentContactDetails = this.TalveniaData.Where(x => x is ContactDetail).ToList();
            var listOfParents = this.SymetroData.Where(x => x is ContactDetail).ToList();
            // Contact details and postal addresses use TalveniaEntityToActionHandler. Links use
            // TalveniaEntityLinkToActionHandler, and address-person details use
            // AboutAMemberToActionHandler.
            var talveniaMemberContactDetailEqualityComparer = new TalveniaEntityToActionHandler();
            syncActions.AddRange(talveniaMemberContactDetailEqualityComparer.Compare(listOfStudentContactDetails, listOfParents, typeof(ContactDetail)));

            var listOfStudentContactDetailLinks = this.TalveniaData.Where(x => x is MemberContactDetail).ToList();
            var listOfParentLinks = this.SymetroData.Where(x => x is MemberContactDetail).ToList();
            var talveniaMemberContactLinkEqualityComparer = new TalveniaEntityLinkToActionHandler();
            syncActions.AddRange(talveniaMemberContactLinkEqualityComparer.Compare(listOfStudentContactDetailLinks, listOfParentLinks, typeof(MemberContactDetail)));

            var talveniaPostalAddressEqualityComparer = new TalveniaEntityToActionHandler();
            var talveniaPostalAddresses = this.TalveniaData.Where(x => x is PostalAddress).ToList();
            var symetroPostalAddresses = this.SymetroData.Where(x => x is PostalAddress).ToList();
            syncActions.AddRange(talveniaPostalAddressEqualityComparer.Compare(talveniaPostalAddresses, symetroPostalAddresses, typeof(PostalAddress)));

            var talveniaPostalAddressPersonEqualityComparer = new AboutAMemberToActionHandler();
            var talveniaPostalAddressPersonLinks = this.TalveniaData.Where(x => x is PostalAddressPersonDetail).ToList();
            var symetroPostalAddressPersonLinks = this.SymetroData.Where(x => x is PostalAddressPersonDetail).ToList();

            syncActions.AddRange(talveniaPostalAddressPersonEqualityComparer.Compare(talveniaPostalAddressPersonLinks, symetroPostalAddressPersonLinks, typeof(PostalAddressPersonDetail)));
            return syncActions;
        }

        /// <summary>
        /// Uses the non-short-circuit |, so both sides are evaluated, giving the same result as ||.
        /// Student-role members pass when ImportStudentContacts is set, and every other role passes
        /// when ImportStaffContacts is set. With both off no member passes, so
        /// GetParentContactDetails finds no contacts and returns nothing.
        /// </summary>
        private bool ImportMemberTypes(Member m)
        {
            return (this.ImportSession.ImportSettings.ImportStudentContacts && m.Role == Roles.Student)
                   | (this.ImportSession.ImportSettings.ImportStaffContacts && m.Role != Roles.Student);
        }

        #endregion
    }
}
