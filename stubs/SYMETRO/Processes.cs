// Stand-in for SYMETRO, the school's management system host: the processes that load one student,
// employee or contact, the contact-information XML export, and the document server.
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using SYMETRO.Entities;

namespace SYMETRO.Processes
{
    public class EditStudentInformationReadOnly
    {
        /// <summary>-1 with no Student when the person is not a student on the school's roll.</summary>
        public int PersonID { get; private set; } = -1;

        public Student Student { get; private set; }

        public void Load(Person person, DateTime date)
        {
            var row = Database.Rows("13", "Student").FirstOrDefault(s => (int)s.Element("PersonID") == person.PersonID);
            PersonID = row == null ? -1 : person.PersonID;
            Student = row == null ? null : new Student
            {
                PersonID = person.PersonID,
                Forename = (string)row.Element("Forename"),
                Surname = (string)row.Element("Surname"),
                ChosenName = (string)row.Element("ChosenName"),
                Addressee = (string)row.Element("ParentalAddressee"),
                Salutation = (string)row.Element("ParentalSalutation"),
                DateOfAdmission = People.Date(row.Element("AdmissionDate")) ?? DateTime.MinValue,
                StudAddresses = new StudentAddresses { All = People.Addresses(person.PersonID) },
                Communication = new Communication { Phones = People.Telephones(person.PersonID), Emails = People.Emails(person.PersonID) },
                StudentContacts = People.StudentContacts(person.PersonID)
            };
        }
    }

    public class EditEmployee
    {
        public Employee Employee { get; private set; }

        public void Load(int personID, DateTime date)
        {
            var row = Database.Rows("11", "Employee").FirstOrDefault(e => (int)e.Element("PersonID") == personID);
            Employee = row == null ? new Employee { PersonID = -1 } : new Employee
            {
                PersonID = personID,
                Forename = (string)row.Element("Forename"),
                Surname = (string)row.Element("Surname"),
                Title = new Lookup { Code = (string)row.Element("Title"), Description = (string)row.Element("Title") },
                Addresses = People.Addresses(personID),
                Telephones = People.Telephones(personID),
                EMails = People.Emails(personID)
            };
        }
    }

    public class EditContact
    {
        public Contact Contact { get; private set; }

        public void Populate(Person person)
        {
            var row = Database.Rows("1", "Contact").FirstOrDefault(c => (int)c.Element("PersonID") == person.PersonID);
            Contact = row == null ? new Contact { PersonID = -1 } : new Contact
            {
                PersonID = person.PersonID,
                Forename = (string)row.Element("Forename"),
                Surname = (string)row.Element("Surname"),
                Title = new Lookup { Code = (string)row.Element("Title"), Description = (string)row.Element("Title") },
                Addressee = (string)row.Element("Addressee"),
                Salutation = (string)row.Element("Salutation"),
                Emails = People.Emails(person.PersonID),
                Phones = People.Telephones(person.PersonID)
            };
        }
    }

    /// <summary>Third-party export of contact information as XML data sets.</summary>
    public class TPPersonContactInfo
    {
        private static readonly string[] AddressColumns = { "AddressId", "Apartment", "HouseName", "HouseNo", "Street", "District", "TownOrCity", "County", "PostCode", "Country", "SingleLineAddress" };

        public string GetXmlAddresses()
        {
            return new XElement("Addresses", Database.Rows("0", "Address").Select(a => new XElement("Address",
                AddressColumns.Select(c => new XElement(c, (string)a.Element(c == "AddressId" ? "AddressID" : c)))))).ToString();
        }

        public string GetXmlPersonAddresses(int personID)
        {
            return new XElement("PersonAddresses", Database.Rows("35", "PersonAddress").Where(l => (int)l.Element("PersonID") == personID)
                .Select(l => new XElement("PersonAddress",
                    new XElement("AddressId", (string)l.Element("AddressID")),
                    new XElement("AddressType", (string)l.Element("AddressType")),
                    new XElement("StartDate", (string)l.Element("StartDate")),
                    new XElement("EndDate", (string)l.Element("EndDate"))))).ToString();
        }

        public string GetXmlTelephones()
        {
            var phones = Database.Rows("9", "Telephone").ToList();
            return new XElement("Telephones", Database.Rows("8", "PersonTelephone").Select(l => new XElement("Telephone",
                new XElement("PersonId", (string)l.Element("PersonID")),
                phones.Single(p => (string)p.Element("TelephoneID") == (string)l.Element("TelephoneID")).Elements()))).ToString();
        }
    }

    /// <summary>SYMETRO's document server: documents linked to a person, and their attachments.</summary>
    public static class DocumentManagement
    {
        public static Documents GetDocuments(int personID)
        {
            return new Documents(Database.Rows("Documents", "Document").Where(d => (int)d.Element("PersonID") == personID).Select(d => new Document(d)).ToList());
        }

        public static byte[] Attachment(Document document)
        {
            return Encoding.UTF8.GetBytes(document.Content);
        }
    }
}

namespace SYMETRO.Entities
{
    public class DocumentType
    {
        public string Description { get; internal set; }
    }

    public class Document
    {
        internal Document(XElement row)
        {
            AttachmentName = (string)row.Element("AttachmentName");
            Summary = (string)row.Element("Summary");
            DocumentType = new DocumentType { Description = (string)row.Element("DocumentType") };
            Content = (string)row.Element("Content");
        }

        public string AttachmentName { get; private set; }

        public string Summary { get; private set; }

        public DocumentType DocumentType { get; private set; }

        internal string Content { get; private set; }
    }

    public class Documents : IEnumerable
    {
        private readonly IList items;

        internal Documents(IList items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
