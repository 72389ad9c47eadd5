// Stands in for SYMETRO's plug-in host contract (BravoNix.Entities.LoginResultEnum).
namespace BravoNix.Entities
{
    /// <summary>
    /// What a plug-in's Login, Launch or Send reports back to the host.
    /// </summary>
    public enum LoginResultEnum
    {
        Successful,
        FailureProgram,
        FailureInternet,
        ServerUnavailable,
        OpenProblem,
        OtherProblem,
        UserCancelled
    }
}
