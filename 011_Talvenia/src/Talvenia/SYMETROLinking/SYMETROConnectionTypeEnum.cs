namespace Talvenia.SYMETROLinking
{
	/// <summary>
	/// Implicit values: Trusted is 0, TrustedAuto is 1, SQL is 2.
	/// </summary>
	public enum SYMETROConnectionTypeEnum
	{
        Trusted,
        TrustedAuto,
        SQL
	}
}
