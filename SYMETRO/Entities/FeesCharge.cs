using System;
using System.Data;
using System.Xml;

namespace SYMETRO.Entities
{
    /// <summary>
    /// The charge summary entity. 
    /// </summary>
    public class FeesCharge : ExtendedAbstractEntity, IIDEntity
    {
        private StringAttribute chargeDescription = new StringAttribute(0, 30);
        private StringAttribute code = new StringAttribute(0, 30);
        private StringAttribute chargeCodeType = new StringAttribute(0, 30);
        private StringAttribute arabicDescription = new StringAttribute(0, 100);  
        private StringAttribute vatCode = new StringAttribute(0, 8);
        /// <summary>
        /// Dates are limited to the range the database accepts, taken from Cache.DBMinDate and
        /// Cache.DBMaxDate.
        /// </summary>
        private DateAttribute lastUpdate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate);// Specify date range
        /// <summary>
        /// The charge code is resolved from the cached list of all charge code summaries.
        /// </summary>
        private EntityAttribute chargeCode = new EntityAttribute(InformationDomainEnum.Database, new AbstractCollectionReference(FeesCache.GetAllChargeCodeSummarys));
        private DateAttribute chargeDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate);// Specify date range
        private DoubleAttribute percentage = new DoubleAttribute(0, 100, 2);
        /// <summary>
        /// Amount and VAT amount may be negative, within about plus or minus ten million, to two
        /// decimal places; debit and credit amounts below only allow zero or more.
        /// </summary>
        private DoubleAttribute amount = new DoubleAttribute(-9.99999999e6, 9.99999999e6, 2);
        private DoubleAttribute vatAmount = new DoubleAttribute(-9.99999999e6, 9.99999999e6, 2);
        private DateAttribute createdDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate);// Specify date range
        private BoolAttribute authorised = new BoolAttribute(InformationDomainEnum.Database);
        private DoubleAttribute vatRate = new DoubleAttribute(0, 100, 2);
        private StringAttribute chargeCodeTypeAbb = new StringAttribute(0, 30);
        private BoolAttribute recalculated = new BoolAttribute();
        private BoolAttribute tempRecalculated = new BoolAttribute();
        /// <summary>
        /// Status is limited to 0 through 999999.
        /// </summary>
        private IntegerAttribute status = new IntegerAttribute(0, 999999);
        private DoubleAttribute chargePercentage = new DoubleAttribute(0, 100, 2);
        private DoubleAttribute debitAmount = new DoubleAttribute(0, 9.99999999e6, 2);
        private DoubleAttribute creditAmount = new DoubleAttribute(0, 9.99999999e6, 2);
        private IntegerAttribute chargeBillLineId = new IntegerAttribute();

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string ChargeDescription
        {
            get { return chargeDescription.Value; }
            set { chargeDescription.Value = value; }
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        public string Code
        {
            get { return code.Value; }
            set { code.Value = value; }
        }

        /// <summary>
        /// Gets or sets the charge code type.
        /// </summary>
        /// <value>The charge code type.</value>
        public string ChargeCodeType
        {
            get { return chargeCodeType.Value; }
            set { chargeCodeType.Value = value; }
        }

        /// <summary>
        /// Gets or sets the arabic description.
        /// </summary>
        /// <value>The arabic description.</value>
        public string ArabicDescription
        {
            get { return arabicDescription.Value; }
            set { arabicDescription.Value = value; }
        }

        
        /// <summary>
        /// Gets or sets the vat code.
        /// </summary>
        /// <value>The vat code.</value>
        public string VatCode
        {
            get { return vatCode.Value; }
            set { vatCode.Value = value; }
        }

        /// <summary>
        /// Gets or sets the last update.
        /// </summary>
        /// <value>The last update.</value>
        public DateTime LastUpdate
        {
            get { return lastUpdate.Value; }
            set { lastUpdate.Value = value; }
        }

        /// <summary>
        /// Gets or sets the charge code.
        /// </summary>
        /// <value>The charge code.</value>
        public ChargeCode ChargeCode
        {
            get { return chargeCode.Value as ChargeCode; }
            set { chargeCode.Value = value; }
        }

        /// <summary>
        /// Gets or sets the charge date.
        /// </summary>
        /// <value>The charge date.</value>
        public DateTime ChargeDate
        {
            get { return chargeDate.Value; }
            set { chargeDate.Value = value; }
        }

        /// <summary>
        /// Gets or sets the amount.
        /// </summary>
        /// <value>The amount.</value>
        public double Amount
        {
            get { return amount.Value; }
            set { amount.Value = value; }
        }

        /// <summary>
        /// Gets or sets the vat amount.
        /// </summary>
        /// <value>The vat amount.</value>
        public double VatAmount
        {
            get { return vatAmount.Value; }
            set { vatAmount.Value = value; }
        }

        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>The created date.</value>
        public DateTime CreatedDate
        {
            get { return createdDate.Value; }
            set { createdDate.Value = value; }
        }

        /// <summary>
        /// Gets or sets the vat rate.
        /// </summary>
        /// <value>The vat rate.</value>
        public double VatRate
        {
            get { return vatRate.Value; }
            set { vatRate.Value = value; }
        }

        /// <summary>
        /// Gets or sets the charge code type abb.
        /// </summary>
        /// <value>The charge code type abb.</value>
        public string ChargeCodeTypeAbb
        {
            get { return chargeCodeTypeAbb.Value; }
            set { chargeCodeTypeAbb.Value = value; }
        }

        /// <summary>
        /// Indicates if the charge should be recalculated
        /// </summary>
        public bool Recalculated
        {
            get { return recalculated.Value; }
            set { recalculated.Value = value; }
        }

        /// <summary>
        /// Indicates if the charge has been recalculated temporarily
        /// </summary>
        public bool TempRecalculated
        {
            get { return tempRecalculated.Value; }
            set { tempRecalculated.Value = value; }
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public int Status
        {
            get { return status.Value; }
            set { status.Value = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is authorised.
        /// </summary>
        /// <value><c>true</c> if authorised; otherwise, <c>false</c>.</value>
        public bool Authorised
        {
            get { return authorised.Value; }
            set { authorised.Value = value; }
        }

        /// <summary>
        /// Gets or sets the charge percentage.
        /// </summary>
        /// <value>The charge percentage.</value>
        public double ChargePercentage
        {
            get { return chargePercentage.Value; }
            set { chargePercentage.Value = value; }
        }

        /// <summary>
        /// Gets or sets the debit amount.
        /// </summary>
        /// <value>The debit amount.</value>
        public double DebitAmount
        {
            get { return debitAmount.Value; }
            set { debitAmount.Value = value; }
        }

        /// <summary>
        /// Gets or sets the credit amount.
        /// </summary>
        /// <value>The credit amount.</value>
        public double CreditAmount
        {
            get { return creditAmount.Value; }
            set { creditAmount.Value = value; }
        }

        /// <summary>
        /// Gets or sets the charge bill line id.
        /// </summary>
        /// <value>The charge bill line id.</value>
        public int ChargeBillLineId
        {
            get { return chargeBillLineId.Value; }
            set { chargeBillLineId.Value = value; }
        }

        #region Data binding properties
        /// <summary>
        /// Gets the charge description attribute.
        /// </summary>
        /// <value>The description attribute.</value>
        public StringAttribute ChargeDescriptionAttribute 
        {
            get { return chargeDescription; }
        }

        /// <summary>
        /// Gets the code attribute.
        /// </summary>
        /// <value>The code attribute.</value>
        public StringAttribute CodeAttribute
        {
            get { return code; }
        }

        /// <summary>
        /// Gets the charge code type attribute.
        /// </summary>
        /// <value>The charge code type attribute.</value>
        public StringAttribute ChargeCodeTypeAttribute
        {
            get { return chargeCodeType; }
        }

        /// <summary>
        /// Gets the vat code attribute.
        /// </summary>
        /// <value>The vat code attribute.</value>
        public StringAttribute VatCodeAttribute
        {
            get { return vatCode; }
        }

        /// <summary>
        /// Gets the last update attribute.
        /// </summary>
        /// <value>The last update attribute.</value>
        public DateAttribute LastUpdateAttribute
        {
            get { return lastUpdate; }
        }

        /// <summary>
        /// Gets the charge date attribute.
        /// </summary>
        /// <value>The charge date attribute.</value>
        public DateAttribute ChargeDateAttribute
        {
            get { return chargeDate; }
        }

        /// <summary>
        /// Gets the amount attribute.
        /// </summary>
        /// <value>The amount attribute.</value>
        public DoubleAttribute AmountAttribute
        {
            get { return amount; }
        }

        /// <summary>
        /// Gets the vat amount attribute.
        /// </summary>
        /// <value>The vat amount attribute.</value>
        public DoubleAttribute VatAmountAttribute
        {
            get { return vatAmount; }
        }

        /// <summary>
        /// Gets the created date attribute.
        /// </summary>
        /// <value>The created date attribute.</value>
        public DateAttribute CreatedDateAttribute
        {
            get { return createdDate; }
        }

        /// <summary>
        /// Gets the vat rate attribute.
        /// </summary>
        /// <value>The vat rate attribute.</value>
        public DoubleAttribute VatRateAttribute
        {
            get { return vatRate; }
        }

        /// <summary>
        /// Gets the authorised attribute.
        /// </summary>
        /// <value>The authorised attribute.</value>
        public BoolAttribute AuthorisedAttribute
        {
            get { return authorised; }
        }

        /// <summary>
        /// Gets the charge code attribute.
        /// </summary>
        /// <value>The charge code attribute.</value>
        public EntityAttribute ChargeCodeAttribute
        {
            get { return chargeCode; }
        }

        /// <summary>
        /// Gets the charge code type abb attribute.
        /// </summary>
        /// <value>The charge code type abb attribute.</value>
        public StringAttribute ChargeCodeTypeAbbAttribute
        {
            get { return chargeCodeTypeAbb; }
        }

        /// <summary>
        /// Gets the status attribute.
        /// </summary>
        /// <value>The status attribute.</value>
        public IntegerAttribute StatusAttribute
        {
            get { return status; }
        }

        /// <summary>
        /// Gets the charge percentage attribute.
        /// </summary>
        /// <value>The charge percentage attribute.</value>
        public DoubleAttribute ChargePercentageAttribute
        {
            get { return chargePercentage; }
        }

        /// <summary>
        /// Gets the credit amount attribute.
        /// </summary>
        /// <value>The credit amount attribute.</value>
        public DoubleAttribute CreditAmountAttribute
        {
            get { return creditAmount; }
        }

        /// <summary>
        /// Gets the debit amount attribute.
        /// </summary>
        /// <value>The debit amount attribute.</value>
        public DoubleAttribute DebitAmountAttribute
        {
            get { return debitAmount; }
        }

        /// <summary>
        /// Gets the charge bill line id attribute.
        /// </summary>
        /// <value>The charge bill line id attribute.</value>
        public IntegerAttribute ChargeBillLineIdAttribute
        {
            get { return chargeBillLineId; }
        }
        #endregion

        /// <summary> 
        /// Initializes a new instance of the <see cref="FeesCharge"/> class.
        /// </summary>
        public FeesCharge() { }

        /// <summary> 
        /// Gets the amount for the charge.
        /// If it is a credit charge and it is positive then it is returned as a negative otherwise it is returned normally.
        /// </summary>
        public double GetValueOfAmount()
        {
            // Charges of type CREDIT or CEXTRA are always returned as zero or negative: an amount
            // of 50 gives -50, and -50 stays -50. Every other type keeps its sign. A null
            // ChargeCode throws here.
            if ((this.ChargeCode.TypeAttribute.Value.Code == "CREDIT") || (this.ChargeCode.TypeAttribute.Value.Code == "CEXTRA"))
            {
                if (this.Amount > 0)
                    return -(this.Amount);
                else
                    return this.Amount;
            }
            else
                return this.Amount;
        }

        /// <summary>
        /// Populates the specified row.
        /// Note: subclass the entity to include more of the DataRow that you are interested in
        /// </summary>
        /// <param name="row">The row.</param>
        public override void Populate(DataRow row)
        {
            // Only these nine columns are read; the charge code entity, status, dates other than
            // charge_date, and the debit and credit amounts stay at their defaults.
            SqlBinding.BindAttribute(row, "charge_date", chargeDate);
            SqlBinding.BindAttribute(row, "charge_description", chargeDescription);
            SqlBinding.BindAttribute(row, "charge_code", code);
            SqlBinding.BindAttribute(row, "vat_rate", vatRate);
            SqlBinding.BindAttribute(row, "vat_amount", vatAmount);
            SqlBinding.BindAttribute(row, "amount", amount);
            SqlBinding.BindAttribute(row, "charge_code_type", chargeCodeType);
            SqlBinding.BindAttribute(row, "charge_code_type_abb", chargeCodeTypeAbb);
            SqlBinding.BindAttribute(row, "charge_code_arabic_description", arabicDescription);
        }

        /// <summary>
        /// Outputs the charge class to XML.
        /// </summary>
        /// <param name="document">The XML document the charge will belong to.</param>
        /// <param name="pupil">The pupil the charge belongs to.</param>
        /// <returns>The <see cref="XmlElement">XmlElement</see> describing the class.</returns>
        public virtual XmlElement ToXml(XmlDocument document,FeesPupil pupil)
        {
            XmlElement instance = document.CreateElement("Row");
            XmlElement xmlnode = null;

            xmlnode = document.CreateElement("charge_date");
            // An unset charge date, DateTime's minimum value, is written as an empty element and
            // not as that date.
            if (this.chargeDate.Value != new DateTime(1, 1, 1))
                xmlnode.InnerText = this.ChargeDate.ToShortDateString();
            instance.AppendChild(xmlnode);

            xmlnode = document.CreateElement("charge_description");
            xmlnode.InnerText	= this.ChargeDescription;
            instance.AppendChild(xmlnode);

            xmlnode = document.CreateElement("charge_code");
            xmlnode.InnerText	= this.Code;
            instance.AppendChild(xmlnode);

            xmlnode = document.CreateElement("vat_rate");
            xmlnode.InnerText = this.VatRate.ToString();
            instance.AppendChild(xmlnode);

            xmlnode = document.CreateElement("vat_amount");
            // VAT amount and amount are written through the attribute's own ToString, while the
            // VAT rate uses the double's value.
            xmlnode.InnerText = this.vatAmount.ToString();
            instance.AppendChild(xmlnode);

            xmlnode = document.CreateElement("amount");
            xmlnode.InnerText = this.amount.ToString();
            instance.AppendChild(xmlnode);

            xmlnode = document.CreateElement("charge_code_type");
            xmlnode.InnerText = this.ChargeCodeType;
            instance.AppendChild(xmlnode);

            xmlnode = document.CreateElement("pupil_name");
            // Pupil details are repeated on every charge row, so each row can be read on its own
            // without joining to the pupil rows.
            xmlnode.InnerText = pupil.PupilName;
            instance.AppendChild(xmlnode);
            
            xmlnode = document.CreateElement("charge_code_type_abb");
            xmlnode.InnerText = this.ChargeCodeTypeAbb;
            instance.AppendChild(xmlnode);


			xmlnode = document.CreateElement("bill_number");
			xmlnode.InnerText = pupil.BillNumber.ToString();
            instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("boarder");
			xmlnode.InnerText = pupil.RegGroup;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("form");
			xmlnode.InnerText = pupil.Form;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("house");
			xmlnode.InnerText = pupil.House;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("school_tier");
			xmlnode.InnerText = pupil.Tier;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("payment_type");
			xmlnode.InnerText = pupil.PaymentType;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("pupil_forename");
			xmlnode.InnerText = pupil.PupilForename;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("pupil_legal_surname");
			xmlnode.InnerText = pupil.PupilLegalSurnameAttribute.Value;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("pupil_middle_name");
			xmlnode.InnerText = pupil.PupilMiddlename;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("pupil_preferred_name");
			xmlnode.InnerText = pupil.PupilPreferredName;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("pupil_ref");
			xmlnode.InnerText = pupil.PupilRef;
			instance.AppendChild(xmlnode);

			xmlnode = document.CreateElement("pupil_surname");
			xmlnode.InnerText = pupil.PupilSurname;
			instance.AppendChild(xmlnode);

            xmlnode = document.CreateElement("charge_code_arabic_description");
            xmlnode.InnerText = this.ArabicDescription;
            instance.AppendChild(xmlnode);

			return instance;
        }

        #region IIDEntity Members

        /// <summary>
        /// Gets or sets the desc.
        /// </summary>
        /// <value>The desc.</value>
        public string Description
        {
            get
            {
                return chargeDescription.Value;
            }
            set
            {
                chargeDescription.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public Int32 ID
        {
            get
            {
                // The IIDEntity ID is the charge bill line id, and Description is the charge
                // description; setting either one also changes those values.
                return chargeBillLineId.Value;
            }
            set
            {
                chargeBillLineId.Value = value;
            }
        }

        #endregion
    }
}
