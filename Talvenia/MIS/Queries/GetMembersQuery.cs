/*
 * Builds one combined member list from up to three SYMETRO sources (students, pre-admissions and
 * staff), reading each only when its flag is set in membersToGet. Each source's XML string and
 * parsed document are kept in the shared SymetroDataCache.Current and reused across queries. They
 * are fetched through the gateway only when empty or when the cache policy asks for a refresh.
 * Sources are added in a fixed order, and pre-admissions and staff skip any PersonID already
 * present, so the earlier source wins.
 */
namespace Talvenia.MIS.Queries
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using Talvenia.Entities;
    using SyncGateway;

    /// <summary>
    /// Gets all members (students, preadmissions, staff) in school.
    /// </summary>
    public class GetMembersQuery : IDefineASIMSQuery<IEnumerable<Member>>
    {
        private readonly MemberTypes membersToGet;
        /// <summary>
        /// Null is treated as false when pre-admissions are fetched.
        /// </summary>
        private readonly bool? excludePreviouslyAdmittedAdmissionGroups;

        public GetMembersQuery(MemberTypes membersToGet, bool? excludePreviouslyAdmittedAdmissionGroups)
        {
            this.membersToGet = membersToGet;
            this.excludePreviouslyAdmittedAdmissionGroups = excludePreviouslyAdmittedAdmissionGroups;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>An enumerable of members wrapped in SYMETRO entities</returns>
        public IEnumerable<Member> Execute()
        {
            var allMembers = new List<Member>();

            // A bitwise test, so one call can request several member types at once.
            if (((int)membersToGet & (int)MemberTypes.Students) == (int)MemberTypes.Students)
            {
                // The XML text and its parsed XDocument are replaced together, and the code below
                // reads only the XDocument, so the parse must follow the fetch.
                if (string.IsNullOrEmpty(SymetroDataCache.Current.XmlStudents) || SymetroDataCache.Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache)
                {
                    SymetroDataCache.Current.XmlStudents = SymetroGateway.DataInterface.GetStudents();
                    SymetroDataCache.Current.XStudents = SymetroDataCache.Current.XmlStudents.ToXDocument();
                }

                // Students are kept when DateOfLeaving is empty or today or later, and
                // AdmissionDate is empty or today or earlier; a leaving date of yesterday or an
                // admission date of tomorrow excludes them. Every listed element must exist on
                // each Student. A non-blank trimmed ChosenName replaces Forename, "Year 10"
                // becomes "10", and an empty RegGroup becomes "N/A".
                allMembers.AddRange(
                    SymetroDataCache.Current.XStudents.Descendants("Student").Where(s => string.IsNullOrEmpty(s.Element("DateOfLeaving").Value) || DateTime.Parse(s.Element("DateOfLeaving").Value) >= DateTime.Today)
                        .Where(x => string.IsNullOrEmpty(x.Element("AdmissionDate").Value) || DateTime.Parse(x.Element("AdmissionDate").Value) <= DateTime.Today)
                        .Select(item => new Member
                        {
                            Forename = string.IsNullOrEmpty(item.Element("ChosenName").Value.Trim()) ? item.Element("Forename").Value.Trim() : item.Element("ChosenName").Value.Trim(),
                            Surname = item.Element("Surname").Value,
                            Year = item.Element("YearGroup").Value.Replace("Year ", string.Empty).Trim(),
                            Form = item.Element("RegGroup").Value == string.Empty ? "N/A" : item.Element("RegGroup").Value,
                            MisID = item.Element("PersonID").Value,
                            Role = SyncGateway.Roles.Student,
                            RollMode = item.Element("RollMode").Value,
                            Salutation = item.Element("ParentalSalutation").Value,
                            Gender = item.Element("Gender").Value,
                            UPN = item.Element("UPN").Value,
                            AdmissionNumber = item.Element("AdmissionNumber").Value
                        }));
            }

            if (((int)membersToGet & (int)MemberTypes.PreAdmissionStudents) == (int)MemberTypes.PreAdmissionStudents)
            {
                if (string.IsNullOrEmpty(SymetroDataCache.Current.XmlPreadmissions) || SymetroDataCache.Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache)
                {
                    // The exclude flag only affects a fresh fetch, and a cached document keeps
                    // whatever setting was used when it was loaded.
                    SymetroDataCache.Current.XmlPreadmissions = SymetroGateway.DataInterface.GetPreadmissionStudents(excludePreviouslyAdmittedAdmissionGroups ?? false);
                    SymetroDataCache.Current.XPreadmissions = SymetroDataCache.Current.XmlPreadmissions.ToXDocument();
                }
                // The duplicate check reads allMembers while AddRange fills it, so a PersonID
                // already added as a student, or earlier in this same list, is skipped. RollMode
                // is fixed to Preadmission.
                allMembers.AddRange(
                    SymetroDataCache.Current.XPreadmissions.Descendants("Application")
                        .Where(p => !allMembers.Any(m => m.MisID == p.Element("PersonID").Value))
                        .Select(item => new Member
                        {
                            Forename = item.Element("Forename").Value,
                            Surname = item.Element("Surname").Value,
                            Year = item.Element("YearGroup").Value,
                            Form = item.Element("RegGroup").Value,
                            MisID = item.Element("PersonID").Value,
                            Role = SyncGateway.Roles.Student,
                            RollMode = "Preadmission",
                            Salutation = item.Element("ParentalSalutation").Value,
                            Gender = item.Element("Gender").Value
                        }));
            }

            if (((int)membersToGet & (int)MemberTypes.Staff) == (int)MemberTypes.Staff)
            {
                if (string.IsNullOrEmpty(SymetroDataCache.Current.XmlStaff) || SymetroDataCache.Current.CachePolicyPolicy == SymetroDataCachePolicy.RefreshCache)
                {
                    SymetroDataCache.Current.XmlStaff = SymetroGateway.DataInterface.GetStaff();
                    SymetroDataCache.Current.XStaff = SymetroDataCache.Current.XmlStaff.ToXDocument();
                }

                // Staff whose PersonID is already present are skipped. A missing IsTeachingStaff
                // element or the value "T" gives Teacher, and any other value, such as "F", gives
                // SupportStaff.
                allMembers.AddRange(
                    SymetroDataCache.Current.XStaff.Descendants("Employee").Where(p => !allMembers.Any(m => m.MisID == p.Element("PersonID").Value))
                        .Select(item => new Member
                        {
                            Forename = item.Element("Forename").Value,
                            Surname = item.Element("Surname").Value,
                            Year = string.Empty,
                            Form = string.Empty,
                            MisID = item.Element("PersonID").Value,
                            Role = (item.Element("IsTeachingStaff") == null || item.Element("IsTeachingStaff").Value == "T" ? SyncGateway.Roles.Teacher : SyncGateway.Roles.SupportStaff),
                            Gender = item.Element("Gender").Value
                        }));

                // This check sits inside the staff block, so members.csv is written only when
                // staff are requested, and it then holds every member gathered so far.
                if (!string.IsNullOrEmpty(SymetroToTalvenia.Current.DebugPath))
                    allMembers.ToCsv().ToFile(Path.Combine(SymetroToTalvenia.Current.DebugPath, "members.csv"));
            }

            // With no flags set, the list is empty rather than null.
            return allMembers;
        }
    }
}
