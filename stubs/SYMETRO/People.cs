// Stand-in for SYMETRO, the school's management system host: its person entities (students,
// employees, contacts and their addresses, telephones and e-mails), read from the same sample
// school datasets that SYMETRO's data export serves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SYMETRO.Entities
{
    public class StringAttribute
    {
        public string Value { get; internal set; }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>A coded lookup value (location, title, relationship, main flag, address type...).</summary>
    public class Lookup
    {
        public string Code { get; internal set; }

        public string Description { get; internal set; }

        public StringAttribute CodeAttribute
        {
            get { return new StringAttribute { Value = Code }; }
        }

        public StringAttribute DescriptionAttribute
        {
            get { return new StringAttribute { Value = Description }; }
        }
    }

    public class LookupAttribute
    {
        public Lookup Value { get; internal set; }

        public string Description
        {
            get { return Value == null ? null : Value.Description; }
        }
    }

    public class Person
    {
        public Person(int personID)
        {
            PersonID = personID;
            var row = People.Find(personID);
            if (row != null)
            {
                Forename = (string)row.Element("Forename");
                Surname = (string)row.Element("Surname");
                var chosen = (string)row.Element("ChosenName");
                ChosenFullName = (string.IsNullOrEmpty(chosen) ? Forename : chosen) + " " + Surname;
            }
        }

        public int PersonID { get; private set; }

        public string Forename { get; private set; }

        public string Surname { get; private set; }

        public string ChosenFullName { get; private set; }

        public Telephone MainTelephone
        {
            get { return People.Telephones(PersonID).Value.Cast<Telephone>().FirstOrDefault(t => t.Main.Code == "T"); }
        }
    }

    public class Telephone
    {
        public string Number { get; internal set; }

        public Lookup Location { get; internal set; }

        public Lookup Main { get; internal set; }

        public LookupAttribute MainAttribute
        {
            get { return new LookupAttribute { Value = new Lookup { Code = Main.Code, Description = Main.Code == "T" ? "Yes" : "No" } }; }
        }
    }

    public class TelephoneCollection
    {
        public IList Value { get; internal set; }

        public Telephone GetMainHome()
        {
            return Value.Cast<Telephone>().FirstOrDefault(t => t.Location.Code == "H" && t.Main.Code == "T")
                ?? Value.Cast<Telephone>().FirstOrDefault(t => t.Location.Code == "H") ?? new Telephone { Number = string.Empty };
        }
    }

    public class EMail
    {
        public string Address { get; internal set; }

        public Lookup Location { get; internal set; }

        public Lookup Main { get; internal set; }
    }

    public class EMailCollection
    {
        public IList Value { get; internal set; }
    }

    public class Communication
    {
        public TelephoneCollection Phones { get; internal set; }

        public EMailCollection Emails { get; internal set; }
    }

    public class PersonAddress
    {
        public int ID { get; internal set; }

        public Lookup AddressType { get; internal set; }

        public string Apartment { get; internal set; }

        public string HouseName { get; internal set; }

        public string HouseNumber { get; internal set; }

        public string Street { get; internal set; }

        public string District { get; internal set; }

        public string Town { get; internal set; }

        public string County { get; internal set; }

        public string Postcode { get; internal set; }

        public Lookup Country { get; internal set; }

        public string[] MultiLineAddress
        {
            get { return new[] { Apartment, HouseName, (HouseNumber + " " + Street).Trim(), District, Town, County, Postcode }; }
        }

        internal DateTime? StartDate { get; set; }

        internal DateTime? EndDate { get; set; }
    }

    public class PersonAddressCollection : IEnumerable
    {
        internal List<PersonAddress> Items { get; set; }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public class StudentAddresses
    {
        internal PersonAddressCollection All { get; set; }

        public PersonAddressCollection GetCurrentAddresses(DateTime date)
        {
            return new PersonAddressCollection { Items = All.Items.Where(a => (a.StartDate ?? DateTime.MinValue) <= date && (a.EndDate ?? DateTime.MaxValue) >= date).ToList() };
        }
    }

    public class StudentContact
    {
        public Person ContactPerson { get; internal set; }

        public int Priority { get; internal set; }

        public bool ParentalResponsibility { get; internal set; }

        public Lookup RelationType { get; internal set; }
    }

    public class StudentContactCollection
    {
        public IList Value { get; internal set; }

        public StudentContact Item(int index)
        {
            return (StudentContact)Value[index];
        }
    }

    public class FamilyDetails
    {
        public StudentContactCollection StudentContacts { get; internal set; }
    }

    public class Student
    {
        public int PersonID { get; internal set; }

        public string Forename { get; internal set; }

        public string Surname { get; internal set; }

        public string ChosenName { get; internal set; }

        public string ChosenFullName
        {
            get { return (string.IsNullOrEmpty(ChosenName) ? Forename : ChosenName) + " " + Surname; }
        }

        public string Addressee { get; internal set; }

        public string Salutation { get; internal set; }

        public DateTime DateOfAdmission { get; internal set; }

        public StudentAddresses StudAddresses { get; internal set; }

        public Communication Communication { get; internal set; }

        public StudentContactCollection StudentContacts { get; internal set; }

        public FamilyDetails FamilyDetails
        {
            get { return new FamilyDetails { StudentContacts = StudentContacts }; }
        }
    }

    public class Employee
    {
        public int PersonID { get; internal set; }

        public string Forename { get; internal set; }

        public string Surname { get; internal set; }

        public Lookup Title { get; internal set; }

        public string ChosenFullName
        {
            get { return Forename + " " + Surname; }
        }

        public PersonAddressCollection Addresses { get; internal set; }

        public TelephoneCollection Telephones { get; internal set; }

        public EMailCollection EMails { get; internal set; }
    }

    public class Contact
    {
        public int PersonID { get; internal set; }

        public string Forename { get; internal set; }

        public string Surname { get; internal set; }

        public Lookup Title { get; internal set; }

        public string Addressee { get; internal set; }

        public string Salutation { get; internal set; }

        public EMailCollection Emails { get; internal set; }

        public TelephoneCollection Phones { get; internal set; }
    }

    /// <summary>Reads people and their contact details from the school's datasets.</summary>
    internal static class People
    {
        private static readonly Dictionary<string, string> Locations = new Dictionary<string, string> { { "H", "Home" }, { "M", "Mobile" }, { "W", "Work" } };

        internal static XElement Find(int personID)
        {
            return new[] { Tuple.Create("13", "Student"), Tuple.Create("11", "Employee"), Tuple.Create("1", "Contact") }
                .SelectMany(d => Database.Rows(d.Item1, d.Item2))
                .Concat(Database.Rows("10", "Application"))
                .FirstOrDefault(r => (int)r.Element("PersonID") == personID);
        }

        internal static Lookup Location(string code)
        {
            string description;
            return new Lookup { Code = code, Description = Locations.TryGetValue(code, out description) ? description : "Other" };
        }

        internal static TelephoneCollection Telephones(int personID)
        {
            var ids = Database.Rows("8", "PersonTelephone").Where(l => (int)l.Element("PersonID") == personID).Select(l => (string)l.Element("TelephoneID")).ToList();
            return new TelephoneCollection
            {
                Value = Database.Rows("9", "Telephone").Where(t => ids.Contains((string)t.Element("TelephoneID"))).Select(t => new Telephone
                {
                    Number = (string)t.Element("TelephoneNumber"),
                    Location = Location((string)t.Element("Location")),
                    Main = new Lookup { Code = (string)t.Element("IsMainTelephone") }
                }).ToList()
            };
        }

        internal static EMailCollection Emails(int personID)
        {
            var ids = Database.Rows("6", "PersonEmail").Where(l => (int)l.Element("PersonID") == personID).Select(l => (string)l.Element("EmailID")).ToList();
            return new EMailCollection
            {
                Value = Database.Rows("2", "EmailAddress").Where(e => ids.Contains((string)e.Element("EmailID"))).Select(e => new EMail
                {
                    Address = (string)e.Element("Email_Address"),
                    Location = Location((string)e.Element("Location")),
                    Main = new Lookup { Code = (string)e.Element("IsMainEmail") }
                }).ToList()
            };
        }

        internal static PersonAddressCollection Addresses(int personID)
        {
            var addresses = Database.Rows("0", "Address").ToList();
            return new PersonAddressCollection
            {
                Items = Database.Rows("35", "PersonAddress").Where(l => (int)l.Element("PersonID") == personID)
                    .Select(l => new { Link = l, Address = addresses.Single(a => (string)a.Element("AddressID") == (string)l.Element("AddressID")) })
                    .Select(x => new PersonAddress
                    {
                        ID = (int)x.Address.Element("AddressID"),
                        AddressType = new Lookup { Code = (string)x.Link.Element("AddressType") },
                        Apartment = (string)x.Address.Element("Apartment"),
                        HouseName = (string)x.Address.Element("HouseName"),
                        HouseNumber = (string)x.Address.Element("HouseNo"),
                        Street = (string)x.Address.Element("Street"),
                        District = (string)x.Address.Element("District"),
                        Town = (string)x.Address.Element("TownOrCity"),
                        County = (string)x.Address.Element("County"),
                        Postcode = (string)x.Address.Element("PostCode"),
                        Country = new Lookup { Description = (string)x.Address.Element("Country") },
                        StartDate = Date(x.Link.Element("StartDate")),
                        EndDate = Date(x.Link.Element("EndDate"))
                    }).ToList()
            };
        }

        internal static StudentContactCollection StudentContacts(int studentID)
        {
            return new StudentContactCollection
            {
                Value = Database.Rows("12", "StudentContact").Where(l => (int)l.Element("Student") == studentID).Select(l => new StudentContact
                {
                    ContactPerson = new Person((int)l.Element("Contact")),
                    Priority = (int)l.Element("Priority"),
                    ParentalResponsibility = (string)l.Element("ParentalResponsibility") == "T",
                    RelationType = new Lookup { Description = (string)l.Element("Relationship") }
                }).ToList()
            };
        }

        internal static DateTime? Date(XElement element)
        {
            return string.IsNullOrEmpty((string)element) ? (DateTime?)null : (DateTime)element;
        }
    }
}
