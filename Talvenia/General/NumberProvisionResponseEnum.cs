/*
 * Outcome of provisioning a number; Success is last, so a default value reads as a failure.
 */
namespace Talvenia.General
{
    public enum NumberProvisionResponseEnum
    {
        AvailabilityRequestFail,
        ProvisionRequestFail,
        ConfigurationRequestFail,
        DatabaseCommitFail,
        Success
    }
}
