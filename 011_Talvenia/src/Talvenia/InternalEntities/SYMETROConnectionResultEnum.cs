namespace Talvenia.InternalEntities
{
	/// <summary>
	/// Implicit numbering; None is last rather than first, so it is not the default value 0;
	/// Succeeded is.
	/// </summary>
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
		None
	}
}
