/*
 * Holds one row of payer, pupil and bank details linked to an instalment schedule and a file
 * number, with each value kept in an attribute object that also carries its limits and change
 * state. Populate binds each column by name into its attribute and then clears the change flags,
 * so the loaded values start out marked unchanged. The int and string properties read and write
 * each attribute's Value, while the ...Attribute properties return the attribute objects
 * themselves. Validation, change checks and undo all pass the whole object to AbstractAttribute.
 */
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// This is the entity class to hold one instance of a row returned from FeesDirectDebitAuddisLink table.
	/// </summary>
	public class FeesDirectDebitAuddisLink : IValidateable
	{
		public int InstalmentScheduleId
		{
			set{instalmentScheduleId.Value = value;}
			get{return instalmentScheduleId.Value;}
		}

		public int PayerPayForLinkId
		{
			set{payerPayforLinkId.Value = value;}
			get{return payerPayforLinkId.Value;}
		}

		public string PayerName
		{
			set{payerName.Value = value;}
			get{return payerName.Value;}
		}
		public string PupilName
		{
			set{pupilName.Value = value;}
			get{return pupilName.Value;}
		}

		public string PayerRef
		{
			set{payerRef.Value = value;}
			get{return payerRef.Value;}
		}
		public string PupilRef
		{
			set{pupilRef.Value = value;}
			get{return pupilRef.Value;}
		}

		public string SortCode
		{
			set{sortCode.Value = value;}
			get{return sortCode.Value;}
		}

		public string AccountNo
		{
			set{accountNo.Value = value;}
			get{return accountNo.Value;}
		}
		public string AccountName
		{
			set{accountName.Value = value;}
			get{return accountName.Value;}
		}

		public int FileNo
		{
			set{fileNo.Value = value;}
			get{return fileNo.Value;}
		}

		public IntegerAttribute InstalmentScheduleIdAttribute
		{
			get{return instalmentScheduleId;}
		}

		public IntegerAttribute PayerPayForLinkIdAttribute
		{
			get{return payerPayforLinkId;}
		}

		public StringAttribute PayerNameAttribute
		{
			get{return payerName;}
		}
		public StringAttribute PupilNameAttribute
		{
			get{return pupilName;}
		}

		public StringAttribute PayerRefAttribute
		{
			get{return payerRef;}
		}
		public StringAttribute PupilRefAttribute
		{
			get{return pupilRef;}
		}

		public StringAttribute SortCodeAttribute
		{
			get{return sortCode;}
		}

		public StringAttribute AccountNoAttribute
		{
			get{return accountNo;}
		}
		public StringAttribute AccountNameAttribute
		{
			get{return accountName;}
		}

		public IntegerAttribute FileNoAttribute
		{
			get{return fileNo;}
		}

		/// <summary>
		/// The first two arguments are the min and max given to each attribute: 0 to 999999 for the
		/// ids, 0 to 120 for names and references, 1 to 100 for the bank fields and 1 to 999 for
		/// fileNo.
		/// </summary>
		private IntegerAttribute instalmentScheduleId = new IntegerAttribute(0, 999999, InformationDomainEnum.Repeated);
		private IntegerAttribute payerPayforLinkId = new IntegerAttribute(0, 999999, InformationDomainEnum.Repeated);
		private StringAttribute pupilName = new StringAttribute(0, 120, InformationDomainEnum.Repeated);
		private StringAttribute payerName = new StringAttribute(0, 120, InformationDomainEnum.Repeated);
		private StringAttribute pupilRef = new StringAttribute(0, 120, InformationDomainEnum.Repeated);
		private StringAttribute payerRef = new StringAttribute(0, 120, InformationDomainEnum.Repeated);
		private StringAttribute sortCode = new StringAttribute(1, 100, InformationDomainEnum.Repeated);
		private StringAttribute accountNo = new StringAttribute(1, 100, InformationDomainEnum.Repeated);
		private StringAttribute accountName = new StringAttribute(1, 100, InformationDomainEnum.Repeated);
		private IntegerAttribute fileNo = new IntegerAttribute(1, 999, InformationDomainEnum.Repeated);

		/// <summary>
		/// Every attribute keeps its initial value, and no change flags are cleared here.
		/// </summary>
		public FeesDirectDebitAuddisLink()
		{}

		public FeesDirectDebitAuddisLink(System.Data.DataRow dataRow, DataTable tableInstalments)
		{
			Populate(dataRow, tableInstalments);
		}

		public FeesDirectDebitAuddisLink(System.Data.DataRow dataRow)
		{
			Populate(dataRow);
		}

		/// <summary>
		/// This goes through the single-argument Populate, so it binds the same columns and leaves
		/// the same unchanged state as that overload does.
		/// </summary>
		public void Populate(DataRow dataRow, DataTable tableInstalments)
		{
			Populate(dataRow);
			ClearChangeFlags();
		}

		public void Populate(DataRow dataRow)
		{
			// Column and attribute names do not always match: the accountNumber column is bound
			// into accountNo.
			SqlBinding.BindAttribute(dataRow, "payerpayforlinkid", payerPayforLinkId);
			SqlBinding.BindAttribute(dataRow, "instalmentscheduleid", instalmentScheduleId);
			SqlBinding.BindAttribute(dataRow, "payername", payerName);
			SqlBinding.BindAttribute(dataRow, "pupilname", pupilName);
			SqlBinding.BindAttribute(dataRow, "payerref", payerRef);
			SqlBinding.BindAttribute(dataRow, "pupilref", pupilRef);
			SqlBinding.BindAttribute(dataRow, "sortCode", sortCode);
			SqlBinding.BindAttribute(dataRow, "accountNumber", accountNo);
			SqlBinding.BindAttribute(dataRow, "accountName", accountName);
			SqlBinding.BindAttribute(dataRow, "fileno", fileNo);
			// Clearing the flags after binding marks the loaded values as not changed, so Changed
			// reflects only edits made after loading.
			ClearChangeFlags();
		}

		/// <summary>
		///  Reset all the change flags to not changed
		/// </summary>
		public virtual void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		/// <summary>
		/// Check all the attributes are valid
		/// </summary>
		/// <returns></returns>
		public virtual bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}

		/// <summary>
		/// Check if any change has been made to any attributes
		/// </summary>
		/// <returns></returns>
		public virtual bool Changed()
		{
			bool changed = false;
			changed = AbstractAttribute.Changed(this);
			return changed;
		}

		/// <summary>
		/// Undo all changes and reset to what was originally loaded
		/// </summary>
		public virtual void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}
	}
}
