using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using Talvenia.Settings;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the Talvenia server stand-in's store: each school's online reporting settings. A seed element
    /// &lt;reportingSettings school="id" Property="value" .../&gt; gives a school's saved settings (each attribute but school
    /// sets the ReportingToParents property of its name); a school without one has the defaults.
    /// </summary>
    public partial class Store
    {
        private Dictionary<int, ReportingToParents> reportingSettings;

        public ReportingToParents GetReportingSettings(School school)
        {
            if (reportingSettings == null)
            {
                reportingSettings = new Dictionary<int, ReportingToParents>();
                foreach (XElement element in Seed.Elements("reportingSettings"))
                {
                    ReportingToParents settings = DefaultReportingSettings(null);
                    foreach (XAttribute attribute in element.Attributes())
                    {
                        if (attribute.Name == "school") continue;
                        PropertyInfo property = typeof(ReportingToParents).GetProperty(attribute.Name.LocalName);
                        Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        property.SetValue(settings, Convert.ChangeType(attribute.Value, type, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    reportingSettings[(int)element.Attribute("school")] = settings;
                }
            }
            ReportingToParents stored;
            if (!reportingSettings.TryGetValue(school.Id, out stored))
            {
                stored = DefaultReportingSettings(null);
                reportingSettings[school.Id] = stored;
            }
            SetAcademicYear(stored);
            return stored;
        }

        /// <summary>Keeps a school's settings; what the school is entitled to (marksheets, the reports tab) stays the server's.</summary>
        public void SetReportingSettings(School school, ReportingToParents settings)
        {
            ReportingToParents stored = GetReportingSettings(school);
            settings.MarksheetAndResultsEnabled = stored.MarksheetAndResultsEnabled;
            settings.ShowReportsTab = stored.ShowReportsTab;
            settings.PaymentsEnabled = stored.PaymentsEnabled;
            reportingSettings[school.Id] = settings;
        }

        /// <summary>
        /// Online reporting off, nothing shared, notifications by SMS with the default template texts, and every
        /// "read since" date at the start of the academic year. The entitlements are taken from the given settings.
        /// </summary>
        public static ReportingToParents DefaultReportingSettings(ReportingToParents entitlements)
        {
            ReportingToParents settings = new ReportingToParents
            {
                NotificationsTextMessageSendRouteID = 1,
                BehaviourImportAllTypes = true,
                AchievementImportAllTypes = true,
                AssessmentUpdateMarksheetsOnImport = true,
                BehaviourNotificationAppDefaultText = "A behaviour incident has been recorded for your child. Log on to see the details.",
                BehaviourNotificationSMSDefaultText = "A behaviour incident has been recorded for your child.",
                AchievementNotificationAppDefaultText = "An achievement has been recorded for your child. Log on to see the details.",
                AchievementNotificationSMSDefaultText = "An achievement has been recorded for your child.",
                AssessmentNotificationAppDefaultText = "A new assessment result is available for your child. Log on to see the details.",
                AssessmentNotificationSMSDefaultText = "A new assessment result is available for your child.",
            };
            if (entitlements != null)
            {
                settings.MarksheetAndResultsEnabled = entitlements.MarksheetAndResultsEnabled;
                settings.ShowReportsTab = entitlements.ShowReportsTab;
                settings.PaymentsEnabled = entitlements.PaymentsEnabled;
            }
            SetAcademicYear(settings);
            settings.BehaviourEarliestDateToRead = settings.CurrentAcademicYearStartDate.Value;
            settings.AchievementEarliestDateToRead = settings.CurrentAcademicYearStartDate.Value;
            settings.AssessmentMarksheetsEarliestDateToRead = settings.CurrentAcademicYearStartDate.Value;
            return settings;
        }

        /// <summary>The academic year runs from 1 September to 31 August.</summary>
        private static void SetAcademicYear(ReportingToParents settings)
        {
            int startYear = DateTime.Today.Month >= 9 ? DateTime.Today.Year : DateTime.Today.Year - 1;
            settings.CurrentAcademicYearStartDate = new DateTime(startYear, 9, 1);
            settings.CurrentAcademicYearEndDate = new DateTime(startYear + 1, 8, 31);
        }
    }
}
