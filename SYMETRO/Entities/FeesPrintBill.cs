/*
 * Holds the options for a bill print run: billing flags, print option, notes, bill and due dates,
 * term, next giro number, stationery, and payment types loaded from a table. The constructor marks
 * required fields and presets values, partly from FeesCache.ParameterBilling. Populate then
 * overlays term, next giro number and due date from a row and makes those the baseline for change
 * tracking. Valid rebuilds Errors from the attribute checks plus a giro-number rule. The XML
 * builders each write rows in the order of a matching column-name method.
 */
using System;
using SYMETRO.Data;
using SYMETRO.Entities.ValidationHelpers;

namespace SYMETRO.Entities
{
	public class FeesPrintBill: IValidateable, IIDEntity 
	{
        /// <summary>
        /// Null until PopulatePaymentTypes runs; GeneratePaymentTypesXML throws
        /// NullReferenceException before then.
        /// </summary>
        public FeesPaymentTypes PaymentTypes;

		private BoolAttribute singleBillPerPayer = new BoolAttribute(InformationDomainEnum.COMMON);
        private BoolAttribute interimBills = new BoolAttribute(InformationDomainEnum.COMMON);
		private EntityAttribute printOptions = new EntityAttribute(InformationDomainEnum.COMMON, new AbstractCollectionReference(FeesCache.GetPrintOptionTypes)); 
		private StringAttribute notes = new StringAttribute(0, 500, InformationDomainEnum.COMMON);
		/// <summary>
		/// All date attributes here are bounded by Cache.DBMinDate and Cache.DBMaxDate.
		/// </summary>
		private DateAttribute billDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.COMMON);
		/// <summary>
		/// Built with bounds 1 and 50, and made required in initialiseAttributes.
		/// </summary>
		private StringAttribute term = new StringAttribute(1, 50, InformationDomainEnum.COMMON);
		/// <summary>
		/// Held as a double with bounds 0 and 999999999.
		/// </summary>
		private DoubleAttribute nextGiroNumber = new DoubleAttribute(0, 999999999, InformationDomainEnum.COMMON);
		private EntityAttribute stationeryType = new EntityAttribute(InformationDomainEnum.COMMON, new AbstractCollectionReference(FeesCache.GetParameterBillingStationarySettings));
		private BoolAttribute includeBillWithNoCharges = new BoolAttribute(InformationDomainEnum.COMMON);
        private DateAttribute groupMembershipDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.COMMON);
        private DateAttribute dueDate = new DateAttribute(Cache.DBMinDate, Cache.DBMaxDate, InformationDomainEnum.COMMON);
        private BoolAttribute updateCommunication = new BoolAttribute(InformationDomainEnum.COMMON);
        private BoolAttribute includeTransferredBills = new BoolAttribute(InformationDomainEnum.COMMON);

        /// <summary>
        /// Cleared and refilled by each Valid call.
        /// </summary>
        public ValidationErrors Errors = new ValidationErrors();

        public bool SingleBillPerPayer
        {
            get
            {
                return singleBillPerPayer.Value;
            }
            set
            {
                singleBillPerPayer.Value = value;
            }
        }

        public bool InterimBills
        {
            get
            {
                return interimBills.Value;
            }
            set
            {
                interimBills.Value = value;
            }
        }

        /// <summary>
        /// Null when no option is chosen or the value is not a FeesPrintOption.
        /// </summary>
        public FeesPrintOption PrintOptions
        {
            get
            {
                return printOptions.Value as FeesPrintOption;
            }
        }

        public string Notes
        {
            get
            {
                return notes.Value;
            }
            set
            {
                notes.Value = value;
            }
        }

        public DateTime BillDate
        {
            get
            {
                return billDate.Value;
            }
        }

        public string Term
        {
            get
            {
                return term.Value;
            }
        }

        public double NextGiroNo
        {
            get
            {
                return nextGiroNumber.Value;
            }
            set
            {
                nextGiroNumber.Value = value;
            }
        }

        /// <summary>
        /// The setter replaces the attribute object itself, not its value. BillStationeryAttribute
        /// then returns the new object.
        /// </summary>
        public EntityAttribute BillStationery
        {
            get
            {
                return stationeryType;
            }
            set
            {
                this.stationeryType = value;
            }
        }

        public bool IncludeBillWithNoCharges
        {
            get
            {
                return includeBillWithNoCharges.Value;
            }
            set
            {
                includeBillWithNoCharges.Value = value;
            }
        }

        public bool IncludeTransferredBills
        {
            get
            {
                return includeTransferredBills.Value;
            }
            set
            {
                includeTransferredBills.Value = value;
            }
        }

        public DateTime GroupMembershipDate
        {
            get
            {
                return groupMembershipDate.Value;
            }
            set
            {
                groupMembershipDate.Value = value;
            }
        }

        public DateTime DueDate
        {
            get
            {
                return dueDate.Value;
            }
            set
            {
                dueDate.Value = value;
            }
        }

        public bool UpdateCommunication
        {
            get
            {
                return updateCommunication.Value;
            }
            set
            {
                updateCommunication.Value = value;
            }
        }

        public BoolAttribute SingleBillPerPayerAttribute
        {
            get
            {
                return singleBillPerPayer;
            }
        }

        public BoolAttribute InterimBillsAttribute
        {
            get
            {
                return interimBills;
            }
        }

        public EntityAttribute PrintOptionsAttribute
        {
            get
            {
                return printOptions;
            }
        }

        public StringAttribute NotesAttribute
        {
            get
            {
                return notes;
            }
        }

        public DateAttribute BillDateAttribute
        {
            get
            {
                return billDate;
            }
        }

        public StringAttribute TermAttribute
        {
            get
            {
                return term;
            }
        }        
        
        public DoubleAttribute NextGiroNoAttribute
        {
            get
            {
                return nextGiroNumber;
            }
        }

        public EntityAttribute BillStationeryAttribute
        {
            get
            {
                return stationeryType;
            }
        }

        public BoolAttribute IncludeBillWithNoChargesAttribute
        {
            get
            {
                return includeBillWithNoCharges;
            }
        }

        public DateAttribute GroupMembershipDateAttribute
        {
            get
            {
                return groupMembershipDate;
            }
        }

        public DateAttribute DueDateAttribute
        {
            get
            {
                return dueDate;
            }
        }

        public BoolAttribute UpdateCommunicationAttribute
        {
            get
            {
                return updateCommunication;
            }
        }


        /// <summary>
        /// Instantiates a new  class.
        /// </summary>
        public FeesPrintBill()
        {
            initialiseAttributes();
        }

        /// <summary>
        /// Sets up attribute requirement and initial values for new classes.
        /// </summary>
        public void initialiseAttributes()
        {
            printOptions.Required = true;
            billDate.Required = true;
            billDate.Value = DateTime.Today.Date;
            term.Required = true;
            if (FeesCache.ParameterBilling != null && !(FeesCache.ParameterBilling.BillStationeryAttribute.IsNull))
            {
                stationeryType.Required = true;
                stationeryType.Value = FeesCache.ParameterBilling.BillStationeryAttribute.Value;
                if (FeesCache.ParameterBilling.BillStationeryAttribute.Value.Code.ToUpper() == "GIRO" ||
                    FeesCache.ParameterBilling.BillStationeryAttribute.Value.Code.ToUpper() == "LASERGIRO")
                {
                    if (FeesCache.ParameterBilling.IncrementalGiroNo)
                    {
                        nextGiroNumber.Required = true;
                    }
                }
            }
            groupMembershipDate.Required = true;
            groupMembershipDate.Value = DateTime.Today.Date;
            dueDate.Required = true;

        }
        public string BuildSaveXML()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            GenerateXML(xmlParameter);

			return xmlParameter.XMLContent(true, GetXMLColumnNames());
        }

        /// <summary>
        /// Example: a stored due date of yesterday or today is cleared along with the term. Both
        /// are required, so they must be entered again before Valid passes. A due date of tomorrow
        /// is kept.
        /// </summary>
        public void Populate(System.Data.DataRow dataRow)
        {
            SqlBinding.BindAttribute(dataRow, "term_name", term);
            SqlBinding.BindAttribute(dataRow, "next_giro_no", nextGiroNumber);
            SqlBinding.BindAttribute(dataRow, "due_date", dueDate);

            if (dueDate.Value <= System.DateTime.Today)
            {
                dueDate.Required = true;
                dueDate.IsNull = true;
                term.Value = "";
                term.IsNull = true;
            }
            // Makes the loaded values, and the constructor's defaults, the baseline, so Changed
            // starts false.
            ClearChangeFlags();
        }

        public void PopulatePaymentTypes(System.Data.DataTable dataTable)
        {
            PaymentTypes = new FeesPaymentTypes(dataTable);
        }

        public void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }

        /// <summary>
        /// Trims the stored term in place before validation, so the value changes even when
        /// validation fails.
        /// </summary>
        public bool Valid()
        {
            bool valid = true;
            Errors.Clear();
            
			term.Value = term.Value.Trim();
				
			valid = AbstractAttribute.Valid(this, Errors);
            // Reads FeesCache.ParameterBilling and its stationery without a null check, so both
            // must be loaded before calling. Example: a system next giro number of 1000 and 999
            // entered, with GIRO stationery and incremental numbering, adds this error.
            if (nextGiroNumber.Value < FeesCache.ParameterBilling.NextGiroNumber)
            {
                if (FeesCache.ParameterBilling.BillStationeryAttribute.Value.Code.ToUpper() == "GIRO" ||
                    FeesCache.ParameterBilling.BillStationeryAttribute.Value.Code.ToUpper() == "LASERGIRO")
                {
                    if (FeesCache.ParameterBilling.IncrementalGiroNoAttribute.Value)
                    {
                        string errorMessage = "Next Giro Number cannot be less than the system's Next Giro Number";
                        Errors.Add(new ValidationError(errorMessage, "", null));
                        valid = false;
                    }
                }
            }
            return valid;
        }
        public bool Changed()
        {
            return AbstractAttribute.Changed(this);
        }
		#region IBoundEntity Members

		public string Description
		{
			get
			{
			return string.Empty;
			}
		}

		/// <summary>
		/// Only set from outside through ID; nothing in this class assigns it.
		/// </summary>
		private int id;

		public int ID
		{
			get
			{
			return id;
			}
			set
			{
				id = value;
			}
		}

		#endregion

        /// <summary>
        /// The slot order must match GetXMLColumnNames. Booleans go out as 1 or 0 and the print
        /// option as its Code, which throws if no option is set. The other slots pass attribute
        /// objects for DatabaseXMLParameter to format. Stationery, due date and the
        /// transferred-bill and communication flags are not part of this row.
        /// </summary>
        public void GenerateXML(DatabaseXMLParameter xmlParameter)
        {
            object[] XMLContent = new object[] {null, null, null, null, null, null, null, null, null};

            if (SingleBillPerPayerAttribute.Value)
            {
                XMLContent[0] = 1;
            }
            else
            {
                XMLContent[0] = 0;
            }

            if (InterimBillsAttribute.Value)
            {
                XMLContent[1] = 1;
            }
            else
            {
                XMLContent[1] = 0;
            }

            XMLContent[2] = PrintOptionsAttribute.Value.Code;
            XMLContent[3] = NotesAttribute;
            XMLContent[4] = BillDateAttribute;
            XMLContent[5] = TermAttribute;
            XMLContent[6] = NextGiroNoAttribute;
            if (IncludeBillWithNoChargesAttribute.Value)
            {
                XMLContent[7] = 1;
            }
            else
            {
                XMLContent[7] = 0;
            }
            XMLContent[8] = GroupMembershipDateAttribute;
            xmlParameter.AppendData(XMLContent);
        }

        public static string[] GetXMLColumnNames()
        {
            return new string[] {"singleBillPerPayer", "interimBills", "printOptions", "notes", "billDate", "term",
                                    "nextGiroNo", "includeBillWithNoCharges", "groupMembershipDate"};
        }

		/// <summary>
		/// The parameter order (bill id, giro number, bill number) differs from the row order (bill
		/// id, bill number, giro number), which matches GetBillsXMLColumnNames.
		/// </summary>
		public void GenerateBillsXML(DatabaseXMLParameter xmlParameter, object billId, object giroNo, object billNo)
		{
			object[] XMLContent = new object[3];
			XMLContent[0] = billId;
			XMLContent[1] = billNo;
			XMLContent[2] = giroNo;
			xmlParameter.AppendData(XMLContent);
		}

		public static string[] GetBillsXMLColumnNames()
		{
			return new string[] {"billId", "billNumber", "giro_number"};
		}

        public static string[] GetPaymentTypesXmlColumnName()
        {
            return new string[] { "id", "code", "description" };
        }

        /// <summary>
        /// Appends one id, code, description row per payment type, read through
        /// IIDCodeDescriptionEntity.
        /// </summary>
        public void GeneratePaymentTypesXML(DatabaseXMLParameter xmlParam)
        {
            foreach (IIDCodeDescriptionEntity paymentType in PaymentTypes.Value)
            {
                object[] XMLContent = new object[3];
                XMLContent[0] = paymentType.ID;
                XMLContent[1] = paymentType.Code;
                XMLContent[2] = paymentType.Description;
                xmlParam.AppendData(XMLContent);
            }
        }

        public string GetSaveXMLPaymentTypesContent()
        {
            DatabaseXMLParameter xmlParams = new DatabaseXMLParameter();
            GeneratePaymentTypesXML(xmlParams);

            return xmlParams.XMLContent(GetPaymentTypesXmlColumnName());
        }
	}

}
