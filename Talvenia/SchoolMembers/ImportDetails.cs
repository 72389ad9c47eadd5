using System;
using Talvenia.Security;

namespace Talvenia.SchoolMembers
{
    /// <summary>
    /// One school member read from an import file. Each Set method checks its value and adds a
    /// ValidationError for a bad one; the role is set first because a student also needs groups.
    /// </summary>
    [Serializable()]
    public class ImportDetails
    {
        public string MISID = "";
        public string Forename = "";
        public string Surname = "";
        public string RegGroup = "";
        public string YearGroup = "";
        public string RollMode = "";
        public RoleTypeEnum RoleType = RoleTypeEnum.NotSelected;

        public ImportDetails()
        {
        }

        /// <summary>
        /// Takes the role's name ("Student", "Teacher", "Support Staff", "Governor"...) or its number.
        /// </summary>
        public void SetRoleType(string roleType, ref ValidationErrors errors)
        {
            string role = (roleType ?? "").Replace(" ", "").Trim();
            RoleTypeEnum parsed;
            if (role.Length > 0 && Enum.TryParse(role, true, out parsed) && Enum.IsDefined(typeof(RoleTypeEnum), parsed)
                && parsed != RoleTypeEnum.NotSelected)
            {
                RoleType = parsed;
            }
            else
            {
                RoleType = RoleTypeEnum.NotSelected;
                errors.Add("The role type '" + roleType + "' is not recognised.");
            }
        }

        public void SetMISID(string misID, ref ValidationErrors errors)
        {
            MISID = Required(misID, "MIS ID", ref errors);
        }

        public void SetForename(string forename, ref ValidationErrors errors)
        {
            Forename = Required(forename, "forename", ref errors);
        }

        public void SetSurname(string surname, ref ValidationErrors errors)
        {
            Surname = Required(surname, "surname", ref errors);
        }

        public void SetRegGroup(string regGroup, ref ValidationErrors errors)
        {
            RegGroup = RoleType == RoleTypeEnum.Student ? Required(regGroup, "registration group", ref errors) : (regGroup ?? "").Trim();
        }

        public void SetYearGroup(string yearGroup, ref ValidationErrors errors)
        {
            YearGroup = RoleType == RoleTypeEnum.Student ? Required(yearGroup, "year group", ref errors) : (yearGroup ?? "").Trim();
        }

        /// <summary>
        /// A member is sent only with an MIS ID and a known role.
        /// </summary>
        public bool IsValid
        {
            get { return MISID.Length > 0 && RoleType != RoleTypeEnum.NotSelected; }
        }

        private string Required(string value, string name, ref ValidationErrors errors)
        {
            string trimmed = (value ?? "").Trim();
            if (trimmed.Length == 0)
            {
                errors.Add("The " + name + " of member '" + MISID + "' is missing.");
            }
            return trimmed;
        }
    }
}
