using System;
using System.Collections;
using System.Data;
using System.Xml;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
	/// <summary>
	/// This represents the pays for links established between financial debtors and/or pupils in the Fees wesbite
	/// </summary>
	public class FeesFinancialDebtorRelationships : ListAttribute
	{
		#region Constructor
		/// <summary>
		/// <para>This is the constructor that sets the information domain</para> 
		/// </summary>
		public FeesFinancialDebtorRelationships(InformationDomainEnum domain) : base(domain)
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// <para>This populates the datatable and builds the collection of relationships</para> 
		/// </summary>
		public void Populate(DataTable dataTable, Boolean populateDates)
		{
			// Any relationships already held are discarded first, so the collection afterwards
			// holds exactly one entry per row of the table, in row order. An empty table leaves it
			// empty.
			Value.Clear();
			foreach(DataRow dataRow in dataTable.Rows)
			{
				Add(new FeesFinancialDebtorRelationship(dataRow, populateDates));
			}
		}

		#region Add,Insert, Remove, Item 
		/// <summary>
		/// <para>This adds an existing FRWS relationship to the collection</para> 
		/// </summary>
		public void Add(FeesFinancialDebtorRelationship relation)
		{
			Value.Add(relation);
		}

		/// <summary>
		/// <para>This inserts a relationship into the collection at an index desired</para>
		/// </summary>
		public void Insert(Int32 index, FeesFinancialDebtorRelationship relation)
		{
			Value.Insert(index, relation);
		}

		/// <summary>
		/// <para>This removes an relationship from the collection given an index</para>
		/// </summary>
		public void Remove(Int32 index)
		{
			// An index outside the range is ignored without an error, so a stale index removes
			// nothing rather than throwing.
			if(index >= 0 && index < Value.Count)
			{
				Value.RemoveAt(index);
			}
		}

		/// <summary>
		/// <para>This removes an relationship from the collection given the value of the relationship</para>
		/// </summary>
		public void Remove(FeesFinancialDebtorRelationship relation)
		{
			Value.Remove(relation);
		}

		/// <summary>
		/// <para>This returns a relationship at a given index</para>
		/// </summary>
		public FeesFinancialDebtorRelationship Item(Int32 itemIndex)
		{
			// The cast uses "as", so an element of another type comes back as null instead of
			// throwing. An index out of range still throws.
			return Value[itemIndex] as FeesFinancialDebtorRelationship;
		}

		#endregion

		/// <summary>
		/// <para>This clears the change flags on all relationships in the collection</para> 
		/// </summary>
		public void ClearChangeFlags()
		{
			// The collection's own flag is cleared as well as each member's, so Changed afterwards
			// reports false until something is edited again.
			base.ClearChangeFlag();
			foreach(FeesFinancialDebtorRelationship relation in Value)
			{
				relation.ClearChangeFlags();
			}
		}

		/// <summary>
		/// <para>This checks whether the relationship has been changed</para> 
		/// </summary>
		public Boolean Changed()
		{
			Boolean changed = base.Changed();
			foreach(FeesFinancialDebtorRelationship relation in Value)
			{
				// This reports true if the collection itself or any single relationship has
				// changed. Once changed is true, the short-circuit stops calling Changed on the
				// remaining members.
				changed = changed || relation.Changed();
			}
			return changed;
		}

		/// <summary>
		/// <para>This gets a list of relationship involving payers only given a list of variety of relationships</para> 
		/// </summary>
		public FeesFinancialDebtorRelationships GetPayers(FeesFinancialDebtorRelationships relations)
		{
			// This takes a snapshot of the current members so that the loop below can remove from
			// Value while iterating over a separate list.
			FeesFinancialDebtorRelationships toRemove = new FeesFinancialDebtorRelationships(InformationDomainEnum.AllFees);
			foreach(FeesFinancialDebtorRelationship rel in Value)
			{
				FeesFinancialDebtorRelationship dirtyRel = new FeesFinancialDebtorRelationship();
				dirtyRel.Assign(rel);
				toRemove.Value.Add(rel);
			}
			// Every member whose PayerPayForLinkId matches a relationship in the given list is
			// removed, unless that given relationship is marked Deleted. The list is filtered in
			// place and this same instance is returned.
			foreach(FeesFinancialDebtorRelationship rel in relations.Value)
			{
				this.Contains(rel, toRemove);
			}
			return this;
		}


		/// <summary>
		/// <para>This checks whether the relationship exists</para>
		/// </summary>
		public void Contains(FeesFinancialDebtorRelationship rel, FeesFinancialDebtorRelationships rels)
		{	
			foreach(FeesFinancialDebtorRelationship removeRel in rels.Value)
			{
				// The Deleted check is on the relationship passed in, not on the member, so a
				// deleted incoming link leaves any matching member where it is.
				if(rel.Status != FeesEntityStatusEnum.Deleted && removeRel.PayerPayForLinkId == rel.PayerPayForLinkId)
				{
					Value.Remove(removeRel);
				}
			}
		}

		/// <summary>
		/// <para>This gets the information for the collection of relationships and formats it in an xml string for saving</para>
		/// </summary>
		public string GetSaveXML()
		{	
			DatabaseXMLParameter dataParams = new DatabaseXMLParameter();
			foreach(FeesFinancialDebtorRelationship rel in Value)
			{
				rel.BuildSaveXML(dataParams);
			}

			// The column names are taken from FeesInstalment, whereas GetPayerIdXML uses those
			// from FeesFinancialDebtorRelationship.
			return dataParams.XMLContent(FeesInstalment.GetSaveXMLColumnNames());
		}

		/// <summary>
		/// <para>This gets the payer id information for the collection of relationships and formats it in an xml string for saving</para>
		/// </summary>
		public string GetPayerIdXML()
		{	
			DatabaseXMLParameter dataParams = new DatabaseXMLParameter();
			foreach(FeesFinancialDebtorRelationship rel in Value)
			{
				rel.BuildPayerIdXML(dataParams);
			}
			return dataParams.XMLContent(FeesFinancialDebtorRelationship.GetSaveXMLColumnNames());
		}

		/// <summary>
		/// <para>This creates a new list</para>
		/// </summary>
		protected override IList createEmptyList()
		{
			return	new ArrayList();
		}
		#endregion

		/// <summary>
		/// <para>This gets the information for the collection of relationships and formats it in an xml string for saving</para>
		/// </summary>
		public string GetSaveXMLForInstalments()
		{	
			XmlDocument xmlDoc = new XmlDocument();
			// The declaration and the data root are added before any relationship writes its
			// nodes, so the builders can append under the data element.
			createXMLDocument(xmlDoc);

			foreach(FeesFinancialDebtorRelationship rel in Value)
			{
				rel.BuildSaveXMLforInstalments(xmlDoc);
			}
			// With no relationships this returns just the declaration and an empty data element.
			return xmlDoc.InnerXml.ToString();
		}


		/// <summary>
		/// <para>This gets the payer id information for the collection of relationships and formats it in an xml string for saving</para>
		/// </summary>
		public string GetPayerIdXMLForInstalments()
		{	
			XmlDocument xmlDoc = new XmlDocument();
			createXMLDocument(xmlDoc);

			foreach(FeesFinancialDebtorRelationship rel in Value)
			{
				rel.BuildPayerIdXMLForInstalments(xmlDoc);
			}
			return xmlDoc.InnerXml.ToString();
		}
		#region Private Methods

		private void createXMLDocument(XmlDocument xmlDoc)
		{
			// The empty third argument means no standalone attribute is written to the
			// declaration.
			XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0","UTF-8",""); 
			xmlDoc.AppendChild(xmldecl); 
			
			// Create Root element
			XmlElement root1 = xmlDoc.CreateElement("data");
			xmlDoc.AppendChild(root1);

		}
		#endregion
	}
}
