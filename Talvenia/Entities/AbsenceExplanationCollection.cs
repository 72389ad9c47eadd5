/*
 * Keeps AbsenceExplanation objects in a typed list over CollectionBase, with index access, adds
 * and removals. Lookups by SchoolMemberID scan from the start, and nothing stops two entries
 * sharing an ID, so Get and the ID-based Remove act only on the first match.
 */
#region TalveniaObjects

using System;
using System.Collections;

#endregion
namespace Talvenia.Entities
{
	/// <summary>
	/// Summary description for AbsenceExplanationCollection.
	/// </summary>
	[Serializable]
	public class AbsenceExplanationCollection: CollectionBase
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the AbsenceExplanationCollection class.
		/// </summary>
		/// <returns></returns>
		public AbsenceExplanationCollection()
		{

		}
		#endregion

		#region Class Properties
		
		public AbsenceExplanation this[int index]
		{
			get
			{
				return (AbsenceExplanation)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		#endregion
        
		#region Methods
		
		public void Add(AbsenceExplanation absence)
		{
			List.Add(absence);
		}


		/// <summary>
		/// Indexes that are negative, or at or past Count, are ignored rather than throwing.
		/// </summary>
		public void Remove(int index)
		{
			if (index >= 0 && index < Count)
			{
				List.RemoveAt(index);
			}
		}


        /// <summary>
        /// Returns right after removing the first match, so the shift caused by RemoveAt never
        /// skips an item; no match leaves the list unchanged.
        /// </summary>
        public void Remove(long schoolMemberID)
        {
            for (int i=0; i < List.Count; i++)
            {
                if( ((AbsenceExplanation)List[i]).SchoolMemberID == schoolMemberID)
                {
                    List.RemoveAt(i);
                    return;
                }
            }
        }


		public void Remove(AbsenceExplanation absence)
		{
			List.Remove(absence);
		}


		/// <summary>
		/// Returns null when no entry has the ID.
		/// </summary>
		public AbsenceExplanation Get(long schoolMemberID)
		{
			for(int i = 0; i < List.Count; i++)
			{
				if( ((AbsenceExplanation)List[i]).SchoolMemberID == schoolMemberID )
				{
					return (AbsenceExplanation)List[i];
				}
			}

			return null;
		}

        public void AddRange(AbsenceExplanation[] someExplanations)
        {
            foreach (AbsenceExplanation explanation in someExplanations)
            {
                Add(explanation);
            }
        }

		#endregion

	}
}
