using System;
using Talvenia.Entities;
using System.Collections;
using System.Data;

namespace Talvenia.SchoolMembers
{
	/// <summary>
	/// Summary description for LinkedPersonCollection.
	/// </summary>
	[Serializable()] 
	public class LinkedPersonCollection:System.Collections.CollectionBase
	{
		public LinkedPersonCollection()
		{			
		}
		
		/// <summary>
		/// Out-of-range reads return null instead of throwing. Writes are not range-checked.
		/// </summary>
		public LinkedPerson this[int index]
		{
			get
			{
				if (index>=0 && index<Count)
					return ((LinkedPerson)(List[index]));
				else
					return null;
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Returns the first index whose contact id matches, or -1.
		/// </summary>
		public int IndexOf(int symetroPersonID)
		{
			for (int index=0;index<Count;index++)
			{
				if (this[index].SYMETROContactPersonID==symetroPersonID) return index;
			}
			return -1;
		}

		/// <summary>
		/// Null entries are silently dropped, so the indexer only returns null for bad indexes.
		/// </summary>
		public void Add(LinkedPerson linkedPerson)
		{
			if (linkedPerson!=null)List.Add (linkedPerson);
		}

		public void Remove(int index)
		{
			if (index>=0 && index<Count)List.RemoveAt (index);
		}

		
		/// <summary>
		/// Uses the CCLIndex and Text columns that GenericCodeListCollection expects. Contacts in
		/// contactsToExclude are left out. A null exclusion list throws.
		/// </summary>
		public DataTable CreateListForComboBox (Int32Collection contactsToExclude)
		{
 			DataTable table = new DataTable("Table");
			table.Columns.Add (new DataColumn ("CCLIndex", typeof (System.Int32)));
			table.Columns.Add (new DataColumn ("Text"));

			foreach (LinkedPerson contactPerson in this)
			{
				// check that the person is not already in the contactsToExclude list
				if (!contactsToExclude.ItemExists (contactPerson.SYMETROContactPersonID))
				{
					DataRow newrow = table.NewRow();
					newrow["CCLIndex"] = contactPerson.SYMETROContactPersonID;
					string forDisplay=string.Empty;
					// Both parent targets get the same SYMETRO priority prefix; any other target
					// shows just forename and surname.
					if (contactPerson.target==Messages.Targets.PrimeParent)
					{
						forDisplay="(SYMETRO Priority "+contactPerson.SYMETROContactPriority.ToString()+") - ";
					}
					else if (contactPerson.target==Messages.Targets.AllParents)
					{
						forDisplay="(SYMETRO Priority "+contactPerson.SYMETROContactPriority.ToString()+") - ";
					}
					newrow["Text"] = forDisplay+contactPerson.Forename+" "+contactPerson.Surname;
					table.Rows.Add(newrow);
				}
			}
			return table;
		}

		/// <summary>
		/// Lists the ID's of the contact people mapped to this person who are a prime parent
		/// or one of all parents
		/// </summary>
		/// <returns></returns>
		public Talvenia.Entities.Int32Collection ListSYMETROPersonIDsOfParentalContacts ()
		{
			Talvenia.Entities.Int32Collection c=new Talvenia.Entities.Int32Collection ();
			foreach (LinkedPerson person in this)
			{
				if	(person.target==Messages.Targets.AllParents 
					||person.target==Messages.Targets.PrimeParent)
				{
					c.Add (person.SYMETROContactPersonID);
				}
			}
			return c;
		}
	}
}
