using Talvenia.Settings;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the wsSCMManagement stand-in: the school's online reporting settings (Talvenia.Settings.ReportingToParents),
    /// passed as the client's SCSerialization writes them.
    /// </summary>
    public partial class SCMManagementService
    {
        public string GetReportingSettings(object[] credentials)
        {
            return new LorleNo.SCSerialization().Serialize(Store.GetReportingSettings(School));
        }

        public void WriteReportingSettings(object[] credentials, string settings)
        {
            Store.SetReportingSettings(School, (ReportingToParents)new LorleNo.SCSerialization().Deserialize(settings));
        }

        /// <summary>Online reporting off and every setting back to its default.</summary>
        public void DisableOnlineReporting(object[] credentials)
        {
            Store.SetReportingSettings(School, Store.DefaultReportingSettings(Store.GetReportingSettings(School)));
        }
    }
}
