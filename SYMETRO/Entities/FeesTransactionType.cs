using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// FeesTransactionType
	/// </summary>
	public class FeesTransactionType : FeesTransactionTypeSummary, IValidateable, IIDEntity, IIDCodeDescriptionEntity
	{
		#region define attributes

		/// <summary>
		/// Gets the append to reference property.
		/// </summary>
		public AbstractLookup AppendToReference
		{
			get
			{ return appendToReference.Value as AbstractLookup; }
			set
			{ appendToReference.Value = value; }
		}

		/// <summary>
		/// Gets the gl source property.
		/// </summary>
		public string GlSource
		{
			get{ return glSource.ToString();}
			set{ glSource.Value = value;}
		}

		/// <summary>
		/// Gets the basic transaction type property.
		/// </summary>
		public AbstractLookup BasicTransactionType
		{
			get
			{ return basicTransactionType.Value as AbstractLookup; }
			set
			{ basicTransactionType.Value = value; }
		}

		/// <summary>
		/// Gets the posting property.
		/// </summary>
		public bool Posting
		{
			get{ return posting.Value;}
			set{ posting.Value = value;}
		}

		/// <summary>
		/// Gets the gl account property.
		/// </summary>
		public FeesGeneralLedger GlAccount
		{
			get
			{ return glAccount.Value as FeesGeneralLedger; }
			set
			{ glAccount.Value = value; }
		}

		/// <summary>
		/// Gets the statement abbreviation property.
		/// </summary>
		public string StatementAbbreviation
		{
			get{ return statementAbbreviation.Value;}
			set{ statementAbbreviation.Value = value;}
		}

		public EntityAttribute AppendToReferenceAttribute
		{
			get{ return appendToReference;}
		}

		public StringAttribute GlSourceAttribute
		{
			get{ return glSource;}
		}

		public EntityAttribute BasicTransactionTypeAttribute
		{
			get{ return basicTransactionType;}
		}
		public BoolAttribute PostingAttribute
		{
			get{ return posting;}
		}
		public StringAttribute StatementAbbreviationAttribute
		{
			get{ return statementAbbreviation;}
		}
		public EntityAttribute GLAccountAttribute
		{
			get{ return glAccount;}
		}

		/// <summary>
		/// The choices for append-to-reference, basic type and GL account come from FeesCache
		/// lists, so those lists must be loaded before a value is chosen.
		/// </summary>
		private EntityAttribute appendToReference =	new EntityAttribute(InformationDomainEnum.RelatedData, new AbstractCollectionReference(FeesCache.GetReferenceToAppendTypes ));
		private StringAttribute glSource = new StringAttribute( 0, 10, InformationDomainEnum.RelatedData);
		private EntityAttribute basicTransactionType = new EntityAttribute(InformationDomainEnum.RelatedData
			,new AbstractCollectionReference(FeesCache.GetBasicTransactionTypes ));
		private BoolAttribute posting = new BoolAttribute( InformationDomainEnum.RelatedData);
		private	EntityAttribute defaultGl = new EntityAttribute(InformationDomainEnum.RelatedData
			, new AbstractCollectionReference(FeesCache.GetGeneralLedgers ));
		/// <summary>
		/// The abbreviation allows 1 to 4 characters; the GL source allows 0 to 10 but is made
		/// required in initialiseAttributes.
		/// </summary>
		private StringAttribute statementAbbreviation = new StringAttribute( 1, 4, InformationDomainEnum.RelatedData);
		public	EntityAttribute glAccount = new EntityAttribute(InformationDomainEnum.RelatedData
			, new AbstractCollectionReference(FeesCache.GetGeneralLedgers ));

		#endregion
		/// <summary>
		/// Construct an empty FeesTransactionType
		/// </summary>
		public FeesTransactionType()
		{
			initialiseAttributes();
		}
		/// <summary>
		/// Initialise the attributes of the FeesTransactionType
		/// </summary>
		public void initialiseAttributes()
		{
			// Base setup runs first so the code and description rules are kept, then credit, GL
			// source and basic type are made required.
			base.initialiseAttributes();
			CreditAttribute.Required = true;
			glSource.Required = true;
			basicTransactionType.Required = true;
			// These delegates add a leading-space check on top of the length limits.
			this.statementAbbreviation.ValidationDelegate += new Valid(this.checkAbbrevSpaces);
			this.glSource.ValidationDelegate += new Valid(this.checkGlSourceSpaces);
		}
		/// <summary>
		/// Check that gl souce doesnt start with space
		/// </summary>
		/// <returns></returns>
		public bool checkGlSourceSpaces()
		{
			bool valid=true;
			if (glSource.Value.StartsWith(" "))
			{
				// Earlier errors are cleared so this message is the only one reported when the
				// check fails.
				Errors.Clear();
				valid = false;
				this.Errors.Add(new ValidationError("Gl source cannot start with space"));

			} 
			return valid;
		}

		/// <summary>
		/// Check that Statement Abbreviation doesnt start with space
		/// </summary>
		/// <returns></returns>
		public bool checkAbbrevSpaces()
		{
			bool valid=true;
			if (statementAbbreviation.Value.StartsWith(" "))
			{
				Errors.Clear();
				valid = false;
				this.Errors.Add(new ValidationError("Statement Abbreviation cannot start with space"));

			} 
			return valid;
		}

		/// <summary>
		/// Construct a FeesTransactionType from a DataRow
		/// </summary>
		/// <param name="dataRow"></param>
		public FeesTransactionType(DataRow dataRow)
		{
			initialiseAttributes();
			Populate(dataRow);
		}
		/// <summary>
		/// Populate a FeesTransactionType from a Data Row
		/// </summary>
		/// <param name="dataRow"></param>
		public void Populate(DataRow dataRow)
		{
			base.Populate(dataRow);
			// Base.Populate has bound the shared columns; the same "default_gl_account_id" column
			// also feeds glAccount here.
			SqlBinding.BindAttribute(dataRow, "statement_abbreviation", statementAbbreviation);
			SqlBinding.BindAttribute(dataRow, "append_to_reference", appendToReference);
			SqlBinding.BindAttribute(dataRow, "default_gl_account_id", glAccount);
			SqlBinding.BindAttribute(dataRow, "gl_source_code", glSource);
			SqlBinding.BindAttribute(dataRow, "basic_transaction_type_id", basicTransactionType);
			SqlBinding.BindAttribute(dataRow, "posting", posting);
			SqlBinding.BindAttribute(dataRow, "active", ActiveAttribute);
			SqlBinding.BindAttribute(dataRow, "system", SystemAttribute);

			// Flags are cleared last so values read from the row do not count as unsaved changes.
			ClearChangeFlags();
		}

		/// <summary>
		/// Clear the changed flag for this object and its attributes
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
			glAccount.ClearChangeFlag();
		}
		/// <summary>
		/// Are all the contents valid
		/// </summary>
		/// <returns>true if valid</returns>
		public bool Valid()
		{
			bool valid = true;
			valid = AbstractAttribute.Valid(this, Errors);
			if (glAccount.IsNull)
			{
				valid = false;
			}
			valid = base.Valid() && valid;
			return valid;
		}
		/// <summary>
		/// Has this objcet or one of its child attributes been changed.
		/// </summary>
		/// <returns>true not saved changes</returns>
		public bool Changed()
		{
			bool changed = AbstractAttribute.Changed(this)
				|| glAccount.Changed();
			return changed;
		}
		/// <summary>
		/// Undo changes for this and all child attributes
		/// </summary>
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
			glAccount.UndoChanges();
		}
		/// <summary>
		/// Generate the xml that will be sent to the database.
		/// </summary>
		/// <param name="xmlParameter">parameter object holding the XML</param>
		public void GenerateXML(DatabaseXMLParameter xmlParameter)
		{
			// Each slot must match the column at the same position in GetXMLColumnNames; there are
			// 14 of each.
			object[] dataArray = new object[14];
			dataArray[0] = TransactionTypeIDAttribute;
			dataArray[1] = CodeAttribute;
			dataArray[2] = DescriptionAttribute;
			dataArray[3] = OriginalDescriptionAttribute;
			dataArray[4] = DefaultReferenceAttribute;
			// With no append-to-reference chosen, slot 5 stays null.
			if (!AppendToReferenceAttribute.IsNull)
				dataArray[5] = AppendToReferenceAttribute.Value.Code;
			dataArray[6] = GlSourceAttribute;
			dataArray[7] = CreditAttribute;
			dataArray[8] = BasicTransactionTypeAttribute;
			// Booleans are written as 1 or 0.
			if (FailedPaymentsAttribute.Value)
				dataArray[9] = 1;
			else
				dataArray[9] = 0;
			if (posting.Value)
				dataArray[10] = 1;
			else
				dataArray[10] = 0;
			dataArray[11] = StatementAbbreviationAttribute;
			// A missing GL account is sent as 0.
			dataArray[12] = glAccount.IsNull ? 0 : glAccount.Value.ID;
			// Convert.ToInt16 turns true into 1 and false into 0.
			dataArray[13] = Convert.ToInt16(ActiveAttribute.Value);
			xmlParameter.AppendData(dataArray);
		}
		/// <summary>
		/// Get the list of column names required to store the type of object.
		/// </summary>
		/// <returns></returns>
		public static string[] GetXMLColumnNames()
		{
			// Reordering these names requires the same change to the slots in GenerateXML.
			return new string[]
			{
				"transactionTypeId",
				"code",
				"description",
				"originalDescription",
				"defaultReference",
				"appendToReference",
				"glSource",
				"credit",
				"basicTransactionType",
				"failedPayments",
				"posting",
				"statementAbbreviation",
				"glAccountId",
				"active"
			};
		}
		
		/// <summary>
		/// Create the XML parameter and return it.
		/// </summary>
		/// <returns></returns>
		public string BuildSaveXML()
		{
			DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
			GenerateXML(xmlParameter);
			return xmlParameter.XMLContent(GetXMLColumnNames());

		}	
	}
}
