/*
 * Keeps ReplyToDirect objects in a typed CollectionBase list, with index access, adds, and
 * removals or lookups by position, instance or InboundMessageID. String lookups compare with ==,
 * so they match by exact value and case.
 */
using System;
using System.Collections;
namespace Talvenia.Entities
{
	/// <summary>
	/// Summary description for ReplyToDirectCollection.
	/// </summary>
    [Serializable]
	public class ReplyToDirectCollection: CollectionBase
	{
        #region Constructors
		/// <summary>
        /// Initializes a new instance of the ReplyToDirectCollection class.
		/// </summary>
		/// <returns></returns>
		public ReplyToDirectCollection()
		{

		}
		#endregion

		#region Class Properties
		public ReplyToDirect this[int index]
		{
			get
			{
                return (ReplyToDirect)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		#endregion
        
		#region Methods
		
		public void Add(ReplyToDirect reply)
		{
            List.Add(reply);
		}


		public void Remove(int index)
		{
			if (index >= 0 && index < Count)
			{
				List.RemoveAt(index);
			}
		}


        /// <summary>
        /// Removes only the first entry whose InboundMessageID equals the argument, then returns;
        /// no match leaves the list unchanged.
        /// </summary>
        public void Remove(string inboundMessageID)
        {
            for (int i=0; i < List.Count; i++)
            {
                if( ((ReplyToDirect)List[i]).InboundMessageID == inboundMessageID)
                {
                    List.RemoveAt(i);
                    return;
                }
            }
        }


		public void Remove(ReplyToDirect aReply )
		{
            List.Remove(aReply);
		}


        /// <summary>
        /// Scans from the start and returns the first match, or null if there is none.
        /// </summary>
        public ReplyToDirect Get(string inboundMessageID)
		{
			for(int i = 0; i < List.Count; i++)
			{
                if (((ReplyToDirect)List[i]).InboundMessageID == inboundMessageID)
				{
                    return (ReplyToDirect)List[i];
				}
			}

			return null;
		}

		#endregion
	}
}
