using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Holds a list of fees transactions
	/// </summary>
	public class FeesTransactions: ListAttribute
	{
		/// <summary>
		/// Construct a new FeesTransactions
		/// </summary>
		/// <param name="domain"></param>
		public FeesTransactions(InformationDomainEnum domain) : base(domain)
		{
		}
		/// <summary>
		/// Construct a new FeesTransactions
		/// </summary>
		/// <param name="domain"></param>
		/// <param name="dataTable"></param>
		public FeesTransactions( InformationDomainEnum domain, DataTable dataTable) :
			base(domain)
		{
			Populate(dataTable);
		}
		/// <summary>
		/// populates a list of fees transactions from the table
		/// </summary>
		/// <param name="dataTable"></param>
		public void Populate(DataTable dataTable)
		{
			// Populate replaces the list rather than appending, so calling it again never doubles
			// the transactions.
			this.Value.Clear();

			foreach (DataRow row in dataTable.Rows)
			{ 
				FeesTransaction transaction = new FeesTransaction(row);
				// Rows just read from the database count as saved, so their flags are cleared and
				// they stay out of the XML built by GetSaveXMLContent until edited.
				transaction.ClearChangeFlags();
				this.Add(transaction);
			}
		}
		/// <summary>
		/// populates a list of fees transactions from the table where the payers student link id match
		/// </summary>
		/// <param name="dataTable"></param>
		public void Populate(DataTable dataTable, int payerPayforLinkId)
		{
			this.Value.Clear();
			// get the rows for the given payer student link id
			DataRow[] selectedRows = dataTable.Select("[payer student link id] = '"+payerPayforLinkId.ToString()+"'");
			// The id is matched as text against the payer student link id column; when no row
			// matches, the list is left empty.
			foreach (DataRow selectedRow in selectedRows)
			{ 
				FeesTransaction transaction = new FeesTransaction( selectedRow);
				transaction.ClearChangeFlags();
				this.Add(transaction);
			}
		}
		/// <summary>
		/// Add a transaction
		/// </summary>
		/// <param name="transaction"></param>
		public void Add(FeesTransaction transaction)
		{
			this.Value.Add(transaction);
		}
		/// <summary>
		/// Insert a transaction
		/// </summary>
		/// <param name="index"></param>
		/// <param name="transaction"></param>
		public void Insert(int index, FeesTransaction transaction)
		{
			this.Value.Insert(index, transaction);
		}
		/// <summary>
		/// Remove a transaction
		/// </summary>
		/// <param name="index"></param>
		public void Remove(int index)
		{
			// An index outside the list is ignored rather than throwing.
			if (index >= 0 && index < this.Value.Count)
			{
				this.Value.RemoveAt(index);
			}
		}
		/// <summary>
		/// Remove a transaction
		/// </summary>
		/// <param name="transaction"></param>
		public void Remove(FeesTransaction transaction)
		{
			this.Value.Remove(transaction);
		}
		/// <summary>
		/// Gives access to the transactions in this collection.
		/// </summary>
		public FeesTransaction Item(int itemIndex)
		{
			// Returns null when the entry is not a FeesTransaction; an index outside the list
			// throws.
			return this.Value[itemIndex] as FeesTransaction;
		}
		/// <summary>
		/// Return transactions of a particular type
		/// </summary>
		/// <param name="debitCredit">'D' = debit, 'C' = credit</param>
		public FeesTransactions LoadTransactions(string debitCredit)
		{
			// The result holds the same transaction objects as this list, so an edit made through
			// it also changes the transaction here.
			FeesTransactions trans = new FeesTransactions( InformationDomainEnum.RelatedData ); 

			foreach ( FeesTransaction transaction in Value)
			{
				// The match is exact and case-sensitive, so "d" does not select debits.
				if ( transaction.TransactionBaseType.CodeAttribute.Value == debitCredit)
				{
					trans.Add(transaction);
				}
			}
			return trans;
		}
		/// <summary>
		/// Create a copy of the object.
		/// </summary>
		/// <param name="newTrans">Create a copty</param>
		public void CreateCopy(FeesTransactions newTrans)
		{
			Value.Clear();

			foreach( FeesTransaction tmpTrans in newTrans.Value)
			{
				// Each entry is a new FeesTransaction filled by Assign, so adding or removing
				// entries in one list does not affect the other.
				FeesTransaction feesTransaction = new FeesTransaction();
				feesTransaction.Assign(tmpTrans);
				Add(feesTransaction);
			}
		}
		/// <summary>
		/// Assign the transactions in the given list to this collection
		/// </summary>
		/// <param name="transactionLines"></param>
		public void Assign(FeesTransactions transactionLines)
		{
			Value.Clear();
		
			foreach (FeesTransaction transaction in transactionLines.Value)
			{
				Value.Add(new FeesTransaction(transaction));
			}
		}
		/// <summary>
		/// Have any of the transaction lines been changed
		/// </summary>
		/// <returns>true a transaction has been changed</returns>
		public bool Changed()
		{
			foreach (FeesTransaction transaction in Value)
			{
				if (transaction.Changed())
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Create a blank ArrayList object
		/// </summary>
		protected override IList createEmptyList()
		{
			return new ArrayList();
		}
		/// <summary>
		/// to generate all the xml for the database.
		/// </summary>
		public virtual string GetSaveXMLContent() 
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			// Only changed transactions append a row; the column names passed below must line up
			// with the array FeesTransaction.GenerateXML fills.
			foreach (FeesTransaction transaction in Value)
				if (transaction.Changed())
					transaction.GenerateXML(xmlParameter);	
			return xmlParameter.XMLContent(true,FeesTransaction.GetXMLColumnNames());
		}
		/// <summary>
		/// Return true if this object or one of its attributes has been changed
		/// </summary>
		/// <returns></returns>
		protected override bool isChanged()
		{
			// The list's own flag is checked first; the transactions are scanned only when it is
			// clear, stopping at the first changed one.
			bool changed = base.isChanged();
			if (!changed)
			{
				foreach (FeesTransaction transaction in Value)
				{
					changed = changed || transaction.Changed();
					if (changed)
					{
						break;
					}
				}
			}
			return changed;
		}
		/// <summary>
		/// Are the contents Valid
		/// </summary>
		/// <returns></returns>
		public override bool Valid()
		{
			bool valid = base.Valid();
			// Stops at the first invalid transaction, so later transactions are not validated and
			// add no errors.
			foreach (FeesTransaction transaction in Value)
			{
				valid = valid && transaction.Valid();
				if (!valid)
				{
					break;
				}
			}
			return valid;
		}
		/// <summary>
		/// Clear the change flag associated with this attribute.
		/// </summary>
		public override void ClearChangeFlag()
		{
			// Clears the list flag and every transaction's flags, so Changed() returns false until
			// the next edit.
			base.ClearChangeFlag();
			foreach (FeesTransaction transaction in Value)
			{
				transaction.ClearChangeFlags();
			}

		}
		/// <summary>
		/// Undo changes for this and all child attributes
		/// </summary>
		public override void UndoChanges()
		{
			// The list is undone first, then each transaction still in it.
			base.UndoChanges();
			foreach (FeesTransaction transaction in Value)
			{
				transaction.UndoChanges();
			}
		}
	}
}
