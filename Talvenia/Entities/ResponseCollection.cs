using System;
using System.Collections;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Talvenia.Entities
{
	/// <summary>
	/// Summary description for ResponseCollection.
	/// </summary>
	[Serializable()] 
	public class ResponseCollection:System.Collections.CollectionBase
	{
		public ResponseCollection()
		{
		}
		 
		public Response this[int index]
		{
			get
			{
				return ((Response)(List[index]));
			}
			set
			{
				List[index] = value;
			}
		}

		public void Add(Response response)
		{
			List.Add(response);
		}

		public void Remove(int index)
		{
			if (index >=0 && index < Count)
				List.RemoveAt(index);
		}
		/// <summary>
		/// Removes only the first response with this id; nothing happens if none matches.
		/// </summary>
		public void Remove(long inboundMessageID)
		{
			for (int index=0; index<List.Count;index++)
			{
				if  (((Response)(List[index])).InboundMessageID==inboundMessageID)
				{
					List.RemoveAt (index);
					return;
				}
			}
		}

		public void Remove(Response response)
		{
			List.Remove(response);
		}		
		/// <summary>
		/// Returns null when no response has the id.
		/// </summary>
		public Response Get (long inboundMessageID)
		{
			for (int index=0; index<List.Count;index++)
			{
				if  (((Response)(List[index])).InboundMessageID==inboundMessageID)
				{
					return ( (Response)(List[index]));

				}
			}
			return null;
		}
		//A read-only property so the SelectedResponses are returned as a new collection
		public ResponseCollection SelectedResponses
		{
			get
			{
				ResponseCollection rColl=new ResponseCollection();
				foreach (Response response in this)
				{
					if (response.Selected)
					{
						rColl.Add (response);
					}
				}
				return rColl;
			}
		}
		/// <summary>
		/// Throws NullReferenceException if the id is not present, because Get returns null.
		/// </summary>
		public void SelectResponse(long InboundMessageID)
		{
			Response response=Get (InboundMessageID);
			response.Selected=true;
		}
		public void DeselectResponse(long InboundMessageID)
		{
			Response response=Get (InboundMessageID);
			response.Selected=false;
		}
		public void ClearSelection()
		{
			foreach (Response response in this)
			{
				response.Selected=false;
			}
		}
		public void SelectAll()
		{
			foreach (Response response in this)
			{
				response.Selected=true;
			}
		}
	}
}
