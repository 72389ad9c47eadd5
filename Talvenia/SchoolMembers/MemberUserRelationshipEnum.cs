/*
 * How a user relates to a member: themself is 0 and a parent is 1.
 */
using System;

namespace Talvenia.SchoolMembers
{
	[Serializable]
	public enum MemberUserRelationshipEnum
	{
		Themself=0,
		Parent=1
	}
}
