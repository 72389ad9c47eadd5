// Stand-in for SYMETRO, the school's management system host: its session cache (where connect.ini
// is, the logged-in user and school, that user's process permissions).
using System;
using System.Collections.Generic;

namespace SYMETRO.Entities
{
    public static class Cache
    {
        public static string ConnectINIDirectoryLocation { get; set; }

        public static string LogFile { get; set; }

        public static bool ThirdPartyLogin { get; set; }

        public static CurrentUser CurrentUser { get; internal set; }

        public static School CurrentSchool { get; internal set; }

        public static ICollection<string> ProcessPermissions { get; internal set; } = new List<string>();

        public static string WildcardAny
        {
            get { return "%"; }
        }
    }

    public class CurrentUser
    {
        public int PersonID { get; internal set; }

        public string UserID { get; internal set; }
    }

    public class School
    {
        public int SchoolId { get; internal set; }

        public string SchoolName { get; internal set; }

        public string LEANumber { get; internal set; }

        public string SchoolNumber { get; internal set; }

        public int RegionId { get; internal set; }

        internal string DENINumber { get; set; }

        public string GetDENINumber()
        {
            return DENINumber;
        }
    }
}
