/*
 * Contacts are imported only when at least one group (student, staff or family) and at least one
 * channel (emails or mobile numbers) is enabled.
 */
using Talvenia.MIS.SyncGateway;

namespace Talvenia.MIS.ExtensionMethods
{
    public static class ImportSettingsExtensions
    {
        public static bool ImportContacts(this ImportSettings importSettings)
        {
            return (importSettings.ImportStudentContacts
                || importSettings.ImportStaffContacts
                || importSettings.ImportFamilyContacts)
                && (importSettings.ImportEmails
                || importSettings.ImportMobileNumbers);
        }

        public static bool DeleteContacts(this ImportSettings importSettings)
        {
            // Exact negation, so contacts are deleted whenever they are not imported.
            return importSettings.ImportContacts() == false;
        }
    }
}
