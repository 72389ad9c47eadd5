using System;

namespace Talvenia.Messages
{
	/// <summary>
	/// Bit values allow combinations such as PrimeParent | Self = 10; None is 1, not 0.
	/// </summary>
	[Flags]
	public enum Targets
	{
		None=1,
		PrimeParent=2,
		AllParents=4,
		Self=8
	}
}
