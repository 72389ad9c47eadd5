namespace TalveniaServer
{
    /// <summary>
    /// Stands in for the Talvenia server's wsSCMManagement web service (members and groups, reporting settings).
    /// Each area's operations are in their own part (SCMManagementService.Xxx.cs).
    /// </summary>
    [SoapService("wsSCMManagement")]
    public partial class SCMManagementService : SoapService
    {
    }
}
