using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// This is the collection class of instances of FeesDirectDebitAuddisLink. 
	/// </summary>
	public class FeesDirectDebitAuddisLinks :ListAttribute
	{
		public FeesDirectDebitAuddisLinks(InformationDomainEnum domain):base(domain)
		{
		}

		public FeesDirectDebitAuddisLinks(InformationDomainEnum domain, DataTable dataTable):base(domain)
		{
			Populate(dataTable);
		}
		public void Populate(DataTable dataTable)
		{
			// The list is cleared first, so calling Populate again replaces the items rather than
			// appending to them.
			Value.Clear();
			foreach (DataRow dataRow in dataTable.Rows)
			{
				this.Add(new FeesDirectDebitAuddisLink(dataRow));
			}
		}

		#region Collection Operations
		/// <summary>
		/// Append a new instance of FeesDirectDebitAuddisLink
		/// </summary>
		/// <param name="relation"></param>
		public void Add(FeesDirectDebitAuddisLink relation)
		{
			Value.Add(relation);
		}

		/// <summary>
		/// Insert a new instance of FeesDirectDebitAuddisLink into specific position
		/// </summary>
		/// <param name="index"></param>
		/// <param name="relation"></param>
		public void Insert(int index, FeesDirectDebitAuddisLink relation)
		{
			Value.Insert(index, relation);
		}

		/// <summary>
		/// Remove FeesDirectDebitAuddisLink at specific position
		/// </summary>
		/// <param name="index"></param>
		public void Remove(int index)
		{
			// An index outside the list is ignored rather than raising an error.
			if (index >= 0  && index < Value.Count)
				Value.RemoveAt(index);
		}

		/// <summary>
		/// Remove the given FeesDirectDebitAuddisLink
		/// </summary>
		/// <param name="relation"></param>
		public void Remove(FeesDirectDebitAuddisLink relation)
		{
			Value.Remove(relation);
		}

		/// <summary>
		/// Get an item by given index
		/// </summary>
		/// <param name="itemIndex"></param>
		/// <returns></returns>
		public  FeesDirectDebitAuddisLink Item(int itemIndex)
		{
			// Because of "as", an item that is not a FeesDirectDebitAuddisLink comes back as null.
			// An index out of range still throws from the list.
			return Value[itemIndex] as FeesDirectDebitAuddisLink;
		}
		#endregion

		public void  GenerateXML(DatabaseXMLParameter xmlParam)
		{
			foreach (FeesDirectDebitAuddisLink entity in Value)
			{
				// Each array becomes one row, and its positions are paired with the names returned
				// by GetXmlColumnName.
				object[] values = new object[]
				{entity.PayerPayForLinkId, entity.PayerName, entity.PupilName, entity.SortCode, entity.AccountNo, entity.AccountName};	
				
				xmlParam.AppendData(values);
			}
		}

		public static string[] GetXmlColumnName()
		{
			return new string[]{"PayerPayForLinkId", "PayerName", "PupilName",
								   "SortCode","AccountNumber","accountName"};
		}

		/// <summary>
		/// Builds the save content from the items currently in the list, in list order.
		/// </summary>
		public string GetSaveXMLContent()
		{
			DatabaseXMLParameter xmlParams = new DatabaseXMLParameter();
			GenerateXML(xmlParams);
			return xmlParams.XMLContent(GetXmlColumnName());
		}

		/// <summary>
		/// The base class keeps the items in this list.
		/// </summary>
		protected override System.Collections.IList createEmptyList()
		{
			return new System.Collections.ArrayList();
		}
	}
}
