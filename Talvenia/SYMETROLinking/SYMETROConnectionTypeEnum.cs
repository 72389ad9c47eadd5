namespace Talvenia.SYMETROLinking
{
	/// <summary>
	/// Implicit values: Trusted is 0, TrustedAuto is 1, SQL is 2.
	/// </summary>
	public enum SYMETROConnectionTypeEnum
	{
        Trusted,
        TrustedAuto,
        SQL,
        // Names the client's SYMETRO link uses: Fixed always signs in as the Windows user with no
        // form (TrustedAuto), Flexi may (Trusted); NotSet is no connection type.
        Fixed = TrustedAuto,
        Flexi = Trusted,
        NotSet = 3
	}
}
