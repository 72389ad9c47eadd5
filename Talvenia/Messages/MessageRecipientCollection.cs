#region TalveniaObjects

using System;
using System.Collections;
using Talvenia.Merge;

#endregion
namespace Talvenia.Messages
{
	/// <summary>
	/// Collection of <see cref="MessageRecipient"/> objects, one entry per user
	/// </summary>
	[Serializable]
	public class MessageRecipientCollection: CollectionBase
	{
		/// <summary>
		/// Carried into the collections made by ToInsert and ToDelete.
		/// </summary>
		public long MessageID;
		
                public bool PrimeParentsOnly = true;

                #region Constructors
		/// <summary>
		/// Initializes a new instance of the MessageRecipients class.
		/// </summary>
		/// <returns></returns>
		public MessageRecipientCollection()
		{

		}
        #endregion

        #region Class Properties
        public MessageRecipient this[int index]
		{
			get
			{
				// Out-of-range reads return null instead of throwing, but the setter still throws.
				if (index >= 0 && index < Count)
					return (MessageRecipient)List[index];
				else
					return null;
			}
			set
			{
				List[index] = value;
			}
		}
		#endregion

        #region Methods
		/// <summary>
		/// Returns index of given schoolMemberID, or -1 if no match is found
		/// </summary>
		/// <param name="schoolMemberID"></param>
		/// <returns></returns>
		public int IndexOf(long schoolMemberID)
		{
			// Callers get the first match by SchoolMemberID, or -1 when there is none.
			for (int i = 0; i < Count; i++)
				if (this[i].SchoolMemberID  == schoolMemberID)
					return i;
			return -1;
		}
		
		public void Add(MessageRecipient messageRecipient)
		{
			List.Add(messageRecipient);
		}

		public void Remove(int index)
		{
			if (index >= 0 && index < Count)
			{
				List.RemoveAt(index);
			}
		}

        /// <summary>
        /// Returns all the members that have been flagged as new - no instances have sent to them
        /// </summary>
        /// <returns></returns>
        public MessageRecipientCollection ToInsert()
        {
            return ExtractRecordsForGivenAction(DatabaseActionEnum.Insert);
        }

        /// <summary>
        /// Returns all the members that have been flagged as to delete - instances that need deletion
        /// </summary>
        /// <returns></returns>
        public MessageRecipientCollection ToDelete()
        {
            return ExtractRecordsForGivenAction(DatabaseActionEnum.Delete);
        }

        /// <summary>
        /// Returns all the uploadable records with the given action
        /// </summary>
        /// <param name="action">Action you need i.e. DatabaseActionEnum.Insert</param>
        /// <returns></returns>
		private MessageRecipientCollection ExtractRecordsForGivenAction(DatabaseActionEnum action)
		{
			MessageRecipientCollection result = new MessageRecipientCollection();
			result.MessageID = MessageID;
			result.PrimeParentsOnly = PrimeParentsOnly;
			for (int i = 0; i < Count; i++)
			{
				if (this[i].ActionForThisRecord == action)
					result.Add(this[i]);
			}
			return result;
		}
		#endregion
	}
}
