using System;
using SYMETRO.Entities.DocManagementEntities;
using System.Xml;
using System.Data;

namespace SYMETRO.Entities
{
    /// <summary>
    /// Contains information about the payer for a fee bill.
    /// </summary>
    public class FeesBill
    {
        /// <summary>
        /// The errors found when validating this payer.
        /// </summary>
        public ValidationErrors Errors = new ValidationErrors();
        private DataRow UDFData;
        private DataTable ChargesData;
        private UDFs UdfColData;
        private DataColumnCollection udfDataCols;
        private DataRow UDFPayerData;
        private DataColumnCollection UdfPayerColData;

        /// <summary>
        /// The payer of the fee bill.
        /// </summary>
        public Payer payer = new Payer();

        /// <summary>
        /// The list of pupils with charges for the fee bill.
        /// </summary>
        public FeesPupils pupils = new FeesPupils();

        /// <summary>
        /// The list of instalments that needs to be paid on this bill.
        /// </summary>
        public Instalments instalments = new Instalments();

        private StringAttribute recepientName = new StringAttribute(0, 100);
        private StringAttribute bankName = new StringAttribute(1, 50);
        private StringAttribute sortCode = new StringAttribute(0, 6);
        protected StringAttribute accountName = new StringAttribute(1, 50);
        protected StringAttribute accountNumber = new StringAttribute(8, 8);
        private StringAttribute recepientAddress = new StringAttribute(0, 200);
        private StringAttribute recepientApartment = new StringAttribute(0, 200);
        private StringAttribute recepientHouseName = new StringAttribute(0, 200);
        private StringAttribute recepientHouseNumber = new StringAttribute(0, 100);
        private StringAttribute recepientStreet = new StringAttribute(0, 200);
        private StringAttribute recepientDistrict = new StringAttribute(0, 200);
        private StringAttribute recepientTown = new StringAttribute(0, 200);
        private StringAttribute recepientCounty = new StringAttribute(0, 200);
        private StringAttribute recepientCountry = new StringAttribute(0, 200);
        private StringAttribute recepientPostCode = new StringAttribute(0, 60);
        private DoubleAttribute totalNetBill = new DoubleAttribute();
        private DoubleAttribute totalVatBill = new DoubleAttribute();
        private DoubleAttribute totalBill = new DoubleAttribute();
        private StringAttribute billNotes = new StringAttribute(0, 60);
        private StringAttribute combinedbillNotes = new StringAttribute(0, 60);
        private BoolAttribute shouldSave = new BoolAttribute();

        /// <summary>
        /// Gets the bank name attribute.
        /// </summary>
        /// <returns>The bank name attribute.</returns>
        public StringAttribute BankNameAttribute
        {
            get
            {
                return this.bankName;
            }
        }

        /// <summary>
        /// Gets the recepient name attribute.
        /// </summary>
        /// <returns>The recepient name attribute.</returns>
        public StringAttribute RecepientNameAttribute
        {
            get
            {
                return this.recepientName;
            }
        }

        /// <summary>
        /// Gets the recepient address attribute.
        /// </summary>
        /// <returns>The recepient address attribute.</returns>
        public StringAttribute RecepientAddressAttribute
        {
            get
            {
                return this.recepientAddress;
            }
        }

        /// <summary>
        /// Gets the sort code attribute.
        /// </summary>
        /// <returns>The sort code attribute.</returns>
        public StringAttribute SortCodeAttribute
        {
            get
            {
                return this.sortCode;
            }
        }

        /// <summary>
        /// Gets the account name number attribute.
        /// </summary>
        /// <returns>The account name attribute.</returns>
        public StringAttribute AccountNameAttribute
        {
            get
            {
                return this.accountName;
            }
        }

        /// <summary>
        /// Gets the account no attribute.
        /// </summary>
        /// <returns>The account no attribute.</returns>
        public StringAttribute AccountNoAttribute
        {
            get
            {
                return this.accountNumber;
            }
        }

        /// <summary>
        /// Gets the total net bill attribute.
        /// </summary>
        /// <returns>The total net bill attribute.</returns>
        public DoubleAttribute TotalNetBillAttribute
        {
            get
            {
                return this.totalNetBill;
            }
        }

        /// <summary>
        /// Gets the total vat bill attribute.
        /// </summary>
        /// <returns>The total vat bill attribute.</returns>
        public DoubleAttribute TotalVATBillAttribute
        {
            get
            {
                return this.totalVatBill;
            }
        }

        /// <summary>
        /// Gets the total bill attribute.
        /// </summary>
        /// <returns>The total bill attribute.</returns>
        public DoubleAttribute TotalBillAttribute
        {
            get
            {
                return this.totalBill;
            }
        }

        /// <summary>
        /// Gets the bill notes attribute.
        /// </summary>
        /// <returns>The bill notes attribute.</returns>
        public StringAttribute BillNotesAttribute
        {
            get
            {
                return this.billNotes;
            }
        }

        /// <summary>
        /// Gets the combined bill notes attribute.
        /// </summary>
        /// <returns>The combined bill notes attribute.</returns>
        public StringAttribute CombinedBillNotesAttribute
        {
            get
            {
                return this.combinedbillNotes;
            }
        }

        /// <summary>
        /// Gets the should save attribute.
        /// </summary>
        /// <returns>The should save attribute.</returns>
        public BoolAttribute ShouldSaveAttribute
        {
            get
            {
                return this.shouldSave;
            }
        }

        /// <summary>
        /// Gets or sets the recepient name.
        /// </summary>
        /// <value>The recepient name.</value>
        public string RecepientName
        {
            get
            {
                return this.recepientName.Value;
            }
            set
            {
                this.recepientName.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the recepient address.
        /// </summary>
        /// <value>The recepient address.</value>
        public string RecepientAddress
        {
            get
            {
                return this.recepientAddress.Value;
            }
            set
            {
                this.recepientAddress.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the bank name.
        /// </summary>
        /// <value>The bank name.</value>
        public string BankName
        {
            get
            {
                return this.bankName.Value;
            }
            set
            {
                this.bankName.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the sort code.
        /// </summary>
        /// <value>The sort code.</value>
        public string SortCode
        {
            get
            {
                return this.sortCode.Value;
            }
            set
            {
                this.sortCode.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the account no.
        /// </summary>
        /// <value>The account no.</value>
        public string AccountNo
        {
            get
            {
                return this.accountNumber.Value;
            }
            set
            {
                this.accountNumber.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the account name.
        /// </summary>
        /// <value>The account name.</value>
        public string AccountName
        {
            get
            {
                return this.accountName.Value;
            }
            set
            {
                this.accountName.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the recepient apartment.
        /// </summary>
        /// <value>The recepient apartment.</value>
        public string RecepientApartment
        {
            get
            {
                return this.recepientApartment.Value;
            }
            set
            {
                this.recepientApartment.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the recepient house.
        /// </summary>
        /// <value>The name of the recepient house.</value>
        public string RecepientHouseName
        {
            get
            {
                return this.recepientHouseName.Value;
            }
            set
            {
                this.recepientHouseName.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the recepient house number.
        /// </summary>
        /// <value>The recepient house number.</value>
        public string RecepientHouseNumber
        {
            get
            {
                return this.recepientHouseNumber.Value;
            }
            set
            {
                this.recepientHouseNumber.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the recepient street.
        /// </summary>
        /// <value>The recepient street.</value>
        public string RecepientStreet
        {
            get
            {
                return this.recepientStreet.Value;
            }
            set
            {
                this.recepientStreet.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the recepient district.
        /// </summary>
        /// <value>The recepient district.</value>
        public string RecepientDistrict
        {
            get
            {
                return this.recepientDistrict.Value;
            }
            set
            {
                this.recepientDistrict.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the recepient town.
        /// </summary>
        /// <value>The recepient town.</value>
        public string RecepientTown
        {
            get
            {
                return this.recepientTown.Value;
            }
            set
            {
                this.recepientTown.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the recepient county.
        /// </summary>
        /// <value>The recepient county.</value>
        public string RecepientCounty
        {
            get
            {
                return this.recepientCounty.Value;
            }
            set
            {
                this.recepientCounty.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the recepient country.
        /// </summary>
        /// <value>The recepient country.</value>
        public string RecepientCountry
        {
            get
            {
                return this.recepientCountry.Value;
            }
            set
            {
                this.recepientCountry.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the total net bill.
        /// </summary>
        /// <value>The total net bill.</value>
        public double TotalNetBill
        {
            get
            {
                return this.totalNetBill.Value;
            }
            set
            {
                this.totalNetBill.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the total VAt bill.
        /// </summary>
        /// <value>The total V At bill.</value>
        public double TotalVAtBill
        {
            get
            {
                return this.totalVatBill.Value;
            }
            set
            {
                this.totalVatBill.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the total bill.
        /// </summary>
        /// <value>The total bill.</value>
        public double TotalBill
        {
            get
            {
                return this.totalBill.Value;
            }
            set
            {
                this.totalBill.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the bill notes.
        /// </summary>
        /// <value>The bill notes.</value>
        public string BillNotes
        {
            get
            {
                return this.billNotes.Value;
            }
            set
            {
                this.billNotes.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the combined bill notes.
        /// </summary>
        /// <value>The combined bill notes.</value>
        public string CombinedBillNotes
        {
            get
            {
                return this.combinedbillNotes.Value;
            }
            set
            {
                this.combinedbillNotes.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the should save.
        /// </summary>
        /// <value>The should save.</value>
        public bool ShouldSave
        {
            get
            {
                return this.shouldSave.Value;
            }
            set
            {
                this.shouldSave.Value = value;
            }
        }

        /// <summary>
        /// Populates the fee bill using the specified data.
        /// </summary>
        /// <param name="row">The row containing the fee bill information.</param>
        /// <param name="datatableTransactions">The transactions.</param>
        /// <param name="datatablePupils">The Pupils.</param>
        /// <param name="dataCharges">The charges and payments for the pupil.</param>
        /// <param name="total">The total net min bill, total net max and total vat.</param>
        /// <param name="bfBalance">The balance for the pupil.</param>
        /// <param name="instalments">The instalment schedules applicable to this payer.</param>
        /// <param name="singleBillPerPayer">if set to <c>true</c> [single bill per payer].</param>
        /// <param name="billNotes">The notes for the bill.</param>
        public FeesBill(DataRow row, DataTable datatableTransactions, DataTable datatablePupils, DataTable dataCharges, DataTable total, DataTable bfBalance, DataTable instalments,
        bool singleBillPerPayer, string billNotes, DataRow udfPupilData, UDFs UdfColList, DataColumnCollection udfPupilDataCols, DataRow udfBillPayerData, DataColumnCollection udfBillPayerDataCols)
        {
            // The payer is populated first because the pupil and instalment lists are filtered by
            // its PayerID, and the later totals only count pupils whose PayerID matches it.
            this.payer.Populate(row, datatableTransactions);
            this.pupils.Populate(datatablePupils, dataCharges, total, bfBalance, this.payer.PayerID);
            this.instalments.Populate(instalments, this.payer.PayerID);

            // These totals are added onto the payer's existing BF balance and onto this bill's
            // running totals, so each constructor must run them exactly once; a second call would
            // double every sum.
            this.calculatePayerBFBalance();
            this.calculateTotalValues();
            this.assignBillNotes(billNotes);
            // Bank details come from the shared FeesCache bank parameters, so every bill built in
            // one run carries the same bank name, account and sort code.
            this.BankName = FeesCache.ParameterBank.BankNameAttribute.Value;
            this.AccountName = FeesCache.ParameterBank.AccountName;
            this.AccountNo = FeesCache.ParameterBank.AccountNo;
            // The sort code is stored as the three cached parts joined with no separator, so the
            // six-character limit on sortCode holds only when each part is two characters.
            this.SortCode = FeesCache.ParameterBank.SortCode1 + FeesCache.ParameterBank.SortCode2 + FeesCache.ParameterBank.SortCode3;
            // Recipient data is copied from the payer, so it must run after the payer is
            // populated.
            this.setRecepientsData();
            this.ShouldSave = true;
            // The custom field rows and column sets are only held here and read later by ToXml;
            // none of them are checked for null at this point.
            this.UDFData = udfPupilData;
            this.UdfColData = UdfColList;
            this.ChargesData = dataCharges;
            this.udfDataCols = udfPupilDataCols;
            this.UDFPayerData = udfBillPayerData;
            this.UdfPayerColData = udfBillPayerDataCols;
        }

        /// <summary>
        /// This overload builds a bill from a single pupil row and takes the payer from that
        /// pupil's PayerID and PayerStudentLinkID, so at least one pupil must be populated or
        /// pupils[0] fails.
        /// </summary>
        public FeesBill(DataRow row, DataTable datatableTransactions, DataTable datatablePayer, DataTable dataCharges, DataTable total, DataTable bfBalance, DataTable instalments,
        string billNotes, DataRow udfPupilData, UDFs UdfColList, DataColumnCollection udfPupilDataCols, DataRow udfBillPayerData, DataColumnCollection udfBillPayerDataCols)
        {
            // Pupils are populated before the payer here because the payer and instalments are
            // looked up from the first pupil.
            this.pupils.Populate(row, dataCharges, total, bfBalance);
            this.payer.Populate(datatablePayer, datatableTransactions, this.pupils[0].PayerID, this.pupils[0].PayerStudentLinkID);
            this.instalments.Populate(instalments, this.pupils[0].PayerID, this.pupils[0].PayerStudentLinkID);

            // Totals still count only pupils whose PayerID equals the payer's PayerID, so a pupil
            // linked to a different payer adds nothing to this bill.
            this.calculatePayerBFBalance();
            this.calculateTotalValues();
            this.assignBillNotes(billNotes);
            this.BankName = FeesCache.ParameterBank.BankNameAttribute.Value;
            this.AccountName = FeesCache.ParameterBank.AccountName;
            this.AccountNo = FeesCache.ParameterBank.AccountNo;
            this.SortCode = FeesCache.ParameterBank.SortCode1 + FeesCache.ParameterBank.SortCode2 + FeesCache.ParameterBank.SortCode3;
            this.setRecepientsData();
            this.ShouldSave = true;
            this.UDFData = udfPupilData;
            this.UdfColData = UdfColList;
            this.ChargesData = dataCharges;
            this.udfDataCols = udfPupilDataCols;
            this.UDFPayerData = udfBillPayerData;
            this.UdfPayerColData = udfBillPayerDataCols;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeesBill"/> class.
        /// </summary>
        public FeesBill()
        {
            // A bare bill has empty collections and zero totals but is still flagged to be saved.
            this.ShouldSave = true;
        }

        /// <summary>
        /// Adds the BF balance of each pupil belonging to this payer onto the payer's own balance;
        /// for example, a payer at 10 with pupils at 20 and 5 ends at 35.
        /// </summary>
        private void calculatePayerBFBalance()
        {
            foreach (FeesPupil pupil in this.pupils)
            {
                if (pupil.PayerID == this.payer.PayerID)
                {
                    this.payer.BFbalance = this.payer.BFbalance + pupil.BFbalance;
                }
            }
        }

        /// <summary>
        /// Sums net, VAT and gross totals across this payer's pupils; with pupils at 100 net / 20
        /// VAT / 120 gross and 50 / 10 / 60, the bill holds 150 / 30 / 180.
        /// </summary>
        private void calculateTotalValues()
        {
            foreach (FeesPupil pupil in this.pupils)
            {
                if (pupil.PayerID == this.payer.PayerID)
                {
                    this.TotalNetBill = this.TotalNetBill + pupil.TotalNetBill;
                    this.TotalVAtBill = this.TotalVAtBill + pupil.TotalVAtBill;
                    this.TotalBill = this.TotalBill + pupil.TotalBill;
                }
            }
        }

        /// <summary>
        /// The combined notes are the general bill notes, a CRLF line break, and then each matching
        /// pupil's notes joined with no separator, in pupil order.
        /// </summary>
        private void assignBillNotes(string billNotes)
        {
            this.billNotes.Value = billNotes;
            foreach (FeesPupil pupil in this.pupils)
            {
                if (pupil.PayerID == this.payer.PayerID)
                {
                    this.combinedbillNotes.Value = this.combinedbillNotes.Value + pupil.BillNotes;
                }
            }

            // The general notes are put in front after the loop, so the line break appears even
            // when there are no general notes or no pupil notes.
            this.combinedbillNotes.Value = this.billNotes.Value + "\r\n" + this.combinedbillNotes.Value;
        }

        /// <summary>
        /// Name and address are set through the attribute objects and the remaining fields through
        /// the properties; either way the payer's value is stored in this bill's attribute.
        /// </summary>
        private void setRecepientsData()
        {
            this.RecepientNameAttribute.Value = this.payer.PayerNameAttribute.Value;
            this.RecepientAddressAttribute.Value = this.payer.PayerAddressAttribute.Value;
            this.RecepientApartment = this.payer.ApartmentAttribute.Value;
            this.RecepientCountry = this.payer.CountryAttribute.Value;
            this.RecepientCounty =  this.payer.CountyAttribute.Value;
            this.RecepientDistrict = this.payer.DistrictAttribute.Value;
            this.RecepientHouseName = this.payer.HouseNameAttribute.Value;
            this.RecepientHouseNumber = this.payer.HouseNumberAttribute.Value;
            this.recepientPostCode.Value = this.payer.PostCodeAttribute.Value;
            this.RecepientStreet = this.payer.StreetAttribute.Value;
            this.RecepientTown = this.payer.TownAttribute.Value;
        }

        /// <summary>
        /// Outputs the fee bill as XML
        /// </summary>
        /// <param name="document">The XML document the fee bill will belong to.</param>
        /// <param name="dueDate">The due date of the bill.</param>
        public void ToXml(XmlDocument document, DateTime dueDate)
        {
            // All sections are added under one "data" element, and that element is appended to the
            // document at the end, so the document must not already have a root element.
            XmlElement xml = document.CreateElement("data");
            XmlElement xmlRow = null;
            XmlElement xmlRowChildElement = null;

            //PayerData
            xmlRow = document.CreateElement("Rows");
            xmlRow.SetAttribute("Name", "PayerData");
            xml.AppendChild(xmlRow);
            xmlRow.AppendChild(this.payer.ToXml(document));

            //Transactions
            xml.AppendChild(this.payer.transactions.ToXml(document));

            //Pupils
            xml.AppendChild(this.pupils.ToXml(document, dueDate));

            //ChargesData
            xmlRow = document.CreateElement("Rows");
            xmlRow.SetAttribute("Name", "ChargesData");
            xml.AppendChild(xmlRow);

            // Charge rows are written for every pupil in the list, not only those matching the
            // payer, so their contents can differ from the totals.
            foreach (FeesPupil pupil in this.pupils)
            {
                foreach (FeesCharge charge in pupil.FeesCharges)
                {
                    xmlRow.AppendChild(charge.ToXml(document, pupil));
                }
            }

            //Instalments
            xml.AppendChild(this.instalments.ToXml(document));

            //
            // BankData
            //
            xmlRow = document.CreateElement("Rows");
            xmlRow.SetAttribute("Name", "BankData");
            xml.AppendChild(xmlRow);

            xmlRowChildElement = document.CreateElement("Row");
            xmlRow.AppendChild(xmlRowChildElement);

            xmlRow = document.CreateElement("bank_name");
            xmlRow.InnerText = this.BankName;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("bank_sort_code");
            xmlRow.InnerText = this.SortCode;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("bank_account_name");
            xmlRow.InnerText = this.AccountName;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("bank_account_number");
            xmlRow.InnerText = this.AccountNo;
            xmlRowChildElement.AppendChild(xmlRow);

            //
            // RecipientsData
            //
            xmlRow = document.CreateElement("Rows");
            xmlRow.SetAttribute("Name", "RecipientsData");
            xml.AppendChild(xmlRow);

            xmlRowChildElement = document.CreateElement("Row");
            xmlRow.AppendChild(xmlRowChildElement);

            xmlRow = document.CreateElement("recipient_name");
            xmlRow.InnerText = this.RecepientName;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_address");
            xmlRow.InnerText = this.RecepientAddress;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_apartment");
            xmlRow.InnerText = this.RecepientApartment;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_country");
            xmlRow.InnerText = this.RecepientCountry;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_county");
            xmlRow.InnerText = this.RecepientCounty;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_district");
            xmlRow.InnerText = this.RecepientDistrict;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_houseName");
            xmlRow.InnerText = this.RecepientHouseName;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_houseNumber");
            // ToString on a string returns the same value, so a null house number fails here,
            // unlike the other fields, which are assigned directly.
            xmlRow.InnerText = this.RecepientHouseNumber.ToString();
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_PostCode");
            xmlRow.InnerText = this.recepientPostCode.Value;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_Street");
            xmlRow.InnerText = this.RecepientStreet;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("recipient_town");
            xmlRow.InnerText = this.RecepientTown;
            xmlRowChildElement.AppendChild(xmlRow);

            //
            // TotalValuesData
            //
            xmlRow = document.CreateElement("Rows");
            xmlRow.SetAttribute("Name", "TotalValuesData");
            xml.AppendChild(xmlRow);

            xmlRowChildElement = document.CreateElement("Row");
            xmlRow.AppendChild(xmlRowChildElement);

            xmlRow = document.CreateElement("total_net_bill");
            xmlRow.InnerText = this.totalNetBill.ToString();
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("total_vat_bill");
            xmlRow.InnerText = this.totalVatBill.ToString();
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("total_bill");
            xmlRow.InnerText = this.totalBill.ToString();
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("payerBFbalance_plus_total_bill");
            // Both balance elements hold the same sum, total bill plus payer BF balance; the due
            // date is not used for either one.
            xmlRow.InnerText = (this.totalBill.Value + this.payer.BFbalance).ToString();
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("payerBFbalance_plus_total_bill_after_DueDate");
            xmlRow.InnerText = (this.totalBill.Value + this.payer.BFbalance).ToString();
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("bill_notes");
            xmlRow.InnerText = this.billNotes.Value;
            xmlRowChildElement.AppendChild(xmlRow);

            xmlRow = document.CreateElement("combined_notes");
            xmlRow.InnerText = this.combinedbillNotes.Value;
            xmlRowChildElement.AppendChild(xmlRow);

            //
            // UDFData
            //
            xmlRow = document.CreateElement("Rows");
            xmlRow.SetAttribute("Name", "UDFData");
            xml.AppendChild(xmlRow);

            xmlRowChildElement = document.CreateElement("Row");
            xmlRow.AppendChild(xmlRowChildElement);
            // Custom fields are written only when a field list was given; each field becomes an
            // element named by its display name, so that name must be a valid XML element name.
            if (this.UdfColData != null)
            {
                foreach (UDF u in this.UdfColData)
                {
                    // Pupil fields, area PER:STUD, are only written when the pupil data has a
                    // column of that display name, and the value is read from the pupil custom
                    // field row.
                    if (u.UdfArea == "PER:STUD" && udfDataCols.Contains(u.UdfDisplayName))//This check is to avoid UDF datas set to invisible by IT.
                    {
                        xmlRow = document.CreateElement(u.UdfDisplayName);
                        xmlRow.InnerText = this.UDFData[u.UdfDisplayName].ToString();
                        xmlRowChildElement.AppendChild(xmlRow);
                    }
                }
                // Bill payer fields, area PER:BILLP, are written after the pupil fields into the
                // same row element, so a display name used by both areas produces two sibling
                // elements.
                foreach (UDF bill in this.UdfColData)
                {
                    if (bill.UdfArea == "PER:BILLP" && UdfPayerColData.Contains(bill.UdfDisplayName))//This check is to avoid UDF datas set to invisible by IT.
                    {
                        xmlRow = document.CreateElement(bill.UdfDisplayName);
                        xmlRow.InnerText = this.UDFPayerData[bill.UdfDisplayName].ToString();
                        xmlRowChildElement.AppendChild(xmlRow);
                    }
                }
            }

            document.AppendChild(xml);
        }

        /// <summary>
        /// Generates the XML column names for the ToXml function. Used for finding duplicate columns within letter templates.
        /// </summary>
        /// <returns>The XML column names.</returns>
        public static string[] GetBillsXMLColumnNames()
        {
            // These names have to match the columns letter templates read, so changing them breaks
            // the duplicate column check.
            return new string[] { "billId", "billNumber", "giro_number" };
        }

        /// <summary>
        /// Generates the XML column names for the ToXml function. Used for finding duplicate columns within letter templates.
        /// Used in case of Transactions based Letter Generation.
        /// </summary>
        /// <returns>The XML column names.</returns>
        public static string[] GetSaveXMLColumnNamesForAuditLog()
        {
            // Used as the column list when saving transaction-based letters to the audit log.
            return new string[] { "description" };
        }        
    }
}
