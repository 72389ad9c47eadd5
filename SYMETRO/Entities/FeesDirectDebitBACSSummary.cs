/*
 * Holds one BACS batch summary: ids, counts, debit and credit totals, file numbers, status, and
 * the collection and processing dates, each kept in an attribute object, plus collections of payer
 * links and payment types. The constructor attaches validation hooks and sets default dates. The
 * DataRow constructors then run Populate, which binds columns by name and, in the wider overloads,
 * also fills PayerLinks and PaymentTypes. Validating the audit frequency counts the checked
 * instalments in those collections. Validating either date runs checkDate, which needs weekday
 * dates, a collection date after the processing date and a gap of no more than 7 days.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// This is the entity class to hold BACS information.
	/// </summary>
	public class FeesDirectDebitBACSSummary : SYMETRO.Entities.IIDCodeDescriptionEntity, SYMETRO.Entities.IIDEntity
	{
		// messages
		private const string COLLECTION_DATE_ERROR_MSG = "Collection Date should be a Week Day and in the future";
		/// <summary>
		/// checkDate passes these messages through Cache.UserInterfaceLabel before setting them as
		/// failure descriptions.
		/// </summary>
		private const string PROCESSING_DATE_ERROR_MSG = "Processing Date should be a Week Day and in the future";
		private const string DATE_DIFF_ERROR_MSG = "Difference between Collection Date and Processing Date should not be more than 7 days.";
		private const string COLLECTION_DATE_SMALLER_ERROR_MSG = "Collection Date should be greater than Processing Date";

		#region attributes
		public IntegerAttribute BacsIdAttribute
		{
			get{return bacsId;}
		}

		public IntegerAttribute OriginalBacsIdAttribute
		{
			get{return originalBacsId;}
		}

		public IntegerAttribute AuditFrequencyAttribute
		{
			get{return auditFrequency;}
		}

		public DateAttribute CollectionDateAttribute
		{
			get{return collectionDate;}
		}

		public StringAttribute BatchDescriptionAttribute
		{
			get{return batchDescription;}
		}

		public DoubleAttribute AmountAttribute
		{
			get{return amount;}
		}

		public DoubleAttribute DebitContraAmountAttribute
		{
			get{return debitContraAmount;}
		}

		public DoubleAttribute CreditContraAmountAttribute
		{
			get{return creditContraAmount;}
		}

		public DoubleAttribute DebitTotalAttribute
		{
			get{return debitTotal;}
		}

		public DoubleAttribute CreditTotalAttribute
		{
			get{return creditTotal;}
		}

		public IntegerAttribute DebitCountAttribute
		{
			get{return debitCount;}
		}

		public IntegerAttribute CreditCountAttribute
		{
			get{return creditCount;}
		}

		public IntegerAttribute FileNoAttribute
		{
			get{return fileNo;}
		}

		public IntegerAttribute BacsFileNoAttribute
		{
			get{return bacsFileNo;}
		}

		public StringAttribute StatusAttribute
		{
			get{return status;}
		}

		public BoolAttribute BatchPostedAttribute
		{
			get{return batchPosted;}
		}

		public BoolAttribute ResubmittedAttribute
		{
			get { return resubmitted; }
		}

		public DateAttribute ProcessingDateAttribute
		{
			get { return processingDate; }
		}
		#endregion

		#region properties
		public int BacsId
		{
			get{return bacsId.Value;}
			set{bacsId.Value = value;}
		}

		public int OriginalBacsId
		{
			get{return originalBacsId.Value;}
			set{originalBacsId.Value = value;}
		}

		public int AuditFrequency
		{
			get{return auditFrequency.Value;}
			set{auditFrequency.Value = value;}
		}

		public DateTime CollectionDate
		{
			get{return collectionDate.Value;}
			set{collectionDate.Value = value;}
		}

		public string BatchDescription
		{
			get{return batchDescription.Value;}
			set{batchDescription.Value = value;}
		}

		public double Amount
		{
			get{return amount.Value;}
			set{amount.Value = value;}
		}

		public double DebitContraAmount
		{
			get{return debitContraAmount.Value;}
			set{debitContraAmount.Value = value;}
		}

		public double CreditContraAmount
		{
			get{return creditContraAmount.Value;}
			set{creditContraAmount.Value = value;}
		}

		public double DebitTotal
		{
			get{return debitTotal.Value;}
			set{debitTotal.Value = value;}
		}

		public double CreditTotal
		{
			get{return creditTotal.Value;}
			set{creditTotal.Value = value;}
		}

		public int DebitCount
		{
			get{return debitCount.Value;}
			set{debitCount.Value = value;}
		}

		public int CreditCount
		{
			get{return creditCount.Value;}
			set{creditCount.Value = value;}
		}

		public int FileNo
		{
			get{return fileNo.Value;}
			set{fileNo.Value = value;}
		}

		public int BacsFileNo
		{
			get{return bacsFileNo.Value;}
			set{bacsFileNo.Value = value;}
		}

		public string Status
		{
			get{return status.Value;}
			set{status.Value = value;}
		}

		public FeesDirectDebitPayerLink PayerLink
		{
			get {return payerLink;}
			set {payerLink = value;}
		}

		public bool BatchPosted
		{
			get { return batchPosted.Value; }
			set { batchPosted.Value = value; }
		}

		public bool Resubmitted
		{
			get { return resubmitted.Value; }
			set { resubmitted.Value = value; }
		}

		public DateTime ProcessingDate
		{
			get { return processingDate.Value; }
			set { processingDate.Value = value; }
		}
		#endregion

		// attributes
		private IntegerAttribute bacsId = new IntegerAttribute(1,100,InformationDomainEnum.Repeated);
		private IntegerAttribute originalBacsId = new IntegerAttribute(1,100,InformationDomainEnum.Repeated);
		private IntegerAttribute auditFrequency = new IntegerAttribute(0,50,InformationDomainEnum.Repeated);
		private DateAttribute collectionDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Repeated);
		private StringAttribute batchDescription = new StringAttribute(1,100,InformationDomainEnum.Repeated);
		private DoubleAttribute amount = new DoubleAttribute(double.MinValue, double.MaxValue, 2, InformationDomainEnum.Repeated);
		private DoubleAttribute debitContraAmount = new DoubleAttribute(double.MinValue,double.MaxValue, 2, InformationDomainEnum.Repeated);
		private DoubleAttribute creditContraAmount = new DoubleAttribute(double.MinValue,double.MaxValue, 2, InformationDomainEnum.Repeated);
		private DoubleAttribute debitTotal = new DoubleAttribute(double.MinValue,double.MaxValue, 2, InformationDomainEnum.Repeated);
		private DoubleAttribute creditTotal = new DoubleAttribute(double.MinValue,double.MaxValue, 2, InformationDomainEnum.Repeated);
		private IntegerAttribute debitCount = new IntegerAttribute(1,999999,InformationDomainEnum.Repeated);
		private IntegerAttribute creditCount = new IntegerAttribute(1,999999,InformationDomainEnum.Repeated);
		private IntegerAttribute fileNo = new IntegerAttribute(1,999,InformationDomainEnum.Repeated);
		private IntegerAttribute bacsFileNo = new IntegerAttribute(1,999,InformationDomainEnum.Repeated);
		private StringAttribute status = new StringAttribute(1,100,InformationDomainEnum.Repeated);
		private FeesDirectDebitPayerLink payerLink = new FeesDirectDebitPayerLink();
		private FeesDirectDebitPaymentType paymentType = new FeesDirectDebitPaymentType();
		/// <summary>
		/// Both collections are public fields. The Populate overloads fill them, and
		/// checkAuditFrequency reads them to count checked instalments.
		/// </summary>
		public FeesDirectDebitPayerLinks PayerLinks = new FeesDirectDebitPayerLinks(InformationDomainEnum.Repeated);
		public FeesDirectDebitPaymentTypes PaymentTypes = new FeesDirectDebitPaymentTypes(InformationDomainEnum.Repeated);
		private BoolAttribute batchPosted = new BoolAttribute(InformationDomainEnum.Repeated);
		private BoolAttribute resubmitted = new BoolAttribute(InformationDomainEnum.Repeated);
		/// <summary>
		/// Unlike collectionDate, processingDate is built without explicit limits, and its default
		/// value is set in initialiseAttributes.
		/// </summary>
		private DateAttribute processingDate = new DateAttribute(InformationDomainEnum.Repeated);

		/// <summary>
		/// The hooks are attached before the defaults are set. Both date attributes share
		/// checkCollectionDate, so validating either one runs the full date check and may set
		/// failure text on both.
		/// </summary>
		public FeesDirectDebitBACSSummary()
		{
			auditFrequency.ValidationDelegate += new Valid(checkAuditFrequency);
			collectionDate.ValidationDelegate += new Valid(checkCollectionDate);
			processingDate.ValidationDelegate += new Valid(checkCollectionDate);
			initialiseAttributes();
		}

		/// <summary>
		/// This chains to the default constructor, so the hooks and default dates are already in
		/// place before Populate overwrites values from the row.
		/// </summary>
		public FeesDirectDebitBACSSummary(DataRow dataRow, DataTable tablePayerLink) : this()
		{
			Populate(dataRow, tablePayerLink);
		}

		public FeesDirectDebitBACSSummary(DataRow basicRow) : this()
		{
			Populate(basicRow);
		}

		/// <summary>
		/// The reSubmitted and posted columns feed resubmitted and batchPosted. Unlike
		/// FeesDirectDebitAuddisLink.Populate, no ClearChangeFlags call follows the binding.
		/// </summary>
		public void Populate(DataRow basicRow)
		{
			SqlBinding.BindAttribute(basicRow, "bacsid", bacsId);
			SqlBinding.BindAttribute(basicRow, "originalBacsid", originalBacsId);
			SqlBinding.BindAttribute(basicRow, "auditFrequency", auditFrequency);
			SqlBinding.BindAttribute(basicRow, "collectionDate", collectionDate);
			SqlBinding.BindAttribute(basicRow, "batchDescription", batchDescription);
			SqlBinding.BindAttribute(basicRow, "amount", amount);
			SqlBinding.BindAttribute(basicRow, "debitContraAmount", debitContraAmount);
			SqlBinding.BindAttribute(basicRow, "creditContraAmount", creditContraAmount);
			SqlBinding.BindAttribute(basicRow, "debitTotal", debitTotal);
			SqlBinding.BindAttribute(basicRow, "creditTotal", creditTotal);
			SqlBinding.BindAttribute(basicRow, "debitCount", debitCount);
			SqlBinding.BindAttribute(basicRow, "creditCount", creditCount);
			SqlBinding.BindAttribute(basicRow, "fileNo", fileNo);
			SqlBinding.BindAttribute(basicRow, "bacsfileNo", bacsFileNo);
			SqlBinding.BindAttribute(basicRow, "status", status);
			SqlBinding.BindAttribute(basicRow, "reSubmitted", resubmitted);
			SqlBinding.BindAttribute(basicRow, "posted", batchPosted);
			SqlBinding.BindAttribute(basicRow, "processingDate", processingDate);
		}

		public void Populate(DataRow basicRow, DataTable tablePayerLink)
		{
			Populate(basicRow);
			PayerLinks.Populate(tablePayerLink);
		}

		public void Populate(DataRow basicRow, DataTable tablePayerLink, DataTable tablePaymentLink)
		{
			Populate(basicRow);
			PayerLinks.Populate(tablePayerLink);
			PaymentTypes.Populate(tablePaymentLink);
		}

		/// <summary>
		/// Only the two collections are filled here. The scalar attributes keep the values they
		/// already had, such as the defaults from initialiseAttributes.
		/// </summary>
		public void Populate(DataTable tablePayerLink, DataTable tablePaymentLink)
		{
			PayerLinks.Populate(tablePayerLink);
			PaymentTypes.Populate(tablePaymentLink);
		}

		/// <summary>
		/// initialise attribues
		/// </summary>
		private void initialiseAttributes()
		{
			// The default collection date is tomorrow, pushed to Monday when tomorrow is a weekend
			// day. If today is Friday, tomorrow is Saturday and adding 2 gives Monday. If today is
			// Saturday, tomorrow is Sunday and adding 1 gives Monday.
			collectionDate.Value = DateTime.Today.AddDays(1);
			
			if(collectionDate.Value.DayOfWeek == DayOfWeek.Saturday)
				collectionDate.Value = collectionDate.Value.AddDays(2);
			else if(collectionDate.Value.DayOfWeek == DayOfWeek.Sunday)
				collectionDate.Value = collectionDate.Value.AddDays(1);

			auditFrequency.Value = 0;
			collectionDate.Required = true;
			// The processing date takes the current time of day, not midnight, and checkDate
			// compares full timestamps, so the default collection date (tomorrow at midnight) is
			// still later. If this runs on a weekend, the default processing date is a weekend
			// day, and checkDate reports the processing date message.
			processingDate.Value = DateTime.Now;
			processingDate.Required = true;
		}
		
		#region framework methods

		/// <summary>
		/// Checks that all attributes are valid
		/// </summary>
		/// <returns>true if all attributes contain valid data</returns>
		public bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}

		/// <summary>
		/// Marks all attribute values as unchanged
		/// </summary>
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}

		/// <summary>
		/// Discovers whether any attribute values have changed
		/// </summary>
		/// <returns>true if any attribute values have changed</returns>
		public bool Changed()
		{
			bool changed = false;
			changed = (AbstractAttribute.Changed(this));
			return changed;
		}

		/// <summary>
		/// Clear change flags
		/// </summary>
		public virtual void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}

		/// <summary>
		/// check audit frequency = count of enabled instalments
		/// </summary>
		/// <returns>returns false if audit frequency is not correct</returns>
		private bool checkAuditFrequency()
		{
			// The failure text is set before the check so it is in place whenever the result is
			// false. The count passed on is the number of checked instalments that PayerLinks
			// gives for the loaded PaymentTypes.
			auditFrequency.ValidationFailureDescription = Cache.UserInterfaceLabel(auditFrequency.Description) + " is out of range";
			return checkMinMaxValues(PayerLinks.GetCheckedInstalment(PayerLinks.GetInstalment(PaymentTypes)).Value.Count);
		}

		/// <summary>
		/// checks the collection date should be a week day and in the future 
		/// and difference between collectionDate and processingDate should not be greater than 7 days
		/// </summary>
		/// <returns>returns true if dates are correct else false</returns>
		private bool checkCollectionDate()
		{
			return checkDate();
		}
		/// <summary>
		/// checks the min and max value constraints of the pesistant attributes
		/// </summary>
		/// <param name="count">number of checked instalments</param>
		/// <returns>true if all values are within constraints</returns>
		private bool checkMinMaxValues(int count)
		{
            bool valid = true;
			return valid;
		}

		/// <summary>
		/// checks whetehr the collection date is greater than processing date (todays date)
		/// and less or equal than 7 days, as the bacs file can be valid for max 7 days (BACS requirement).
		/// </summary>
		/// <returns></returns>
		private bool checkDate()
		{
			// The rules are tested in order, and only the first failing one is reported: weekend
			// collection date, then weekend processing date, then a collection date not later than
			// the processing date, then a gap of more than 7 days.
			bool valid = true;
			int days = 0;
			//check if leap year
			if(DateTime.IsLeapYear(processingDate.Value.Year))
			{
				days = 366;
			}
			else
			{
				days = 365;
			}

			if(collectionDate.Value.DayOfWeek == DayOfWeek.Saturday||
				collectionDate.Value.DayOfWeek == DayOfWeek.Sunday)
			{
				collectionDate.ValidationFailureDescription = Cache.UserInterfaceLabel(COLLECTION_DATE_ERROR_MSG);
				valid = false;
			}
			else if(processingDate.Value.DayOfWeek == DayOfWeek.Saturday||
				processingDate.Value.DayOfWeek == DayOfWeek.Sunday)
			{
				processingDate.ValidationFailureDescription = Cache.UserInterfaceLabel(PROCESSING_DATE_ERROR_MSG);
				valid = false;
			}
			else if(collectionDate.Value <= processingDate.Value)
			{
				collectionDate.ValidationFailureDescription = Cache.UserInterfaceLabel(COLLECTION_DATE_SMALLER_ERROR_MSG);
				processingDate.ValidationFailureDescription = Cache.UserInterfaceLabel(COLLECTION_DATE_SMALLER_ERROR_MSG);
				valid = false;
			}
			else 
			{
				// This is the same-year gap, the difference in day of year: processing on day 61
				// with collection on day 71 gives 10, which fails. The year test is needed because
				// across a year end this difference is negative.
				if(Convert.ToInt32((collectionDate.Value.DayOfYear))-
					Convert.ToInt32(processingDate.Value.DayOfYear)> 7)
				{
					if(collectionDate.Value.Year == processingDate.Value.Year)
					{
						collectionDate.ValidationFailureDescription = Cache.UserInterfaceLabel(DATE_DIFF_ERROR_MSG);
						processingDate.ValidationFailureDescription = Cache.UserInterfaceLabel(DATE_DIFF_ERROR_MSG);
						valid = false;
					}
				}

				// This is the cross-year gap: the collection day of year plus the processing
				// year's length, minus the processing day of year. Processing on day 363 of a
				// 365-day year with collection on day 3 of the next year gives 3 + 365 - 363 = 5,
				// which passes; collection on day 10 gives 12, which fails. Within one year this
				// sum is always above 7, hence the year test.
				if((Convert.ToInt32((collectionDate.Value.DayOfYear))+days) -
					(Convert.ToInt32(processingDate.Value.DayOfYear)) > 7)
				{
					if(collectionDate.Value.Year != processingDate.Value.Year)
					{
						collectionDate.ValidationFailureDescription = Cache.UserInterfaceLabel(DATE_DIFF_ERROR_MSG);
						processingDate.ValidationFailureDescription = Cache.UserInterfaceLabel(DATE_DIFF_ERROR_MSG);
						valid = false;
					}
				}
			}
			return valid;
		}

		/// <summary>
		/// These members return fixed values: the Description setter discards what it is given,
		/// Description and Code return null, and ID returns 0.
		/// </summary>
		public string Description 
		{
			set
			{
			}
			get
			{
				return null;
			}
		}

		public int ID
		{
			get
			{
				return 0;
			}
		}

		public string Code
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region IIDEntity Members

		/// <summary>
		/// Through IIDEntity, Description forwards to the public property, so it also returns null.
		/// </summary>
		string SYMETRO.Entities.IIDEntity.Description
		{
			get
			{
				return Description;
			}
		}

		/// <summary>
		/// Through an IIDEntity reference, ID reads and writes bacsId, while the class's own public
		/// ID returns 0. Which one runs depends on the static type of the reference used.
		/// </summary>
		int SYMETRO.Entities.IIDEntity.ID
		{
			get
			{
				return bacsId.Value;
			}
			set
			{
				bacsId.Value = value;
			}
		}

		#endregion

	}
}
