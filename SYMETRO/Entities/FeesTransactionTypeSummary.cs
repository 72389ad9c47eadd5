using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// This holds a summary of the fees transaction type
	/// </summary>
	public class FeesTransactionTypeSummary : IValidateable, IIDEntity, IAssignable, IIDCodeDescriptionEntity
	{
		/// <summary>
		/// Gets the transaction type id property.
		/// </summary>
		public int TransactionTypeID
		{ get { return transactionTypeID.Value; } }
		/// <summary>
		/// Gets the code property.
		/// </summary>
		public string Code
		{ get { return code.Value; } }
		/// <summary>
		/// Gets or sets the description property.
		/// </summary>
		public string Description
		{ 
			get{ return description.Value;} 
			set{ description.Value = value;}
		}
		/// <summary>
		/// Gets the original description property.
		/// </summary>
		public string OriginalDescription
		{ get { return originalDescription.Value; } }
		/// <summary>
		/// Gets the default reference property.
		/// </summary>
		public string DefaultReference
		{ get { return defaultReference.Value; } }
		/// <summary>
		/// Gets the GL account id property.
		/// </summary>
		public int GlAccountID
		{ get { return glAccountId.Value; } }
		/// <summary>
		/// Gets the credit property.
		/// </summary>
		public AbstractLookup Credit
		{ 
			get{ return credit.Value as AbstractLookup;} 
			set{ credit.Value = value;}
		}
		/// <summary>
		/// Gets or sets the active property.
		/// </summary>
		public bool Active
		{ 
			get{ return active.Value;} 
			set{ active.Value = value;}
		}
		/// <summary>
		/// Gets or sets the failed payments property.
		/// </summary>
		public bool FailedPayments
		{
			get{ return failedPayments.Value;}
			set{ failedPayments.Value = value;}
		}
		/// <summary>
		/// Gets the transaction type code property.
		/// </summary>
		public string TransactionTypeCode
		{ 
			get{ return transactionTypeCode.Value;} 
		}
		/// <summary>
		/// Get the a Transaction type ID attribite
		/// </summary>
		public IntegerAttribute TransactionTypeIDAttribute
		{
			get{ return transactionTypeID;}
		}
		/// <summary>
		/// Get the Code attribute
		/// </summary>
		public StringAttribute CodeAttribute
		{
			get{ return code;}
		}
		/// <summary>
		///  Get the Description attribute
		/// </summary>
		public StringAttribute DescriptionAttribute
		{
			get{ return description;}
		}
		/// <summary>
		/// Get the original description attribute
		/// </summary>
		public StringAttribute OriginalDescriptionAttribute
		{
			get{ return originalDescription;}
		}
		/// <summary>
		/// Get the DefaultReference attribute
		/// </summary>
		public StringAttribute DefaultReferenceAttribute
		{
			get{ return defaultReference;}
		}

		/// <summary>
		/// Get the GlAccountID attribute
		/// </summary>
		public IntegerAttribute GlAccountIDAttribute
		{
			get{ return glAccountId;}
		}
		/// <summary>
		/// Get the Credit attribute
		/// </summary>
		public EntityAttribute CreditAttribute
		{
			get{ return credit;}
		}
		/// <summary>
		/// Get the System attribute
		/// </summary>
		public BoolAttribute SystemAttribute
		{
			get{ return system;}
		}

		/// <summary>
		/// Get the failed Payments attribute
		/// </summary>
		public BoolAttribute FailedPaymentsAttribute
		{
			get{ return failedPayments;}
		}

		/// <summary>
		/// Get the Active attribute
		/// </summary>
		public BoolAttribute ActiveAttribute
		{
			get{ return active;}
		}
		/// <summary>
		/// Get the transaction type code
		/// </summary>
		public StringAttribute TransactionTypeCodeAttribute
		{
			get{ return transactionTypeCode;}
		}
		/// <summary>
		/// Get the In use attribute
		/// </summary>
		public BoolAttribute InUseAttribute
		{
			get{ return inUse;}
		}

		/// <summary>
		/// Holds the errors for the transaction type summary object.
		/// </summary>
		public ValidationErrors Errors = new ValidationErrors();

		/// <summary>
		/// Holds the transactiontypeid for the transaction type object
		/// </summary>
		private IntegerAttribute transactionTypeID = new IntegerAttribute( InformationDomainEnum.RelatedData);
		/// <summary>
		/// Holds the code field on the user interface.
		/// </summary>
		private StringAttribute code = new StringAttribute( 1, 8, InformationDomainEnum.RelatedData);
		/// <summary>
		/// Holds the description field for the user interface
		/// </summary>
		private StringAttribute description = new StringAttribute( 1, 32, InformationDomainEnum.RelatedData);
		/// <summary>
		/// Holds the Original Description
		/// </summary>
		private StringAttribute originalDescription = new StringAttribute( 1, 32, InformationDomainEnum.RelatedData);
		/// <summary>
		/// Holds the default reference for the transaction type object
		/// </summary>
		private StringAttribute defaultReference = new StringAttribute( 0, 30, InformationDomainEnum.RelatedData);
		/// <summary>
		/// Holds the property container for the GlAccountID for the transaction type object
		/// </summary>
		private IntegerAttribute glAccountId = new IntegerAttribute( InformationDomainEnum.RelatedData);
		/// <summary>
		/// Holds the property container for the credit for the transaction type object
		/// </summary>
		private EntityAttribute credit = new EntityAttribute( InformationDomainEnum.RelatedData, new AbstractCollectionReference(FeesCache.GetDefaultTransactionTypes));

		/// <summary>
		/// Holds the property container for the system for the transaction type object
		/// </summary>
		private BoolAttribute system = new BoolAttribute( InformationDomainEnum.RelatedData);

		/// <summary>
		/// Holds the property container for the failed payment for the transaction type object
		/// </summary>
		private BoolAttribute failedPayments = new BoolAttribute( InformationDomainEnum.RelatedData);

		/// <summary>
		/// Holds the property container for the active for the transaction type object
		/// </summary>
		private BoolAttribute active = new BoolAttribute( InformationDomainEnum.RelatedData);

		/// <summary>
		/// Holds the property container for the transaction code for the transaction type object
		/// </summary>
		private StringAttribute transactionTypeCode = new StringAttribute(0, 15, InformationDomainEnum.RelatedData);
		/// <summary>
		/// Holds the property container for the inuse for the transaction type object
		/// </summary>
		private BoolAttribute	inUse = new BoolAttribute( InformationDomainEnum.RelatedData);

		/// <summary>
		/// Construct an empty FeesTransactionTypeSummary
		/// </summary>
		public FeesTransactionTypeSummary()
		{
			// The constructor taking a DataRow runs this one first, so objects built straight
			// from a row also get these leading-space checks and the Required and ReadOnly
			// settings below.
			this.code.ValidationDelegate += new Valid(this.checkCodeWithSpaces);
			this.description.ValidationDelegate += new Valid(this.checkDescWithSpaces);
			initialiseAttributes();
		}
		/// <summary>
		/// Initialise the attributes of the FeesTransactionTypeSummary
		/// </summary>
		public void initialiseAttributes()
		{
			// Code and description must be filled; the original description is shown but cannot be
			// edited.
			code.Required = true;
			description.Required = true;
			this.originalDescription.ReadOnly = true;
		}
		/// <summary>
		/// Construct a FeesTransactionTypeSummary from a datarow
		/// </summary>
		/// <param name="dataRow">DataRow holding the data</param>
		public FeesTransactionTypeSummary(DataRow dataRow) : this()
		{
			Populate(dataRow);
		}
		/// <summary>
		/// populates the transaction type object from a Data Row
		/// </summary>
		/// <param name="dataRow"></param>
		public void Populate(DataRow dataRow)
		{
			// Each attribute is bound from its own column; a change to the stored procedure's
			// column names must be matched here.
			SqlBinding.BindAttribute(dataRow, "transaction_type_id", transactionTypeID);
			SqlBinding.BindAttribute(dataRow, "code", code);
			SqlBinding.BindAttribute(dataRow, "description", description);
			SqlBinding.BindAttribute(dataRow, "original_description", originalDescription);
			SqlBinding.BindAttribute(dataRow, "default_reference", defaultReference);
			SqlBinding.BindAttribute(dataRow, "default_gl_account_id", glAccountId);
			// The credit lookup is bound from "transaction_base_type_id" and resolved against
			// FeesCache.GetDefaultTransactionTypes.
			SqlBinding.BindAttribute(dataRow, "transaction_base_type_id", credit);
			SqlBinding.BindAttribute(dataRow, "system", system);
			SqlBinding.BindAttribute(dataRow, "failed_payments", failedPayments);
			SqlBinding.BindAttribute(dataRow, "active", active);
			SqlBinding.BindAttribute(dataRow, "transactionCode", transactionTypeCode);
			SqlBinding.BindAttribute(dataRow, "in_use", inUse);
			
			// Flags are cleared before the read-only rule below, so freshly loaded values never
			// count as unsaved changes.
			ClearChangeFlags();

			// An existing transaction type cannot have its code edited.
			if ( transactionTypeID.Value != 0 ) 
			{
				// An id of 0 marks a type not yet saved, which is the only case where the code
				// stays editable.
				this.CodeAttribute.ReadOnly = true;
			}
	}
	public bool checkCodeWithSpaces()
	{
		bool valid=true;
		// Only a leading space fails; trailing spaces are removed by Trim in Valid.
		if (code.Value.StartsWith(" "))
		{
			// Earlier errors are cleared so this message is the only one reported when the check
			// fails.
			Errors.Clear();
			valid = false;
			this.Errors.Add(new ValidationError("Code cannot start with a space"));

		} 

		return valid;
	}
	public bool checkDescWithSpaces()
	{
		bool valid=true;
		// Only a leading space fails; trailing spaces are removed by Trim in Valid.
		if (description.Value.StartsWith(" "))
		{
			Errors.Clear();
			valid = false;
			this.Errors.Add(new ValidationError("Description cannot start with a space"));

		} 

		return valid;
	}
		/// <summary>
		/// Clears the change flags
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}
		/// <summary>
		/// Validates the control
		/// </summary>
		/// <returns>true if valid</returns>
		public bool Valid()
		{
			// Valid trims code and description in place before checking, so validating changes the
			// stored values.
			code.Value = code.Value.Trim();
			description.Value = description.Value.Trim();
			return AbstractAttribute.Valid(this, Errors);
		}
		/// <summary>
		/// Has the data changed
		/// </summary>
		/// <returns>true if changed</returns>
		public bool Changed()
		{
			bool changed = AbstractAttribute.Changed(this);
			return changed;
		}
		/// <summary>
		/// Undo changes to all attributes
		/// </summary>
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}
		/// <summary>
		///  Property to provide access to the internal ID
		/// </summary>
		public int ID
		{
			get{ return transactionTypeID.Value; }
			set{ transactionTypeID.Value = value; }
		}
		/// <summary>
		/// Returns the description
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Lists and combo boxes show the description.
			return DescriptionAttribute.Value;
		}
		/// <summary>
		/// Assign this item with the contents of the source item
		/// </summary>
		/// <param name="source"></param>
		public void Assign(IAssignable source)
		{
			// The source must be a FeesTransactionTypeSummary; only the id, code, description, GL
			// account id and default reference are copied, and every other attribute keeps its
			// current value.
			FeesTransactionTypeSummary item = source as FeesTransactionTypeSummary;

			transactionTypeID.Value = item.ID;
			code.Value = item.Code;
			description.Value = item.Description;
			glAccountId.Value = item.glAccountId.Value;
			defaultReference.Value = item.defaultReference.Value;
		}
		/// <summary>
		/// Clear the contents of all attributes
		/// </summary>
		public void Clear()
		{
			// The value is reset to 0 as well as marked null, so ID and GlAccountID read 0
			// afterwards.
			transactionTypeID.IsNull = true;
			transactionTypeID.Value = 0;
			code.IsNull = true;
			description.IsNull = true;
			GlAccountIDAttribute.IsNull = true;
			GlAccountIDAttribute.Value = 0;
			defaultReference.IsNull = true;
		}

	}
}
