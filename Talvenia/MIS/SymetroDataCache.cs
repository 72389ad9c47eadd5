/*
 * Keeps one shared cache of raw XML strings fetched through the gateway, each paired with its
 * parsed XDocument. GetXmlDataForContactImport loads emails, phones, person-to-email and
 * person-to-phone links, student contact links and contacts. It fetches each set only when its
 * string is empty or the policy is RefreshCache. It also builds filtered email and phone documents
 * by joining link records to address records, and merges in preadmission data already held in
 * XPreadmissions. The order of steps matters because the link joins read XEmails and XPhones
 * loaded earlier. ClearSymetroCache empties the strings so the next load fetches again.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Talvenia.MIS.ExtensionMethods;

namespace Talvenia.MIS
{
    public class SymetroDataCache
    {
        /// <summary>
        /// Created once when the type initializes; with the private constructor this is the only
        /// instance, reached through Current.
        /// </summary>
        private static readonly SymetroDataCache Instance = new SymetroDataCache();

        private SymetroDataCache()
        {
            // Starting empty makes the first GetXmlDataForContactImport call fetch every set it
            // covers, and the default policy then reuses whatever has been loaded.
            XmlPreadmissions = string.Empty;
            XmlContacts = string.Empty;
            XmlPersonToPhone = string.Empty;
            XmlPersonToEmail = string.Empty;
            XmlPhones = string.Empty;
            XmlEmails = string.Empty;
            XmlContactDetails = string.Empty;
            XmlStaff = string.Empty;
            XmlStudents = string.Empty;
            XmlGroupTypes = string.Empty;
            XmlGroups = string.Empty;
            CachePolicyPolicy = SymetroDataCachePolicy.UseCacheIfAvailable;
        }

        public static SymetroDataCache Current
        {
            get
            {
                return Instance;
            }
        }

        /// <summary>
        /// RefreshCache makes every fetch block in GetXmlDataForContactImport run even when its
        /// string already holds data; any other value reuses non-empty strings.
        /// </summary>
        public SymetroDataCachePolicy CachePolicyPolicy { get; set; }

        public string XmlGroups { get; set; }
        public string XmlGroupTypes { get; set; }
        public string XmlStudents { get; set; }
        public string XmlStaff { get; set; }
        public string XmlContactDetails { get; set; }
        public string XmlEmails { get; set; }
        public string XmlPhones { get; set; }
        public string XmlPersonToEmail { get; set; }
        public string XmlPersonToPhone { get; set; }
        public string XmlContacts { get; set; }
        public string XmlPreadmissions { get; set; }
        public XDocument XGroupMemberships { get; set; }
        public XDocument XContactDetails { get; set; }
        public XDocument XEmails { get; set; }
        public XDocument XPhones { get; set; }
        public XDocument XPersonToEmail { get; set; }
        public XDocument XPersonToPhone { get; set; }
        public XDocument XContacts { get; set; }
        public XDocument XGroups { get; set; }
        public XDocument XGroupTypes { get; set; }
        public XDocument XStudents { get; set; }
        public XDocument XStaff { get; set; }
        public XDocument XPreadmissions { get; set; }
        /// <summary>
        /// Built by GetXmlDataForContactImport from the link and address documents plus
        /// preadmission data rather than fetched directly.
        /// </summary>
        public XDocument XFilteredPhones { get; set; }
        public XDocument XFilteredEmails { get; set; }

        /// <summary>
        /// Resets every string to empty and every fetched document to null, so the next load calls
        /// the gateway again whatever the policy. XFilteredEmails and XFilteredPhones keep their
        /// contents until the person-link sets are next fetched.
        /// </summary>
        public void ClearSymetroCache()
        {
            XmlGroups = string.Empty;
            XmlStudents = string.Empty;
            XmlStaff = string.Empty;
            XmlContactDetails = string.Empty;
            XmlEmails = string.Empty;
            XmlPhones = string.Empty;
            XmlPersonToEmail = string.Empty;
            XmlPersonToPhone = string.Empty;
            XmlContacts = string.Empty;
            XmlPreadmissions = string.Empty;
            XmlGroupTypes = string.Empty;

            XGroupMemberships = null;
            XContactDetails = null;
            XEmails = null;
            XPhones = null;
            XPersonToEmail = null;
            XPersonToPhone = null;
            XContacts = null;
            XGroups = null;
            XStudents = null;
            XStaff = null;
            XPreadmissions = null;
            XGroupTypes = null;
        }

        /// <summary>
        /// Works on Current rather than this; as the class has a single instance they are the same
        /// object. If the gateway returns an empty string for a set, its check stays true and that
        /// set is fetched again on every call.
        /// </summary>
        public void GetXmlDataForContactImport()
        {
            // Emails are loaded before the person-to-email links because the join below reads
            // XEmails. If only the links need fetching, the cached XEmails is used.
            if (String.IsNullOrEmpty(Current.XmlEmails) || Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache)
            {
                Current.XmlEmails = SymetroGateway.DataInterface.GetEmails();
                Current.XEmails = Current.XmlEmails.ToXDocument();
            }

            if (String.IsNullOrEmpty(Current.XmlPhones) || Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache)
            {
                Current.XmlPhones = SymetroGateway.DataInterface.GetPhoneNumbers();
                Current.XPhones = Current.XmlPhones.ToXDocument();
            }

            if (String.IsNullOrEmpty(Current.XmlPersonToEmail) || Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache)
            {
                Current.XmlPersonToEmail = SymetroGateway.DataInterface.GetPersonEmails();
                Current.XPersonToEmail = Current.XmlPersonToEmail.ToXDocument();


                // Joins each PersonEmail link to the EmailAddress with the same EmailID text,
                // keeping only addresses whose Location is H or W. Each match becomes a
                // PersonEmail holding the PersonID element and the whole EmailAddress element, so
                // a person linked to two such addresses appears twice. Element returns null for a
                // missing child, so an entry lacking Location or EmailID makes .Value throw.
                Current.XFilteredEmails =
                    new XDocument(new XElement("PersonEmails",
                        Current.XPersonToEmail.Descendants("PersonEmail")
                            .Join(
                                Current.XEmails.Element("EmailAddresses")
                                    .Descendants("EmailAddress")
                                    .Where(ee => ee.Element("Location").Value == "H" || ee.Element("Location").Value == "W"),
                                personEmail => personEmail.Element("EmailID").Value,
                                email => email.Element("EmailID").Value,
                                (personEmail, email) => new XElement("PersonEmail", new object[] { personEmail.Element("PersonID"), email }))));
                // Preadmission applications are added only if XPreadmissions was loaded before
                // this call. Each application with at least one H or W email gives a single
                // PersonEmail. It holds the PersonID and all those emails reshaped into Location,
                // IsMainEmail and Email_Address elements. An applicant with two qualifying emails
                // therefore yields one element with two EmailAddress children.
                if (Current.XPreadmissions != null)
                {
                    var email_addresses = Current.XPreadmissions.Descendants("Application").Where(e => e.Element("EmailAddresses").Elements("Email").Any() &&
                        e.Element("EmailAddresses").Elements("Email").Any(ee => ee.Element("Location").Value == "H" || ee.Element("Location").Value == "W"))
                        .Select(a => new XElement("PersonEmail", new object[]
                                                                            {
                                                                                a.Element("PersonID"), 
                                                                                a.Element("EmailAddresses").Elements("Email")
                                                                                    .Where (ee => ee.Element("Location").Value == "H" || ee.Element("Location").Value == "W")
                                                                                    .Select(e => new XElement("EmailAddress", new object[]
                                                                                                                            {
                                                                                                                                e.Element("Location"),
                                                                                                                                new XElement("IsMainEmail", e.Element("IsMain").Value),
                                                                                                                                new XElement("Email_Address", e.Element("Address").Value)
                                                                                                                            }))
                                                                            }));

                    // Adding the sequence inserts each generated PersonEmail as a child of the
                    // PersonEmails root.
                    Current.XFilteredEmails.Element("PersonEmails").Add(email_addresses);
                }
            }

            // Same pattern as emails: XPhones must already be loaded, by the block above or an
            // earlier call, for the join to work.
            if (String.IsNullOrEmpty(Current.XmlPersonToPhone) || Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache)
            {
                Current.XmlPersonToPhone = SymetroGateway.DataInterface.GetPersonPhoneNumbers();
                Current.XPersonToPhone = Current.XmlPersonToPhone.ToXDocument();


                // Matches PersonTelephone links to Telephone entries under the root Telephone
                // element by TelephoneID text, keeping only Location M. Each match becomes a
                // PersonPhone holding the PersonID and the full Telephone element.
                Current.XFilteredPhones =
                    new XDocument(new XElement("PersonPhones",
                        Current.XPersonToPhone.Descendants("PersonTelephone")
                            .Join(
                                Current.XPhones.Element("Telephone").Descendants("Telephone")
                                    .Where(ee => ee.Element("Location").Value == "M"),
                                personPhone => personPhone.Element("TelephoneID").Value,
                                phone => phone.Element("TelephoneID").Value,
                                (personPhone, phone) => new XElement("PersonPhone", new object[] { personPhone.Element("PersonID"), phone }))));
                if (Current.XPreadmissions != null)
                {
                    // Each applicant with at least one M telephone gives one PersonPhone. It
                    // carries the PersonID and every M number reshaped into Location,
                    // IsMainTelephone and TelephoneNumber elements.
                    var phone_numbers = Current.XPreadmissions.Descendants("Application").Where(e => e.Element("TelephoneNumbers").Elements("Telephone").Count() > 0 && 
                                        e.Element("TelephoneNumbers").Elements("Telephone").Any(ee => ee.Element("Location").Value=="M"))
                        .Select(a => new XElement("PersonPhone", new object[]
                                                                            {
                                                                                a.Element("PersonID"), 
                                                                                a.Element("TelephoneNumbers").Elements("Telephone")
                                                                                    .Where (ee => ee.Element("Location").Value == "M")
                                                                                    .Select(e => new XElement("Telephone", new object[]
                                                                                                                            {
                                                                                                                                e.Element("Location"),
                                                                                                                                new XElement("IsMainTelephone", e.Element("IsMain").Value),
                                                                                                                                new XElement("TelephoneNumber", e.Element("Number").Value)
                                                                                                                            }))
                                                                            }));

                    Current.XFilteredPhones.Element("PersonPhones").Add(phone_numbers);
                }
            }

            if (String.IsNullOrEmpty(Current.XmlContactDetails) || Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache)
            {
                  Current.XmlContactDetails = SymetroGateway.DataInterface.GetStudentContactLinks();
                  Current.XContactDetails = Current.XmlContactDetails.ToXDocument();
                if (Current.XPreadmissions != null)
                {
                    // Each preadmission Contact becomes a StudentContact whose Student is the
                    // PersonID of its enclosing Application, two parents up, and whose Contact is
                    // its MisID. ParentalResponsibility becomes T when the text is true in any
                    // letter case or exactly t, otherwise F. For example, True gives T and no
                    // gives F.
                    var preadmission_contacts = Current.XPreadmissions.Descendants("Application").Elements("Contacts").Elements("Contact").Select(b => new XElement("StudentContact", new object[]                        
                                {
                                    new XElement("Student", b.Parent.Parent.Element("PersonID").Value), 
                                    new XElement("Contact", b.Element("MisID").Value), 
                                    b.Element("ContactStatus"), 
                                    b.Element("Priority"), 
                                    new XElement("ParentalResponsibility", b.Element("ParentalResponsibility").Value.ToLower() == "true" || b.Element("ParentalResponsibility").Value == "t" ?"T":"F")
                                }))
                                .Where(
                                    PA =>
                                    !Current.XContactDetails.Descendants("StudentContact")
                                                              .Any(
                                                                  k =>
                                                                  k.Element("Student").Value == PA.Element("Student").Value &&
                                                                  k.Element("Contact").Value == PA.Element("Contact").Value));
                    // Pairs whose Student and Contact values already appear in the fetched links
                    // are left out, so a link present in both sources is not added twice.
                    Current.XContactDetails.Element("StudentContacts").Add(preadmission_contacts);
                }
            }

            // Contacts use the same fetch condition as the other sets, written inverted so that a
            // cached set under a non-refresh policy returns early.
            if (!String.IsNullOrEmpty(Current.XmlContacts) && Current.CachePolicyPolicy != SymetroDataCachePolicy.RefreshCache)
                return;
                
            Current.XmlContacts = SymetroGateway.DataInterface.GetContacts();
            Current.XContacts = Current.XmlContacts.ToXDocument();
        }
    }
}
