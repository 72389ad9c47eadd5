// Stand-in for SYMETRO, the school's management system host: admissions (applications of children
// not yet on roll), read from the sample school's applications dataset.
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using SYMETRO.Entities;
using SYMETRO.Entities.Admissions;

namespace SYMETRO.Entities.Admissions
{
    public class Applicant
    {
        public int PersonID { get; internal set; }

        public string Forename { get; internal set; }

        public string Surname { get; internal set; }

        public string ChosenName { get; internal set; }

        public string ChosenFullName
        {
            get { return (string.IsNullOrEmpty(ChosenName) ? Forename : ChosenName) + " " + Surname; }
        }
    }

    public class Application
    {
        public int ID { get; internal set; }

        public Applicant Applicant { get; internal set; }
    }

    public class ApplicationResidency : PersonAddress
    {
        public Address Address { get; internal set; }
    }

    public class Address
    {
        public int ID { get; internal set; }
    }

    public class ApplicationResidencyCollection : PersonAddressCollection
    {
    }

    public class DetailedApplication
    {
        public Applicant Applicant { get; internal set; }

        public string Addressee { get; internal set; }

        public string Salutation { get; internal set; }

        public StringAttribute PreferredForenameAttribute { get; internal set; }

        public StringAttribute PreferredSurnameAttribute { get; internal set; }

        public LookupAttribute HomeLanguageAttribute { get; internal set; }

        public TelephoneCollection Phones { get; internal set; }

        public EMailCollection Emails { get; internal set; }

        public object AddressCollection { get; internal set; }

        public StudentContactCollection Contacts { get; internal set; }
    }
}

namespace SYMETRO.Processes.Admissions
{
    public class ApplicationBrowser
    {
        public IList Applications { get; private set; } = new ArrayList();

        /// <summary>Applications whose applicant's surname and forename start with the given text (all for "").</summary>
        public void Search(string surname, string forename, int admissionGroupId, int yearGroupId, int statusId)
        {
            Applications = Database.Rows("10", "Application")
                .Where(a => ((string)a.Element("Surname")).StartsWith(surname) && ((string)a.Element("Forename")).StartsWith(forename))
                .Select(a => new Application { ID = (int)a.Element("PersonID"), Applicant = MaintainApplication.ApplicantOf(a) }).ToList();
        }
    }

    public class MaintainApplication
    {
        public DetailedApplication DetailedApplication { get; private set; }

        public void RetrieveApplication(int applicationID)
        {
            var row = Database.Rows("10", "Application").Single(a => (int)a.Element("PersonID") == applicationID);
            var personID = (int)row.Element("PersonID");
            var addresses = People.Addresses(personID);
            DetailedApplication = new DetailedApplication
            {
                Applicant = ApplicantOf(row),
                Addressee = (string)row.Element("ParentalAddressee"),
                Salutation = (string)row.Element("ParentalSalutation"),
                PreferredForenameAttribute = new StringAttribute { Value = string.Empty },
                PreferredSurnameAttribute = new StringAttribute { Value = string.Empty },
                HomeLanguageAttribute = new LookupAttribute { Value = new Lookup { Code = "ENG", Description = "English" } },
                Phones = new TelephoneCollection { Value = row.Element("TelephoneNumbers").Elements("Telephone").Select(t => new Telephone
                {
                    Number = (string)t.Element("Number"),
                    Location = People.Location((string)t.Element("Location")),
                    Main = new Lookup { Code = (string)t.Element("IsMain") }
                }).ToList() },
                Emails = new EMailCollection { Value = row.Element("EmailAddresses").Elements("Email").Select(e => new EMail
                {
                    Address = (string)e.Element("Address"),
                    Location = People.Location((string)e.Element("Location")),
                    Main = new Lookup { Code = (string)e.Element("IsMain") }
                }).ToList() },
                AddressCollection = new ApplicationResidencyCollection { Items = addresses.Cast<PersonAddress>().Select(a => (PersonAddress)new ApplicationResidency
                {
                    Address = new Address { ID = a.ID }, AddressType = a.AddressType, Apartment = a.Apartment, HouseName = a.HouseName, HouseNumber = a.HouseNumber,
                    Street = a.Street, District = a.District, Town = a.Town, County = a.County, Postcode = a.Postcode, Country = a.Country
                }).ToList() },
                Contacts = new StudentContactCollection { Value = row.Element("Contacts").Elements("Contact").Select(c => new StudentContact
                {
                    ContactPerson = new Person((int)c.Element("MisID")),
                    Priority = (int)c.Element("Priority"),
                    ParentalResponsibility = ((string)c.Element("ParentalResponsibility")).ToLower() == "true",
                    RelationType = new Lookup { Description = (string)c.Element("Relationship") }
                }).ToList() }
            };
        }

        internal static Applicant ApplicantOf(XElement row)
        {
            return new Applicant { PersonID = (int)row.Element("PersonID"), Forename = (string)row.Element("Forename"), Surname = (string)row.Element("Surname") };
        }
    }
}
