/*
 * Holds the fields of one surcharge entry on top of ChargeCode: batch ID, charge date, interim
 * flag, date range, minimum interest and interest type. Each value lives in a range-checked
 * attribute object that is exposed both through a typed property and as the attribute itself, and
 * initialiseAttributes sets the defaults.
 */
namespace SYMETRO.Entities
{
    using System;

    //****************************************************************
    //  @(#) SurchargeEntry.cs
    //
    //  Purpose: To form a Surcharge entry - Clone of BatchEntry
    //
    //****************************************************************

    /// <summary>
    /// This class inherits from ChargeCode.
    /// </summary>
    public class SurchargeEntry : ChargeCode
    {
        public int ChargeBillBatchId
        {
            get { return chargeBillBatchId.Value; }
            set { chargeBillBatchId.Value = value; }
        }
        public DateTime ChargeDate
        {
            get { return chargeDate.Value; }
            set { chargeDate.Value = value; }
        }
        public bool InterimCharge
        {
            get { return interimCharge.Value; }
            set { interimCharge.Value = value; }
        }
        public DateTime DateFrom
        {
            get { return dateFrom.Value; }
            set { dateFrom.Value = value; }
        }
        public DateTime DateTo
        {
            get { return dateTo.Value; }
            set { dateTo.Value = value; }
        }
        /// <summary>
        /// MinInterest and InterestType have no setter; they are changed through
        /// MinimumInterestAttribute and InterestTypeAttribute.
        /// </summary>
        public double MinInterest
        {
            get { return minInterest.Value; }
        }
        public FeesChargeCalculationMethod InterestType
        {
            // Returns null when the stored value is not a FeesChargeCalculationMethod.
            get { return interestType.Value as FeesChargeCalculationMethod; }
        }

		public IntegerAttribute ChargeBillBatchIdAttribute
		{
			get {return chargeBillBatchId;}
		}
		public DateAttribute ChargeDateAttribute
		{
			get {return chargeDate;}
		}
		public BoolAttribute InterimChargeAttribute
		{
			get {return interimCharge;}
		}
		public DateAttribute DateFromAttribute
		{
			get {return dateFrom;}
		}
		public DateAttribute DateToAttribute
		{
			get {return dateTo;}
		}
		public DoubleAttribute MinimumInterestAttribute
		{
			get {return minInterest;}
		}
		public EntityAttribute InterestTypeAttribute
		{
			get {return interestType;}
		}
		
		/// <summary>
		/// Batch IDs are limited to 0 through 999999, and the three dates to the range between
		/// Cache.DBMinDate and Cache.DBMaxDate.
		/// </summary>
		private IntegerAttribute chargeBillBatchId = new IntegerAttribute (0, 999999, InformationDomainEnum.Fees);
		private DateAttribute chargeDate = new DateAttribute (Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Fees);
		private BoolAttribute interimCharge = new BoolAttribute (InformationDomainEnum.Fees);
		private DateAttribute dateFrom = new DateAttribute (Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Fees);
		private DateAttribute dateTo = new DateAttribute (Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.Fees);
		private DoubleAttribute minInterest = new DoubleAttribute (0.0, 9999999.99, 2, InformationDomainEnum.Fees);
		/// <summary>
		/// The interest type choices come from FeesCache.GetSurchargeCalculationMethods.
		/// </summary>
		private EntityAttribute interestType = new EntityAttribute (InformationDomainEnum.Fees,
												   new AbstractCollectionReference (FeesCache.GetSurchargeCalculationMethods), true);

        public SurchargeEntry()
        {
            initialiseAttributes();
        }

        /// <summary>
        /// this() has already run initialiseAttributes. The second call resets the dates, interim
        /// flag, interest type and minimum interest but keeps the batch ID set just before, because
        /// it only marks that attribute as required.
        /// </summary>
        public SurchargeEntry(int batchID) : this()
        {
            chargeBillBatchId.Value = batchID;
            initialiseAttributes();
        }


        #region Attribute Initiialisation
        public override void initialiseAttributes()
        {
            base.initialiseAttributes();

            this.chargeBillBatchId.Required = true;
            // The defaults are today's date for the charge, from and to dates, interim set to
            // true, the surcharge method with ID 1 as interest type, and a minimum interest of 0.
            this.chargeDate.Value = DateTime.Today.Date;

            this.dateFrom.Value = DateTime.Today.Date;
            this.dateTo.Value = DateTime.Today.Date;
            this.interimCharge.Value = true;

            interestType.Value = FeesCache.GetSurchargeCalculationMethods().ItemByID(1);
            minInterest.Value = 0.0;
        }
        #endregion
    }
}
