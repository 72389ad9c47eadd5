using System;
using System.Collections;
using System.Data;
using System.Xml;

namespace SYMETRO.Entities
{
	/// <summary>
	/// This represents a receipt on the Payments page
	/// </summary>
	public class FeesReceipt
	{
		#region Changeable properties
		/// <summary>
		/// <para>This gets the boolean attribute which tells the system whether or not to save the receipt</para>
		/// </summary>
		public BoolAttribute ShouldSaveAttribute 
		{
			get 
			{
				return shouldSave;
			}
		}

		/// <summary>
		/// <para>This gets the boolean attribute which tells the system whether or not to process the receipt</para>
		/// </summary>
		public BoolAttribute ProcessLineAttribute 
		{
			get 
			{
				return processLine;
			}
		}

		/// <summary>
		/// <para>This gets the boolean attribute which tells the system whether or not to email the receipt</para>
		/// </summary>
		public BoolAttribute EmailReceiptAttribute 
		{
			get 
			{
				return emailReceipt;
			}
		}

		/// <summary>
		/// <para>This gets the boolean attribute which tells the system whether or not to save the receipt</para>
		/// </summary>
		public Boolean ShouldSave 
		{
			get 
			{
				return shouldSave.Value;
			}
			set 
			{
				shouldSave.Value = value;
			}
		}

		/// <summary>
		/// <para>This gets the boolean attribute which tells the system whether or not to process the receipt</para>
		/// </summary>
		public Boolean ProcessLine 
		{
			get 
			{
				return processLine.Value;
			}
			set 
			{
				processLine.Value = value;
			}
		}

		/// <summary>
		/// <para>This gets the boolean attribute which tells the system whether or not to email the receipt</para>
		/// </summary>
		public Boolean EmailReceipt 
		{
			get 
			{
				return emailReceipt.Value;
			}
			set 
			{
				emailReceipt.Value = value;
			}
		}
		#endregion
	
		#region Private member declarations
		/// <summary>
		/// <para>The collection of errors for the receipt</para> 
		/// </summary>
		public ValidationErrors Errors = new ValidationErrors();
		
		/// <summary>
		/// <para>The collection of transaction lines which make up the receipt</para> 
		/// </summary>
		public FeesTransactionBatchLines TransactionLines	= new FeesTransactionBatchLines(InformationDomainEnum.AllFees);

		/// <summary>
		/// <para>The collection of allocations which constitute the receipt</para> 
		/// </summary>
		public FeesTransactions Allocations	= new FeesTransactions(InformationDomainEnum.AllFees);
		
	    /// <summary>
	    /// <para>This is the boolean attribute which determines whether or not to save the receipt</para> 
	    /// </summary>
		private BoolAttribute shouldSave = new BoolAttribute(InformationDomainEnum.AllFees);

		/// <summary>
		/// <para>This is the boolean attribute which determines whether or not to process the receipt</para> 
		/// </summary>
		private BoolAttribute processLine = new BoolAttribute(InformationDomainEnum.AllFees);
		
		/// <summary>
		/// <para>This is the boolean attribute which determines whether or not to email the receipt</para> 
		/// </summary>
		private BoolAttribute emailReceipt = new BoolAttribute(InformationDomainEnum.AllFees);
		#endregion
		
		#region Constructor
		/// <summary>
		/// <para>This constructor sets the email receipt and save flags</para> 
		/// </summary>
		public FeesReceipt()
		{
			// A new receipt is marked for saving but not for emailing. ProcessLine is left at its
			// attribute default.
			ShouldSave = true;
			EmailReceipt = false;	
		}
		#endregion
		#region Private methods

		private void calculateTotalValues()
		{
		}

		/// <summary>
		/// <para>This method construsts the school address in the form of a string</para>
		/// </summary>
		private String constructSchoolAddress(DataTable schoolData)
		{
			//construct the various address lines to be added to the school address				
			System.Collections.Generic.List<String> addressLines = new System.Collections.Generic.List<string>();
			// House details, made up of apartment and house name, are joined onto one line with a
			// space. Street details, made up of number and street, are joined onto a second line.
			// Blank parts are skipped so that no stray spaces appear.
			System.Collections.Generic.List<String> houseInformationForAddress = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<String> streetInformationForAddress = new System.Collections.Generic.List<string>();
			// Only the first row of schoolData is read, so the table must have at least one row or
			// indexing throws.
			if(schoolData.Rows[0]["apartment"].ToString().Trim().Length > 0)
			{
				houseInformationForAddress.Add(schoolData.Rows[0]["apartment"].ToString().Trim());
			}
			if(schoolData.Rows[0]["house_name"].ToString().Trim().Length > 0)
			{
				houseInformationForAddress.Add(schoolData.Rows[0]["house_name"].ToString().Trim());
			}
			string houseAddress = String.Join(" ", houseInformationForAddress.ToArray());				
			if(schoolData.Rows[0]["house_number"].ToString().Trim().Length > 0)
			{
				streetInformationForAddress.Add(schoolData.Rows[0]["house_number"].ToString().Trim());
			}
			if(schoolData.Rows[0]["street_description"].ToString().Trim().Length > 0)
			{
				streetInformationForAddress.Add(schoolData.Rows[0]["street_description"].ToString().Trim());
			}
			string streetInformation = String.Join(" ", streetInformationForAddress.ToArray());				

			if(houseAddress.Trim().Length > 0)
			{
				addressLines.Add(houseAddress);
			}

			if(streetInformation.Trim().Length > 0)
			{
				addressLines.Add(streetInformation);
			}
			if(schoolData.Rows[0]["district"].ToString().Trim().Length > 0)
			{
				addressLines.Add(schoolData.Rows[0]["district"].ToString().Trim());
			}
			if(schoolData.Rows[0]["town"].ToString().Trim().Length > 0)
			{
				addressLines.Add(schoolData.Rows[0]["town"].ToString().Trim());
			}
			if(schoolData.Rows[0]["county"].ToString().Trim().Length > 0)
			{
				addressLines.Add(schoolData.Rows[0]["county"].ToString().Trim());
			}
			if(schoolData.Rows[0]["country"].ToString().Trim().Length > 0)
			{
				addressLines.Add(schoolData.Rows[0]["country"].ToString().Trim());
			}
			if(schoolData.Rows[0]["postcode"].ToString().Trim().Length > 0)
			{
				addressLines.Add(schoolData.Rows[0]["postcode"].ToString().Trim());
			}

			// Lines are separated by the platform newline, and empty parts produce no blank lines.
			// For example, with house name "Hall", number "3", street "High St" and town "Leeds",
			// the result is "Hall", then "3 High St", then "Leeds".
			return String.Join(Environment.NewLine, addressLines.ToArray());				
		}

		/// <summary>
		/// <para>This method constructs the payer's address in the form of a string</para>
		/// </summary>
		private String constructPayerAddress()
		{
			//construct the various address lines to be added to the payer address
			
			System.Collections.Generic.List<String> addressLines = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<String> houseInformationForAddress = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<String> streetInformationForAddress = new System.Collections.Generic.List<string>();
			// Everything here comes from the payer on the first transaction line, so
			// TransactionLines must not be empty. The address text fields are trimmed without a
			// null check, so they must not be null.
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Apartment.Trim().Length > 0)
			{
				houseInformationForAddress.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Apartment.Trim());
			}
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.HouseName.Trim().Length > 0)
			{
				houseInformationForAddress.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.HouseName.Trim());
			}
			string houseAddress = String.Join(" ", houseInformationForAddress.ToArray());				
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.HouseNumber.Trim().Length > 0)
			{
				streetInformationForAddress.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.HouseNumber.Trim());
			}
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Street.Trim().Length > 0)
			{
				streetInformationForAddress.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Street.Trim());
			}
			string streetInformation = String.Join(" ", streetInformationForAddress.ToArray());				
			// The billing name heads the address only for company payers. For individual payers
			// the name is written separately as payer_name.
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.IsACompanyPayer.Value && 
				((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.BillingName.ToString().Trim().Length > 0)
			{
				addressLines.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.BillingName.ToString().Trim());
			}
			if(houseAddress.Trim().Length > 0)
			{
				addressLines.Add(houseAddress);
			}

			if(streetInformation.Trim().Length > 0)
			{
				addressLines.Add(streetInformation);
			}
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.District.Trim().Length > 0)
			{
				addressLines.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.District.Trim());
			}
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Town.Trim().Length > 0)
			{
				addressLines.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Town.Trim());
			}
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.County.Trim().Length > 0)
			{
				addressLines.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.County.Trim());
			}
			// The payer's country is printed only when it differs from the current school's
			// country and is not blank. Domestic addresses therefore leave the country out.
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Country != null)
			{
				Int32 schoolIndex = LookupCache.Countries.IndexOf(Cache.CurrentSchool.CountryID);
				string payerCountryVal = (((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Country).Description.Trim();
				if(schoolIndex > -1 && ((AbstractDataLookup)LookupCache.Countries[schoolIndex]).Description != null
					&& ((AbstractDataLookup)LookupCache.Countries[schoolIndex]).Description != payerCountryVal && payerCountryVal.Length > 0)
				{
					addressLines.Add(payerCountryVal);
				}
			}
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Postcode.Trim().Length > 0)
			{
				addressLines.Add(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Postcode.Trim());
			}
			return String.Join(Environment.NewLine, addressLines.ToArray());				
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// <para>This builds the xml that represents the information necessary to build the reciept on the website</para>
		/// </summary>
		public void TransactionLineToXML(XmlDocument document, Int32 receiptNo, DataTable dataTableForSchool, DataTable dataTableForCurrentUser)
		{	
			// This is the sum of the Amount of every transaction line, written out below as
			// receipt_value.
			double paymentTotal = 0;

			// create node and set attributes
			XmlElement root = document.CreateElement("data");
			
			// create node and set attributes
			XmlElement rows = null;
			XmlElement row = null;
			
			rows = document.CreateElement("Rows");
			rows.SetAttribute("Name","RecipientsData");
			root.AppendChild(rows);
			
			// create row
			row = document.CreateElement("Row");
			rows.AppendChild(row);					

			// create the payer_name element
			rows = document.CreateElement("payer_name");
			// For a company payer the receipt is addressed to the company contact. For anyone else
			// it uses the billing name.
			if(this.TransactionLines.Item(0).Payer.IsACompanyPayer.Value)
			{
				rows.InnerText = this.TransactionLines.Item(0).Payer.CompanyContact.Value;
			}
			else
			{
				rows.InnerText = this.TransactionLines.Item(0).Payer.BillingName;
			}
			// create the payer_address element
			row.AppendChild(rows);
			rows = document.CreateElement("payer_address"); 
			
			rows.InnerText = constructPayerAddress();
			// create the apartment element
			row.AppendChild(rows);
			rows = document.CreateElement("apartment"); 
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Apartment;
			// create the country element
			row.AppendChild(rows);
			rows = document.CreateElement("country");
			if(((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Country != null)
			{
				rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Country.Description;
			}
			else
			{
				rows.InnerText = "";
			}
			// create the county element
			row.AppendChild(rows);
			rows = document.CreateElement("county");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.County;
			// create the district element
			row.AppendChild(rows);
			rows = document.CreateElement("district");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.District;
			// create the houseName element
			row.AppendChild(rows);
			rows = document.CreateElement("houseName");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.HouseName;
			// create the houseNumber element
			row.AppendChild(rows);
			rows = document.CreateElement("houseNumber");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.HouseNumber;
			// create the PostCode element
			row.AppendChild(rows);
			rows = document.CreateElement("PostCode");
			// This reads Payer.PostCode, not address.Postcode as constructPayerAddress does.
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.PostCode;
			// create the Street element
			row.AppendChild(rows);
			rows = document.CreateElement("Street");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Street;
			// create the town element
			row.AppendChild(rows);
			rows = document.CreateElement("town");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.address.Town;
			// create the salutation element
			row.AppendChild(rows);
			rows = document.CreateElement("salutation");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.Salutation;
			row.AppendChild(rows);


			// Payer details
			rows = document.CreateElement("Rows");
			rows.SetAttribute("Name","PayerData");
			root.AppendChild(rows);
			row = document.CreateElement("Row");
			// and append the row to the rows element
			rows.AppendChild(row);
			// create the payer_ref element
			rows = document.CreateElement("payer_ref");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.PayerRef;
			row.AppendChild(rows);
			// create the payer_balance element
			rows = document.CreateElement("payer_balance");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).Payer.OSBalance.ToString();
			row.AppendChild(rows);

			// build up the apprpriate nodes for the pupil/person the information relates to
			rows = document.CreateElement("Rows");
			rows.SetAttribute("Name","PupilData");
			root.AppendChild(rows);

			// Each line takes the receipt number passed in. A receiptNo of 0 means none has been
			// allocated yet, and the number is set to null so that receipt_number prints the
			// placeholder text below.
			foreach (FeesTransactionBatchLine transac in this.TransactionLines.Value)
			{
				if(receiptNo != 0)
				{
					transac.ReceiptNo = receiptNo;
				}
				if(receiptNo == 0)
				{
					transac.ReceiptNoAttribute.IsNull = true;
				}
				XmlElement nodeForField = null;

				// create row
				row = document.CreateElement("Row");
				// and append the row to the rows element
				rows.AppendChild(row);					

				// create the pupil_ref element
				nodeForField = document.CreateElement("pupil_ref");
				nodeForField.InnerText = transac.Pupil.PupilRef;
				row.AppendChild(nodeForField);

				// create the pupil_name element
				nodeForField = document.CreateElement("pupil_name");
				nodeForField.InnerText = transac.Pupil.LegalFullName;
				row.AppendChild(nodeForField);

				// create the pupil_forename element
				nodeForField = document.CreateElement("pupil_forename");
				nodeForField.InnerText = transac.Pupil.Forename;
				row.AppendChild(nodeForField);

				// create the pupil_middle_name element
				nodeForField = document.CreateElement("pupil_middle_name");
				nodeForField.InnerText = transac.Pupil.MiddleName;
				row.AppendChild(nodeForField);

				// create the pupil_preferred_name element
				nodeForField = document.CreateElement("pupil_preferred_name");
				nodeForField.InnerText = transac.Pupil.ChosenFullName;
				row.AppendChild(nodeForField);

				// create the pupil_surname element
				nodeForField = document.CreateElement("pupil_surname");
				nodeForField.InnerText = transac.Pupil.Surname;
				row.AppendChild(nodeForField);

				nodeForField = document.CreateElement("pupil_legal_surname");
				nodeForField.InnerText = transac.Pupil.LegalSurname;
				row.AppendChild(nodeForField);

				// create the house element
				nodeForField = document.CreateElement("house");
				nodeForField.InnerText = transac.Pupil.House;
				row.AppendChild(nodeForField);

				// create the form element
				nodeForField = document.CreateElement("form");
				nodeForField.InnerText = transac.Pupil.RegGroup;
				row.AppendChild(nodeForField);

				// create the boarder element
				nodeForField = document.CreateElement("boarder");
				nodeForField.InnerText = transac.Pupil.Boarder;
				row.AppendChild(nodeForField);
				
				// create the year_group element
				nodeForField = document.CreateElement("year_group");
				nodeForField.InnerText = transac.Pupil.YearGroup;
				row.AppendChild(nodeForField);
				
				//add the payment type
				nodeForField = document.CreateElement("payment_type");
				nodeForField.InnerText = transac.PaymentType;
				row.AppendChild(nodeForField);

				nodeForField = document.CreateElement("PupilPayerBalance");
				nodeForField.InnerText = transac.Pupil.OSBalance.ToString();
				row.AppendChild(nodeForField);
				
				nodeForField = document.CreateElement("sequence_no");
				nodeForField.InnerText = transac.SequenceNo.ToString();
				row.AppendChild(nodeForField);
				
				nodeForField = document.CreateElement("transaction_value");
				nodeForField.InnerText = transac.Amount.ToString();
				row.AppendChild(nodeForField);
				
				nodeForField = document.CreateElement("vat_amount");
				nodeForField.InnerText = transac.VatAmount.ToString();
				row.AppendChild(nodeForField);
				
				nodeForField = document.CreateElement("vat_rate");
				nodeForField.InnerText = transac.VatRate.ToString();
				row.AppendChild(nodeForField);
				paymentTotal += transac.Amount;
			}

			rows = document.CreateElement("Rows");
			rows.SetAttribute("Name","ReceiptsData");
			root.AppendChild(rows);
			row = document.CreateElement("Row");
			rows.AppendChild(row);	

			rows = document.CreateElement("receipt_value");
			rows.InnerText = paymentTotal.ToString();
			row.AppendChild(rows);

			//the next three fields hold the name of the user processing the receipt
			rows = document.CreateElement("receipt_processed_by_surname");
			// If no user row is found, the three processed-by fields are written as empty strings
			// rather than throwing.
			if(dataTableForCurrentUser.Rows.Count>0)
			{
				rows.InnerText = dataTableForCurrentUser.Rows[0]["surname"].ToString();
			}
			else
			{
				rows.InnerText = "";
			}
			row.AppendChild(rows);
			rows = document.CreateElement("receipt_processed_by_forename");
			if(dataTableForCurrentUser.Rows.Count>0)
			{
				rows.InnerText = dataTableForCurrentUser.Rows[0]["forename"].ToString();
			}
			else
			{
				rows.InnerText = "";
			}
			row.AppendChild(rows);
			rows = document.CreateElement("receipt_processed_by_title");
			if(dataTableForCurrentUser.Rows.Count>0)
			{
				rows.InnerText = dataTableForCurrentUser.Rows[0]["title"].ToString();
			}
			else
			{
				rows.InnerText = "";
			}
			row.AppendChild(rows);

			rows = document.CreateElement("transaction_date");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).TransactionDate.ToString();
			row.AppendChild(rows);
			

			rows = document.CreateElement("transaction_reference");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).TransactionReference;
			row.AppendChild(rows);


			rows = document.CreateElement("transaction_type");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).TransactionTypeAttribute.Value.Description;
			row.AppendChild(rows);

			rows = document.CreateElement("transaction_type_abbr");
			rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).TransactionTypeAbbr;
			row.AppendChild(rows);

			rows = document.CreateElement("receipt_number");
			// Only the first line's number is shown. This holds for the whole receipt because the
			// loop above gave every line the same number.
			if(!((FeesTransactionBatchLine)TransactionLines.Value[0]).ReceiptNoAttribute.IsNull)
			{
				rows.InnerText = ((FeesTransactionBatchLine)TransactionLines.Value[0]).ReceiptNo.ToString();
			}
			else
			{
				rows.InnerText = "XXXXXXX";
			}
			row.AppendChild(rows);
			rows = document.CreateElement("payment_number");
			rows.InnerText = (((FeesTransactionBatchLine)TransactionLines.Value[0]).PaymentId).ToString();
			row.AppendChild(rows);

			//add the school information element
			rows = document.CreateElement("Rows");
			rows.SetAttribute("Name","SchoolData");
			root.AppendChild(rows);
			row = document.CreateElement("Row");
			rows.AppendChild(row);	

			rows = document.CreateElement("school_name");
			// The school table must have at least one row. Only row 0 is used.
			rows.InnerText = dataTableForSchool.Rows[0]["school_name"].ToString();
			row.AppendChild(rows);

			//create the apartment element
			rows = document.CreateElement("apartment");
			rows.InnerText = dataTableForSchool.Rows[0]["apartment"].ToString();
			row.AppendChild(rows);

			//create the country element
			rows = document.CreateElement("country");
			rows.InnerText = dataTableForSchool.Rows[0]["country"].ToString();
			row.AppendChild(rows);

			rows = document.CreateElement("county");
			rows.InnerText = dataTableForSchool.Rows[0]["county"].ToString();
			row.AppendChild(rows);

			rows = document.CreateElement("district");
			rows.InnerText = dataTableForSchool.Rows[0]["district"].ToString();
			row.AppendChild(rows);

			//create the house_name element
			rows = document.CreateElement("house_name");
			rows.InnerText = dataTableForSchool.Rows[0]["house_name"].ToString();
			row.AppendChild(rows);

			rows = document.CreateElement("house_number");
			rows.InnerText = dataTableForSchool.Rows[0]["house_number"].ToString();
			row.AppendChild(rows);

			rows = document.CreateElement("school_address");
			rows.InnerText = constructSchoolAddress(dataTableForSchool);
			row.AppendChild(rows);

			rows = document.CreateElement("postcode");
			rows.InnerText = dataTableForSchool.Rows[0]["postcode"].ToString();
			row.AppendChild(rows);


			//create the street element
			rows = document.CreateElement("street");
			rows.InnerText = dataTableForSchool.Rows[0]["street_description"].ToString();
			row.AppendChild(rows);

			rows = document.CreateElement("town");
			rows.InnerText = dataTableForSchool.Rows[0]["town"].ToString();
			row.AppendChild(rows);

			rows = document.CreateElement("Rows");
			rows.SetAttribute("Name","AllocationsData");
			root.AppendChild(rows);
			foreach(FeesTransaction transaction in Allocations.Value)
			{
				XmlElement nodeForField = null;

				// create row
				row = document.CreateElement("Row");
				// and append the row to the rows element
				rows.AppendChild(row);					

				// create the transaction_ref element
				nodeForField = document.CreateElement("transaction_ref");
				nodeForField.InnerText = transaction.TransactionReference;
				row.AppendChild(nodeForField);

				// create the transaction_amount element
				nodeForField = document.CreateElement("transaction_amount");
				nodeForField.InnerText = transaction.Amount.ToString();
				row.AppendChild(nodeForField);

				// create the allocation_amount element
				nodeForField = document.CreateElement("allocation_amount");
				nodeForField.InnerText = transaction.AmountAllocated.ToString();
				row.AppendChild(nodeForField);

				// create the os_amount element
				nodeForField = document.CreateElement("os_amount");
				nodeForField.InnerText = transaction.AmountOutstanding.ToString();
				row.AppendChild(nodeForField);

				// create the transaction_date element
				nodeForField = document.CreateElement("transaction_date");
				nodeForField.InnerText = transaction.TransactionDate.ToString();
				row.AppendChild(nodeForField);

			}

			// append the root element to the document
			document.AppendChild(root);
		}



		/// <summary>
		/// <para>This gets an array of column names which are used to save the Bill Ids and BillNumbers</para>
		/// </summary>
		public static String[] GetBillsXMLColumnNames()
		{
			return	new String[]{"billId", "billNumber", "giro_number"};
		}

		/// <summary>
		/// <para>This gets an array of column names which are fed to the send email stored procedure</para>
		/// </summary>
		public static string[] GetSaveXMLColumnNamesForAuditLog()
		{
			return	new string[]{"description"};
		}
		#endregion
	}

	/// <summary>
	/// <para>This represents a collection of receipt objects</para>
	/// </summary>
	public class FeesReceipts : AbstractCollectionBase
	{
		#region Constructor
		/// <summary>
		/// <para>This constructs the class</para>
		/// </summary>					
		public FeesReceipts() 
		{}
		#endregion

		#region Public Methods
		/// <summary>
		/// <para>This gets the information domain</para>
		/// </summary>					
		public override  InformationDomainEnum InformationDomain {get {return InformationDomainEnum.AllFees;}}

		/// <summary>
		/// <para>This gets the member entity type</para>
		/// </summary>				
		protected override Type	MemberEntityType { get { return typeof(FeesReceipt); } }

		/// <summary>
		/// <para>This populates the collection given a datatable</para>
		/// </summary>	
		public override void Populate(DataTable dataTable)
		{
			//NB - Do nothing here
		}

		/// <summary>
		/// <para>This builds an XML document</para>
		/// </summary>						
		public XmlDocument ToXml()
		{
			XmlDocument document = new XmlDocument();
			
			// Create Root element
			XmlElement root = document.CreateElement("DataElemets");
			document.AppendChild(root);
			// The loop adds nothing, so the returned document holds only the empty root element.
			foreach(FeesReceipt receipt in this)
			{
			}
			return document;
		}
		/// <summary>
		/// <para>This adds a receipt</para>
		/// </summary>		
		public Int32 Add(FeesReceipt rec)
		{
			return List.Add(rec);
		}

		/// <summary>
		/// <para>This adds a collection of receipts</para>
		/// </summary>	
		public void Add(FeesReceipts recs)
		{
			foreach (FeesReceipt receipt in recs)
			{
				// Receipts already present, as judged by List.IndexOf, are skipped, so merging the
				// same collection twice adds no duplicates.
				if (List.IndexOf(receipt) < 0)
				{
					List.Add(receipt);
				}
			}
		}

		/// <summary>
		/// <para>This removes a receipt object</para>
		/// </summary>					
		public void Remove(FeesReceipt rec)
		{
			List.Remove(rec);
		}

		/// <summary>
		/// <para>This finds all receipts which are to be saved/emailed</para>
		/// </summary>				
		public int CountOfShouldSave()
		{
			// This counts transaction lines without a receipt number on receipts that are both
			// processed and marked to save. A receipt with three unnumbered lines adds 3.
			Int32 count = 0;
			foreach (FeesReceipt f in this)
			{
				//f has both shouldSave and processLine
				if (((FeesReceipt)f).ProcessLine && ((FeesReceipt)f).ShouldSave)
				{
					foreach (FeesTransactionBatchLine t in f.TransactionLines.Value)
					{
						if(!t.HasReceiptNumber)
						{
							count++;
						}
					}
				}
			}
			
			return count;
		}

		/// <summary>
		/// <para>This finds all single receipts that exist</para>
		/// </summary>	
		public int CountOfSingleReceipts()
		{
			// This is the same as CountOfShouldSave but ignores ShouldSave. Each unnumbered line
			// on a processed receipt counts once.
			int count = 0;
			foreach (FeesReceipt f in this)
			{
				if (((FeesReceipt)f).ProcessLine)
				{
					foreach (FeesTransactionBatchLine t in f.TransactionLines.Value)
					{
						if(!t.HasReceiptNumber)
						{
							count++;
						}
					}
				}
			}			
			return count;
		}

		/// <summary>
		/// <para>This finds all receipts that are to be printed</para>
		/// </summary>	
		public int CountOfReceiptsToPrint()
		{
			// The break means each processed receipt counts at most once, if any of its lines
			// still lacks a receipt number. Three unnumbered lines add 1.
			int count = 0;
			foreach (FeesReceipt f in this)
			{
				if (((FeesReceipt)f).ProcessLine)
				{
					foreach (FeesTransactionBatchLine t in f.TransactionLines.Value)
					{
						if(!t.HasReceiptNumber)
						{
							count++;
							break;
						}
					}
				}
			}			

			return count;
		}

		/// <summary>
		/// <para>This finds all receipts to be e-mailed</para>
		/// </summary>	
		public int CountOfReceiptsToEmailAndReEmail()
		{
			// Every processed receipt with at least one line counts once, whether or not it is
			// already numbered, so re-sends are included. A receipt with no lines adds 0.
			int count = 0;
			foreach (FeesReceipt f in this)
			{
				if (((FeesReceipt)f).ProcessLine)
				{
					foreach (FeesTransactionBatchLine t in f.TransactionLines.Value)
					{
						count++;
						break;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// <para>This gets the receipt list</para>
		/// </summary>
		public CollectionBase GetList()
		{
			return List as CollectionBase;
		}


		/// <summary>
		/// <para>This builds de save xml</para>
		/// </summary>
		public string GetSaveXMLContentForAuditLog()
		{
			DatabaseXMLParameter dataParams = new DatabaseXMLParameter();
			// Each line of every receipt writes its own audit entry into the single description
			// column.
			foreach(FeesReceipt rec in List)
			{
				foreach(FeesTransactionBatchLine transaction in rec.TransactionLines.Value)
				{
					transaction.BuildSaveXMLForAuditLog(dataParams);
				}
			}

			return dataParams.XMLContent(FeesReceipt.GetSaveXMLColumnNamesForAuditLog());
		}

		/// <summary>
		/// <para>This returns an index of a given object</para>
		/// </summary>
		public Int32 IndexOf(Object obj)
		{
			return List.IndexOf(obj);
		}

		/// <summary>
		/// <para>This gets or sets the receipt given an index</para>
		/// </summary>
		public FeesReceipt this[int index]
		{
			get
			{
				// The cast uses "as", so a non-receipt entry returns null, while the setter
				// accepts any FeesReceipt unchecked.
				return List[index] as FeesReceipt;
			}
			set
			{
				List[index] = value;
			}
		}
		#endregion
	}
}
