/*
 * Outcomes of connecting to SYMETRO, with a second set of names for the plug-in. Some of these are
 * aliases that share values with the first set, so one cast integer reads under either naming.
 */
namespace Talvenia.InternalEntities
{
	public enum SYMETROConnectionResultEnum
	{
		Succeeded,
		FailedInvalidCredentials,
		FailedAccountLocked,
		FailedMaintenance,
		FailedPasswordExpired,
		FailedErrorCreatingMessage,
		FailedConnect,
		FailedLoggedInOtherUser,
		FailedNotInstalled,
		FailedNotResponding,
        FailedSYMETROUpdateRequired,
        FailedUserAborted,
		Relaunched,
		BroughtToForeground,
		OpenAndResponding,
		None,
		// The names the BravoNix plug-in uses (the web service's sign-in result is cast to them).
		Successful = Succeeded,
		InvalidLogin = FailedInvalidCredentials,
		UserCancelled = FailedUserAborted,
		DifferentUserAlreadyLoggedIn = FailedLoggedInOtherUser,
		/// <summary>
		/// Without the explicit 16, this would take 8 after the alias above and clash with
		/// FailedNotInstalled. The names after it run from 17 to 27.
		/// </summary>
		SetupIncorrect = 16,
		OtherError,
		OtherError2,
		BackgroundSuccess,
		BackgroundSuccessTalveniaHasNowBeenRaised,
		BackgroundSuccessCompanionsRequireUpdating,
		SYMETRORestart,
		CheckLoginCredentials,
		ProxyIssue,
		DemonstrationAccount,
		DemoServerAccessError,
		ServerUnavailable
	}
}
