/*
 * Keeps an ordered list of MIS ID strings on CollectionBase, with reads and removals that quietly
 * ignore out-of-range indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvenia.General;

namespace Talvenia
{
	namespace SchoolMembers
	{
		/// <summary>
		/// Collection of the MIS IDs of the members of a group.
		/// </summary>
		[System.Serializable()]
		public class GroupMembers : System.Collections.CollectionBase
		{
			public GroupMembers()
			{
			}

			public string this[int index]
			{
				get
				{
					// An out-of-range read returns "" instead of throwing, so a missing entry
					// looks the same as a stored empty string.
					if( index >= 0 && index < Count)
					{
						return (string)(List[index]);
					}
					else
					{
						return "";
					}
				}
				set
				{
					// The setter has no range check, so an out-of-range index throws from the
					// underlying list.
					List[index] = value;
				}
			}

			public void Add( string misID )
			{
				List.Add(misID);
			}

			public void Remove( int index )
			{
				if( index >= 0 && index < Count )
				{
					List.RemoveAt(index);
				}
			}

			public int IndexOf(string misID)
			{
				// Linear scan returning the first exact ordinal match, or -1 if none.
				for(int i=0; i<Count; i++)
				{
					if(this[i] == misID)
						return i;
				}
				return -1;
			}

		}
	}
}
