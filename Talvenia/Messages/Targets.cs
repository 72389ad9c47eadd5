using System;

namespace Talvenia.Messages
{
	/// <summary>
	/// Bit values allow combinations such as PrimeParent | Self = 10; None is 1, not 0.
	/// </summary>
	[Flags]
	public enum Targets
	{
		// The names the SYMETRO link gives a contact: the pupil (or staff member) themself, the
		// priority-1 parent and any other contact. Declared before the names they stand for, so
		// that under Mono ToString gives those names.
		TargetPrimaryStudent=Self,
		TargetParent=PrimeParent,
		TargetGaurdian=AllParents,
		None=1,
		PrimeParent=2,
		AllParents=4,
		Self=8,
		// The plug-in's e-mail target.
		Target_EMail=16
	}
}
