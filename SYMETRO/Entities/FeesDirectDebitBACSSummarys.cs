/*
 * Holds a list of BACS summaries, built one per table row, and writes them out as XML rows for
 * saving. Populate wraps each row in a FeesDirectDebitBACSSummary. GetSaveXMLContent feeds every
 * held summary into a DatabaseXMLParameter and renders it with the names from GetXmlColumnName.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// This is the collection class of instances of FeesDirectDebitBACSSummary
	/// </summary>
	public class FeesDirectDebitBACSSummarys : ListAttribute
	{
		public FeesDirectDebitBACSSummarys() : base(InformationDomainEnum.Repeated)
		{
		}
		/// <summary>
		/// Populate instances from table
		/// </summary>
		/// <param name="table"></param>
		public void Populate(DataTable table)
		{
			// Rows are appended without clearing the list first, so populating twice holds each
			// row twice.
			foreach (DataRow row in table.Rows)
			{
				FeesDirectDebitBACSSummary ddBacsSummary = new FeesDirectDebitBACSSummary(row);
				Add(ddBacsSummary);
			}
		}

		#region collections operations
		/// <summary>
		/// add an item
		/// </summary>
		/// <param name="ddBacs"></param>
		public void Add(FeesDirectDebitBACSSummary ddBacs)
		{
			Value.Add(ddBacs);
		}

		/// <summary>
		/// remove an item
		/// </summary>
		/// <param name="ddBacs"></param>
		public void Remove(FeesDirectDebitBACSSummary ddBacs)
		{
			Value.Remove(ddBacs);
		}
		protected override System.Collections.IList createEmptyList()
		{
			return new System.Collections.ArrayList();
		}
		#endregion

		public void  GenerateXML(DatabaseXMLParameter xmlParam)
		{
			foreach (FeesDirectDebitBACSSummary entity in Value)
			{
				// The values line up by position with GetXmlColumnName. Only AuditFrequency,
				// collectionDate, BatchDescription and Amount carry data; the other six slots are
				// null.
				object[] values = new object[]
				{null, null, entity.AuditFrequency, entity.CollectionDate, entity.BatchDescription,
					null, null, null, null, entity.Amount};	
											
				
				xmlParam.AppendData(values);
			}
		}

		public static string[] GetXmlColumnName()
		{
			return new string[]{"Reference", "UserNumber", "AuditFrequency", "collectionDate", 
								   "BatchDescription", "AccountNumber", "FundName", "BankName", "SortCode",
								   "Amount"};
		}

		public string GetSaveXMLContent()
		{
			DatabaseXMLParameter xmlParams = new DatabaseXMLParameter();
			GenerateXML(xmlParams);
			return xmlParams.XMLContent(GetXmlColumnName());
		}
	}
}
