/*
 * Gives each data-interface query name a fixed XML file name, so callers use a named constant
 * instead of a bare literal. The values run from 0.xml to 47.xml in declaration order, with one
 * per constant and none shared. Because each is a const, its value is copied into every calling
 * assembly at compile time. Changing a value therefore requires rebuilding those callers.
 */
namespace Talvenia.MIS
{
    public static class SymetroDataInterfaceXmlFileNames
    {
        /// <summary>
        /// Numbering starts at zero with this entry.
        /// </summary>
        public const string GetAddressesXmlId = "0.xml";
        public const string GetContactsXmlId = "1.xml";
        public const string GetEmailsXmlId = "2.xml";
        public const string GetGroupsXmlId = "3.xml";
        public const string GetGroupTypesXmlId = "4.xml";
        public const string GetPersonAddressesXmlId = "5.xml";
        public const string GetPersonEmailsXmlId = "6.xml";
        public const string GetPersonGroupsXmlId = "7.xml";
        public const string GetPersonPhoneNumbersXmlId = "8.xml";
        public const string GetPhoneNumbersXmlId = "9.xml";
        /// <summary>
        /// Numbering reaches two digits here, so any code that sorts these names as text places
        /// 10.xml before 2.xml.
        /// </summary>
        public const string GetPreadmissionStudentsXmlId = "10.xml";
        public const string GetStaffXmlId = "11.xml";
        public const string GetStudentContactLinksXmlId = "12.xml";
        public const string GetStudentXmlId = "13.xml";
        public const string GetGroupMembershipsXmlId = "14.xml";
        public const string GetActiveTimetableModelXmlId = "15.xml";
        public const string GetStudentTimetablesXmlId = "16.xml";
        public const string GetEmployeeTimetablesXmlId = "17.xml";
        public const string GetAllTimeTableModelsXmlId = "18.xml";
        public const string GetSubjectsXmlId = "19.xml";
        public const string GetEmployeesXmlId = "20.xml";
        public const string GetRoomsXmlId = "21.xml";
        public const string GetDaysXmlId = "22.xml";
        public const string GetAllExamSeasonsXmlXmlId = "23.xml";
        public const string GetDefaultExamSeasonXmlXmlId = "24.xml";
        public const string GetExamTimeTableForStudentsXmlId = "25.xml";
        /// <summary>
        /// Distinct from GetDefaultExamSeasonXmlXmlId above: that one is 24.xml and this is 26.xml,
        /// so the two names do not share a file.
        /// </summary>
        public const string GetDefaultExamSeasonXmlId = "26.xml";
        public const string GetExamSeasonBaseGroupXmlId = "27.xml";
        public const string GetExamTimetablesForXmlId = "28.xml";
        public const string GetExamDataForAStudentXmlXmlId = "29.xml";
        public const string GetDinnerMoneyStatementStudentsXmlId = "30.xml";
        public const string GetDinnerMoneyStatementStaffXmlId = "31.xml";
        public const string GetExternalIdToPersonIdMappingXmlId = "32.xml";
        public const string GetBehaviourIncidentsForAcademicYearXmlId = "33.xml";
        public const string GetAchievementsForAcademicYearXmlId = "34.xml";
        public const string GetRelationshipBetweenPeopleAndAddressesXmlId = "35.xml";
        public const string GetMedicalConditionsXmlId = "36.xml";
        public const string GetMedicalConditionsForPersonsXmlId = "37.xml";
        /// <summary>
        /// Xmlid here and on the next line is cased differently from the other names, and C#
        /// identifiers are case-sensitive.
        /// </summary>
        public const string GetEventInstancesXmlid = "38.xml";
        public const string GetGroupSupervisorsByDateXmlid = "39.xml";
        public const string GetGroupSupervisorsForGroupsWeImportId = "40.xml";
        public const string GetUnexplainedAbsencesForAcademicYearXmlId = "41.xml";
        public const string GetAttendanceSummaryXmlId = "42.xml";
        public const string GetAcademicYearXmlId = "43.xml";
        public const string GetAssessmentMarksheetSummariesXmlId = "44.xml";
        public const string GetBehaviourTypesXmlId = "45.xml";
        public const string GetAchievementTypesXmlId = "46.xml";
        /// <summary>
        /// New entries continue the sequence with 48.xml, because reusing a number would make two
        /// names resolve to one file.
        /// </summary>
        public const string GetAssessmentMarksheetsXmlId = "47.xml";
    }
}
