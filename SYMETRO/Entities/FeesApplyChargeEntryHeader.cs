/*
 * Header of a charge-entry batch: holds the batch ID, entry method, charge date and several flags
 * in attributes, with a Status field recording how the header was created. Every constructor goes
 * through the default one, which runs initialiseAttributes to set defaults and required flags; the
 * batch constructor then fills in the batch and entry method for new data, while the row
 * constructor marks the header Initialized.
 */
using System;
using SYMETRO.Entities;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for FeesApplyChargeEntryHeader.
	/// </summary>
	public class FeesApplyChargeEntryHeader : ChargeCode
	{
		#region Constructors
		public FeesApplyChargeEntryHeader() : base()
		{
			initialiseAttributes();
		}
		
		/// <summary>
		/// Constructor for new data
		/// </summary>
		/// <param name="batchID">The ID of the batch for this ApplyChragePayment batch being entered</param>
        /// <param name="enterBy">The Batch entry method for this ApplyChragePayment batch being entered</param>
		public FeesApplyChargeEntryHeader(int batchID, FeesBatchEnterBy enterBy) : this()
		{
			// Runs after the default constructor, so these values override its defaults; the date
			// is today's date without a time part.
			chargeBillBatchId.Value = batchID;
			chargeEntryType.Value = enterBy;
			chargeDate.Value = System.DateTime.Today.Date;
			allowDuplicates.Value = false;
		}
		
		/// <summary>
		/// Constructor for data populated from the database
		/// </summary>
		/// <param name="dataRow">DataRow containing data from the database</param>
		public FeesApplyChargeEntryHeader(DataRow dataRow) : this()
		{
			// Status distinguishes a header built from a row (Initialized) from one built by the
			// other constructors, which leave the NotInitialized value set in
			// initialiseAttributes.
			Status = FeesChargeBatchEntryHeaderStatusEnum.Initialized;
			Populate(dataRow);
		}
		#endregion

		#region Fields

		public int ChargeBillEntryHeaderId
		{
			get { return this.chargeBillEntryHeaderId.Value; }
			set { chargeBillEntryHeaderId.Value = value; }
		}
		public int ChargeBillBatchId
		{
			get { return this.chargeBillBatchId.Value; }
			set { chargeBillBatchId.Value = value; }
		}
		/// <summary>
		/// A plain public field rather than an attribute-backed property like the other members.
		/// </summary>
		public FeesChargeBatchEntryHeaderStatusEnum Status;
		public FeesBatchEnterBy ChargeEntryType
		{
			// The as cast returns null when the attribute holds no value or a value of another
			// type.
			get { return this.chargeEntryType.Value as FeesBatchEnterBy; }
		}
		/// <summary>
		/// Read-only here; the value can still be changed through HeaderRecordIncludedAttribute.
		/// </summary>
		public bool HeaderRecordIncluded
		{
			get { return this.headerRecordIncluded.Value; }
		}
		public DateTime ChargeDate
		{
			get { return this.chargeDate.Value; }
			set { chargeDate.Value = value; }
		}
		public bool AllowDuplicates
		{
			get { return this.allowDuplicates.Value; }
			set { allowDuplicates.Value = value; }
		}
		public bool InterimCharge
		{
			get { return this.interimCharge.Value; }
			set { interimCharge.Value = value; }
		}
		public bool InterimOverride
		{
			get { return this.interimOverride.Value; }
			set { interimOverride.Value = value; }
		}
        #endregion
		#region Observer Pattern

        public IntegerAttribute ChargeBillEntryHeaderIdAttribute
        {
            get { return chargeBillEntryHeaderId; }
        }
        
        public IntegerAttribute ChargeBillBatchIdAttribute
        {
            get { return chargeBillBatchId; }
        }
        
        public EntityAttribute ChargeEntryTypeAttribute
        {
            get { return chargeEntryType; }
        }
        
        public DateAttribute ChargeDateAttribute
        {
            get { return chargeDate; }
        }
        
        public BoolAttribute AllowDuplicatesAttribute
        {
            get { return allowDuplicates; }
        }
        
        public BoolAttribute InterimChargeAttribute
        {
            get { return interimCharge; }
        }
        
        public BoolAttribute HeaderRecordIncludedAttribute
        {
            get { return headerRecordIncluded;}
        }
    
        public BoolAttribute InterimOverrideAttribute
        {
            get { return interimOverride;}
        }
		#endregion

		#region Attributes

        private IntegerAttribute chargeBillEntryHeaderId = new IntegerAttribute(1, 999999, InformationDomainEnum.Unspecified);
        private IntegerAttribute chargeBillBatchId = new IntegerAttribute(0, 999999, InformationDomainEnum.Unspecified);
        /// <summary>
        /// Valid entry methods come from FeesCache.GetBatchEnterBys through the delegate.
        /// </summary>
        private EntityAttribute chargeEntryType = new EntityAttribute(InformationDomainEnum.Unspecified, new AbstractCollectionReference(FeesCache.GetBatchEnterBys));
        private DateAttribute chargeDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Unspecified);
        private BoolAttribute allowDuplicates = new BoolAttribute(InformationDomainEnum.Unspecified);
        private BoolAttribute interimCharge = new BoolAttribute(InformationDomainEnum.Unspecified);
        private BoolAttribute headerRecordIncluded = new BoolAttribute(InformationDomainEnum.Unspecified);
        private BoolAttribute interimOverride = new BoolAttribute(InformationDomainEnum.Unspecified);
		#endregion

        #region Methods
		/// <summary>
		/// Internal private method to set all initial attribute values to base state.
		/// </summary>
		public override void initialiseAttributes()
		{
			// Runs the ChargeCode defaults before this class's own, so the values set below win if
			// both touch the same attribute.
			base.initialiseAttributes();
			// Header IDs start at 1; both the entry method and the batch ID are marked required.
			this.chargeBillEntryHeaderId.Value = 1;
			this.chargeEntryType.Required = true;
			this.chargeBillBatchId.Required = true;
			Status = FeesChargeBatchEntryHeaderStatusEnum.NotInitialized;
			this.chargeDate.Value = System.DateTime.Today.Date;
			this.interimCharge.Value = false;
		}
		
		public override void Populate(DataRow dataRow)
		{
		}
        #endregion
	}
}
