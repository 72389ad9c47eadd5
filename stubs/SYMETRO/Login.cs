// Stand-in for SYMETRO, the school's management system host: logging a third-party application in.
// Only the user and password in the database's settings (Data/School.xml) are accepted; others are
// refused with SQL Server's login failure.
using System;
using System.Linq;
using System.Xml.Linq;
using SYMETRO.Entities;

namespace SYMETRO.Processes
{
    public class Login
    {
        public int GetDatabaseSignature(string user, string password, string thirdPartyId, bool thirdParty)
        {
            Database.CheckUser(user, password);
            return Database.Signature;
        }

        public void Init(int signature, string user, string password)
        {
            var account = Database.CheckUser(user, password);
            if (signature != Database.Signature)
            {
                throw new ProcessUnavailableException("The database signature " + signature + " is not this database's.");
            }
            var school = Database.School;
            Cache.CurrentSchool = new School
            {
                SchoolId = (int)school.Attribute("SchoolId"),
                SchoolName = (string)school.Attribute("SchoolName"),
                LEANumber = (string)school.Attribute("LEANumber"),
                SchoolNumber = (string)school.Attribute("SchoolNumber"),
                RegionId = (int)school.Attribute("RegionId"),
                DENINumber = (string)school.Attribute("DENINumber")
            };
            Cache.ProcessPermissions = account.Elements("Permission").Select(p => p.Value).ToList();
            Cache.CurrentUser = new CurrentUser { PersonID = (int)account.Attribute("PersonID"), UserID = user };
        }

        public void Logout()
        {
            Cache.CurrentUser = null;
            Cache.CurrentSchool = null;
            Cache.ProcessPermissions = new System.Collections.Generic.List<string>();
        }
    }

    public class ProcessUnavailableException : Exception
    {
        public ProcessUnavailableException(string message) : base(message)
        {
        }
    }

    /// <summary>The logged-in user lacks the permission named in the message.</summary>
    public class PermissionsNotSuppliedException : Exception
    {
        public PermissionsNotSuppliedException(string permission) : base(permission)
        {
        }
    }

    /// <summary>
    /// SYMETRO's dinner money: records a payment taken elsewhere (through Talvenia) on a student's or
    /// employee's dinner money account.
    /// </summary>
    public class TPDinnerMoney
    {
        public bool WritePayment(int personID, long reference, decimal amount, DateTime date)
        {
            return new[] { "30", "31" }.Any(dataset => Database.Write(dataset, doc =>
            {
                var statement = doc.Root.Elements("Statement").FirstOrDefault(s => (int)s.Element("PersonID") == personID);
                if (statement == null)
                {
                    return false;
                }
                var balance = (decimal)statement.Element("Balance") + amount;
                statement.Element("Transactions").Add(new XElement("Transaction",
                    new XElement("Reference", reference), new XElement("Date", date.ToString("yyyy-MM-dd")), new XElement("Type", "Talvenia"),
                    new XElement("Description", "Talvenia payment"), new XElement("Amount", amount), new XElement("Balance", balance)));
                statement.Element("Balance").Value = balance.ToString(System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }));
        }
    }

    /// <summary>SYMETRO's third-party data export: one dataset's XML by its number.</summary>
    public class TPDataExport
    {
        public string GetXml(string dataset)
        {
            return Database.Export(dataset);
        }
    }
}
