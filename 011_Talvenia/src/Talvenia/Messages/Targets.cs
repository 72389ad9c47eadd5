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
		Self=8,
		// The names the SYMETRO link gives a contact: the pupil (or staff member) themself, the
		// priority-1 parent and any other contact; Target_EMail is the plug-in's e-mail target.
		TargetPrimaryStudent=Self,
		TargetParent=PrimeParent,
		TargetGaurdian=AllParents,
		Target_EMail=16
	}
}
