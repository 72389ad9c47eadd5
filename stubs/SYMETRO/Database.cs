// Stand-in for SYMETRO, the school's management system host: its database. It reads the school,
// its one accepted user and the school's data from the folder connect.ini names (XML files shaped
// as the datasets SYMETRO exports), and raises SqlException as SQL Server does on a failed login.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace SYMETRO
{
    internal static class Database
    {
        // Which permission each exported dataset needs.
        private static readonly Dictionary<string, string> Areas = new Dictionary<string, string>
        {
            { "0", "Contacts" }, { "1", "Contacts" }, { "2", "Contacts" }, { "6", "Contacts" }, { "8", "Contacts" }, { "9", "Contacts" },
            { "12", "Contacts" }, { "35", "Contacts" }, { "32", "Students" }, { "13", "Students" }, { "10", "Admissions" }, { "11", "Staff" },
            { "3", "Groups" }, { "4", "Groups" }, { "14", "Groups" }, { "16", "Timetables" }, { "19", "Timetables" }, { "21", "Timetables" },
            { "22", "Timetables" }, { "23", "Exams" }, { "25", "Exams" }, { "33", "Behaviour" }, { "45", "Behaviour" }, { "34", "Achievements" },
            { "46", "Achievements" }, { "41", "Attendance" }, { "42", "Attendance" }, { "43", "Attendance" }, { "36", "Medical" }, { "37", "Medical" },
            { "44", "Assessment" }, { "47", "Assessment" }, { "30", "DinnerMoney" }, { "31", "DinnerMoney" }, { "Documents", "Documents" }
        };

        private static readonly Dictionary<string, XDocument> Loaded = new Dictionary<string, XDocument>();

        internal static string Folder
        {
            get
            {
                var iniFolder = string.IsNullOrEmpty(Entities.Cache.ConnectINIDirectoryLocation)
                    ? Path.GetDirectoryName(typeof(Database).Assembly.Location)
                    : Entities.Cache.ConnectINIDirectoryLocation;
                var ini = Path.Combine(iniFolder, "connect.ini");
                var database = File.Exists(ini)
                    ? File.ReadAllLines(ini).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2 && p[0].Trim() == "Database").Select(p => p[1].Trim()).FirstOrDefault()
                    : null;
                if (database == null)
                {
                    throw SqlError("A network-related or instance-specific error occurred while establishing a connection to SQL Server. No database is named in " + ini);
                }
                return Path.Combine(iniFolder, database);
            }
        }

        internal static XElement School
        {
            get { return Read("School").Root; }
        }

        /// <summary>The settings' user when the password matches, else SQL Server's login failure.</summary>
        internal static XElement CheckUser(string user, string password)
        {
            var found = School.Elements("User").FirstOrDefault(u => (string)u.Attribute("Name") == user && (string)u.Attribute("Password") == password);
            if (found == null)
            {
                throw SqlError("Login failed for user '" + user + "'.");
            }
            return found;
        }

        internal static int Signature
        {
            get { return int.Parse((string)School.Attribute("LEANumber") + (string)School.Attribute("SchoolNumber")); }
        }

        /// <summary>A dataset's XML (empty when the school holds none), for the logged-in user only.</summary>
        internal static string Export(string dataset)
        {
            dataset = Path.GetFileNameWithoutExtension(dataset);
            if (Entities.Cache.CurrentUser == null)
            {
                throw new Processes.ProcessUnavailableException("Not logged in to SYMETRO.");
            }
            string area;
            if (Areas.TryGetValue(dataset, out area) && !Entities.Cache.ProcessPermissions.Contains(area))
            {
                throw new Processes.PermissionsNotSuppliedException(area);
            }
            if (!File.Exists(Path.Combine(Folder, dataset + ".xml")))
            {
                return string.Empty;
            }
            lock (Loaded)
            {
                return Read(dataset).ToString();
            }
        }

        /// <summary>Changes a dataset in the database (for the life of the process), for the logged-in user only.</summary>
        internal static T Write<T>(string dataset, Func<XDocument, T> change)
        {
            Export(dataset);
            lock (Loaded)
            {
                return change(Read(dataset));
            }
        }

        internal static XDocument Read(string dataset)
        {
            var file = Path.Combine(Folder, dataset + ".xml");
            lock (Loaded)
            {
                XDocument doc;
                if (!Loaded.TryGetValue(file, out doc))
                {
                    Loaded[file] = doc = XDocument.Load(file);
                }
                return doc;
            }
        }

        /// <summary>Rows of a dataset for the logged-in user, as the person and contact processes read them.</summary>
        internal static IEnumerable<XElement> Rows(string dataset, string row)
        {
            Export(dataset);
            return Read(dataset).Root.Elements(row);
        }

        /// <summary>SqlException has no public constructor: build one as SqlClient does, through its internal factory.</summary>
        internal static SqlException SqlError(string message)
        {
            const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            var errorCtor = typeof(SqlError).GetConstructors(Any).OrderByDescending(c => c.GetParameters().Length).First();
            var values = errorCtor.GetParameters().Select((p, i) =>
                i == 0 ? (object)18456 : i == 2 ? (object)(byte)14 : i == 3 ? (object)"SYMETRO" : i == 4 ? (object)message : i == 5 ? (object)string.Empty
                : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", Any).Invoke(errors, new[] { errorCtor.Invoke(values) });
            var create = typeof(SqlException).GetMethods(Any).Where(m => m.Name == "CreateException").OrderBy(m => m.GetParameters().Length).First();
            return (SqlException)create.Invoke(null, new object[] { errors, "11.00.0000" });
        }
    }
}
