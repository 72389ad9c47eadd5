/*
 * Extension methods that build import objects for a list of members from cached XML data and from
 * query results. GetParentContactDetails joins student-contact links to active contacts in
 * SymetroDataCache. It then filters them by priority, parental responsibility, phone or email
 * presence and a must-persist list, and emits contact objects. The two Rationalise methods load
 * every record and relationship through queries. They keep only relationships whose person ID is
 * wanted, then narrow the records to those relationships.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvenia.MIS.Entities;
using Talvenia.MIS.Queries;
using Talvenia.MIS.SyncGateway;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;

namespace Talvenia.MIS.ExtensionMethods
{
    public static class MemberExtensionMethods
    {


        /// <summary>
        /// Returns a mixed list: each kept link adds a ContactDetail followed by its
        /// MemberContactDetail, so a contact linked to two students yields two ContactDetail
        /// objects with the same MisID.
        /// </summary>
        public static IEnumerable<TalveniaDataObject> GetParentContactDetails(this IList<Member> members, IEnumerable<MemberContactDetail> currentListOfContactLinksWhichMustPersist, int minimumPriorityToImport, PrimeStrategy importStrategy, bool importEmails, bool importMobiles)//symetro-only
        {
            // When true, a link whose ParentalResponsibility is "T" passes the priority filter
            // below even if its priority is too low.
            bool importAllContactsWithPr = importStrategy.ImportAllContactsWithParentalResponsability();
            var returnableList = new List<TalveniaDataObject>();
            var contactLinksFromSymetro = SymetroDataCache.Current.XContactDetails.Descendants("StudentContact");
            var validContactDetailsFromSymetro = SymetroDataCache.Current.XContacts.Descendants("Contact").Where(a => a.Element("Active").Value == "T");
            // Links whose contact is missing or not active drop out here, before the must-persist
            // check, so even persisted links need an active contact.
            var contactLinksWeAreInterstedIn = contactLinksFromSymetro.Join(validContactDetailsFromSymetro, contactStudsLink => contactStudsLink.Element("Contact").Value, contact => contact.Element("PersonID").Value, (contactStudsLink, contact) => new { contactStudsLink, contact });

            // By operator precedence a link is kept if it is in the must-persist list, or if it
            // has a filtered phone or email, passes priority or parental responsibility, and its
            // student is among the members. A null parsed priority counts as 99, so with a minimum
            // of 2 it passes only through parental responsibility.
            var extractedContactLinks =
                contactLinksWeAreInterstedIn
                .Where(a => ((currentListOfContactLinksWhichMustPersist != null
                                        && currentListOfContactLinksWhichMustPersist.Any(p => p.ContactDetailMisID == a.contactStudsLink.Element("Contact").Value && p.MemberMisID == a.contactStudsLink.Element("Student").Value)) ||
                                    (SymetroDataCache.Current.XFilteredPhones.Descendants("PersonPhone").Any(rp => rp.Element("PersonID").Value == a.contactStudsLink.Element("Contact").Value) ||
                                        SymetroDataCache.Current.XFilteredEmails.Descendants("PersonEmail").Any(re => re.Element("PersonID").Value == a.contactStudsLink.Element("Contact").Value)) &&
                                        ((a.contactStudsLink.Element("Priority").Value.ParsePriority() ?? 99) <= minimumPriorityToImport || (importAllContactsWithPr && a.contactStudsLink.Element("ParentalResponsibility").Value == "T")) && members.Any(m => m.MisID == a.contactStudsLink.Element("Student").Value)))
                .Select(a => new
                {
                    StudentID = a.contactStudsLink.Element("Student").Value,
                    ParentID = a.contactStudsLink.Element("Contact").Value,
                    ParentForename = a.contact.Element("Forename").Value,
                    ParentSurname = a.contact.Element("Surname").Value,
                    ParentTitle = a.contact.Element("Title").Value,
                    ParentSalutation = a.contact.Element("Salutation").Value,
                    ParentAddressee = a.contact.Element("Addressee").Value,
                    Priority = a.contactStudsLink.Element("Priority").Value,
                    ParentalResponsibility = a.contactStudsLink.Element("ParentalResponsibility").Value == "T",
                    TelephoneNumbers = SymetroDataCache.Current.XFilteredPhones.Descendants("PersonPhone")
                                       .Where(p => p.Element("PersonID").Value == a.contactStudsLink.Element("Contact").Value)
                                       .Select(t => new { MobileNumber = t.Element("Telephone").Element("TelephoneNumber").Value, IsMain = t.Element("Telephone").Element("IsMainTelephone").Value == "T" }),
                    EmailAddresses = SymetroDataCache.Current.XFilteredEmails.Descendants("PersonEmail")
                                       .Where(p => p.Element("PersonID").Value == a.contactStudsLink.Element("Contact").Value)
                                       .Select(t => new { EmailAddress = t.Element("EmailAddress").Element("Email_Address").Value, IsMain = t.Element("EmailAddress").Element("IsMainEmail").Value == "T" })
                }).ToList();

            // The CSV dump only runs when a debug path is set, and its result is not used here.
            if (!string.IsNullOrEmpty(SymetroToTalvenia.Current.DebugPath))
                extractedContactLinks.ToCsv();

            foreach (var item in extractedContactLinks)
            {
                // Skips links where a person is recorded as their own contact.
                if (item.ParentID != item.StudentID)
                {
                    var emailAddress = string.Empty;
                    if (importEmails && item.EmailAddresses.Any())
                    {
                        // Prefers the email flagged as main, otherwise the first one listed.
                        emailAddress = item.EmailAddresses.Any(em => em.IsMain) ? item.EmailAddresses.First(em => em.IsMain).EmailAddress : item.EmailAddresses.First().EmailAddress;
                        emailAddress = emailAddress.Trim();
                    }
                    var mobileNumber = string.Empty;
                    // A number that fails conversion leaves the mobile empty rather than aborting
                    // the whole import.
                    if (importMobiles && item.TelephoneNumbers.Any())
                        try { mobileNumber = (item.TelephoneNumbers.Any(em => em.IsMain) ? item.TelephoneNumbers.First(em => em.IsMain).MobileNumber : item.TelephoneNumbers.First().MobileNumber).ConvertMobileNumberToInternational(); }
                        catch { mobileNumber = string.Empty; }

                    // A link with neither email nor mobile, which is always the case when both
                    // import flags are false, or one rejected by the strategy, is skipped unless
                    // it appears in the must-persist list.
                    if ((string.IsNullOrEmpty(emailAddress) && string.IsNullOrEmpty(mobileNumber)) || (!importStrategy.IsContactToBeIncluded(item.Priority, item.ParentalResponsibility, minimumPriorityToImport)))
                        if (!(currentListOfContactLinksWhichMustPersist != null && currentListOfContactLinksWhichMustPersist.Any(cl => cl.ContactDetailMisID == item.ParentID && cl.MemberMisID == item.StudentID)))
                            continue;

                    // A blank or whitespace forename is replaced by the title.
                    returnableList.Add(new ContactDetail { MisID = item.ParentID, Forename = string.IsNullOrEmpty(item.ParentForename.Trim()) ? item.ParentTitle : item.ParentForename, Surname = item.ParentSurname, EMailAddress = emailAddress, MobileNumber = mobileNumber });

                    // An empty priority becomes 999999. Any other value goes through int.Parse,
                    // which throws on non-numeric text.
                    returnableList.Add(new MemberContactDetail
                    {
                        MemberMisID = item.StudentID,
                        ContactDetailMisID = item.ParentID,
                        IsNonResident = false,
                        IsPrime = importStrategy.IsContactPrime(item.Priority, item.ParentalResponsibility, minimumPriorityToImport) ,
                        IsSelf = false,
                        Priority = string.IsNullOrEmpty(item.Priority) ? 999999 : int.Parse(item.Priority),
                        HasParentalResponsability = item.ParentalResponsibility
                    });
                }

            }
            return returnableList;
        }

        /// <summary>
        /// Loads every medical condition and relationship, then cuts both down to the given
        /// members.
        /// </summary>
        public static MisMedicalCondition RationaliseMisMedicalConditions(this IEnumerable<Member> members)//symetro-only
        {
            var admMedical = new MisMedicalCondition();
            admMedical.MedicalCondition = new GetMedicalConditionQuery().Execute();
            admMedical.MedicalConditionRelationship = new GetMedicalConditionRelationshipQuery().Execute();

            // This projection is deferred, so members is enumerated again for each relationship
            // tested by Contains.
            var completeListOfMisPersonIDsWeAreInterestedIn = members.Select(a => a.MisID);
            admMedical.MedicalConditionRelationship.RemoveAll(x => !completeListOfMisPersonIDsWeAreInterestedIn.Contains(x.MisPersonId));

            // Joining from relationships yields one condition per remaining relationship. A
            // condition shared by two members appears twice, and conditions with no kept
            // relationship disappear.
            admMedical.MedicalCondition = admMedical.MedicalConditionRelationship.Join(admMedical.MedicalCondition, a => a.MisRecordId, p => p.MisID, (a, p) => p).ToList();

            return admMedical;
        }


        /// <summary>
        /// Does the same as the medical method, but keeps addresses for the members and for the
        /// contacts in validContactLinks.
        /// </summary>
        public static MisAddress RationaliseMisAddresses(this IEnumerable<Member> members, IEnumerable<MemberContactDetail> validContactLinks)//symetro-only
        {
            var admAddress = new MisAddress
            {
                PostalAddress = new GetAddressesQuery().Execute().ToList(),
                PostalAddressRelationship = new GetRelationshipBetweenPeopleAndAdressQuery().Execute()
            };

            // Duplicate IDs in this list are harmless, because it is used only for Contains
            // checks.
            var completeListOfMisPersonIDsWeAreInterestedIn = validContactLinks.Select(a => a.ContactDetailMisID).ToList();
            completeListOfMisPersonIDsWeAreInterestedIn.AddRange(members.Select(a => a.MisID));

            admAddress.PostalAddressRelationship.RemoveAll(x => !completeListOfMisPersonIDsWeAreInterestedIn.Contains(x.MisPersonId));

            // The join produces one address per kept relationship, in relationship order.
            // Addresses referenced by no kept person are dropped.
            admAddress.PostalAddress = admAddress.PostalAddressRelationship.Join(admAddress.PostalAddress, a => a.MisRecordId, p => p.MisID, (a, p) => p).ToList();

            return admAddress;
        }
    }
}
