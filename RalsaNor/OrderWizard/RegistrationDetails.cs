/*
 * Holds everything an order wizard collects across its stages: contact and school details, product
 * choices, prices and navigation stacks. Values that can come from SYMETRO are held as
 * SYMETRODetail pairs so each one records where it came from. GetSYMETRODetailsFromSYMETRO can
 * prefill those pairs from the SYMETRO cache, and settings lookups go through the UserVariables
 * given to the constructor. Prices must be read in the order Subtotal, VAT, Total, because each
 * getter caches values the next one and ToDataSet use. The collected state is then flattened into
 * a wildcard table for XML or PDF output, or mapped into entity objects for placing the order.
 */
using System;
using System.Collections;
using System.Data;

using SYMETRO.Interface;
using SYMETROInterface;
using SYMETRO.Entities;
using Talvenia.Entities;

using System.Reflection;
using System.Resources;

namespace RalsaNor.OrderWizard
{
	public class RegistrationDetails
	{
        private string licenceFileName = "LicenceAgreement.pdf";
        private ResourceManager m_rm;
        /// <summary>
        /// Stage counters for the wizard. Neither the fields nor the properties check that the
        /// current stage stays within 1 to TotalStages.
        /// </summary>
        public int _totalStages = 6;
        public int _currentStage = 1;

        /// <summary>
        /// Set by the constructor. IsLEARequired, IsSYMETROInstalled and IsSIMSworking dereference
        /// it, so those reads throw if it is null.
        /// </summary>
        LorleNo.UserVariables iUV;

        //Personal Details
        private SYMETRODetail salutation = new SYMETRODetail();
        private SYMETRODetail personTitle = new SYMETRODetail();
        private SYMETRODetail forename = new SYMETRODetail();
        private SYMETRODetail surname = new SYMETRODetail();
        private string jobtitle = "";
        private string email = ""; 
        private string undeliverableEmail = "";
        //Organisation Details
        private SYMETRODetail schoolName = new SYMETRODetail();
        /// <summary>
        /// Organisation fields are SYMETRODetail so that prefilling can flag them. Plain strings
        /// such as the phone and purchase order numbers are never filled from SYMETRO.
        /// </summary>
        private SYMETRODetail address1 = new SYMETRODetail();
        private SYMETRODetail address2 = new SYMETRODetail();
        private SYMETRODetail address3 = new SYMETRODetail();
        private SYMETRODetail address4 = new SYMETRODetail();
        private SYMETRODetail postcode = new SYMETRODetail();
        private string phoneNo = "";
        private SYMETRODetail leaNo = new SYMETRODetail();
        private string purchOrdNo = "";

        private string userName = ""; 
        private string password = ""; 

        /// <summary>
        /// With these defaults a fresh object describes a non-PAYG single-user free trial, which
        /// GetSchoolDetails maps to ProductTypeID 2 and SubscriptionTypeID 6 or 7.
        /// </summary>
        private bool symetro = true;
        private bool payg = false;
        private bool freeTrial = true;
        private bool multiuser = false;

		private ProductDetails _subscriptionDetails = new ProductDetails();
		private ProductDetails _smsBundleDetails = new ProductDetails();

		/// <summary>
		/// Each decimal/string pair is overwritten by the matching price getter. ToDataSet copies
		/// only the string halves, so they stay empty until those getters have been read.
		/// </summary>
		private decimal subtotalD = 0.00m;
		private string subtotal = "";

		private decimal totalD = 0.00m;
		private string total = "";

        private decimal vatD = 0.00m;
        private string vat = "";

        private string pdfPath = "";

        /// <summary>
        /// Untyped stacks for form navigation, so callers must cast popped items. Nothing in this
        /// class pushes or pops them.
        /// </summary>
        private Stack prevFormStack = new Stack();
        private Stack nextFormStack = new Stack();

        private SYMETRODetail numberOnRoll = new SYMETRODetail();

        /// <summary>
        /// Only stored here; callers set and read it through SubscriptionHasChanged.
        /// </summary>
        private bool subsHasChanged = false;
        
        public string LicenceFileName
        {
            get
            {
                return licenceFileName;
            }
        }
        public ResourceManager ResourceManager
        {
            get
            {
                // Created lazily on the first read from the executing assembly, unless a caller
                // has already supplied one through the setter.
                if (m_rm == null)
                {
                    m_rm = new ResourceManager("LorleNo.OrderWizard.order", Assembly.GetExecutingAssembly());
                }
                return m_rm;
            }
            set
            {
                m_rm = value;
            }
        }
        public int TotalStages
        {
            get
            {
                return _totalStages;
            }
            set
            {
                _totalStages = value;
            }
        }
        public int CurrentStage
        {
            get
            {
                return _currentStage;
            }
            set
            {
                _currentStage = value;
            }
        }
        public LorleNo.UserVariables mUV
        {
            get { return iUV; }
            set { iUV = value; }
        }
        public SYMETRODetail Salutation
		{
			get
			{
				return salutation;
			}
			set
			{
				salutation = value;
			}
		}
		public SYMETRODetail Forename
		{
			get
			{
				return forename;
			}
			set
			{
				forename = value;
			}
		}
		public SYMETRODetail Surname
		{
			get
			{
				return surname;
			}
			set
			{
				surname = value;
			}
		}
		public string JobTitle
		{
			get
			{
				return jobtitle;
			}
			set
			{
				jobtitle = value;
			}
		}
		public string Email
		{
			get
			{
				return email;
			}
			set
			{
				email = value;
			}
		}
        public string UndeliverableEmail
        {
            get
            {
                return undeliverableEmail;
            }
            set
            {
                undeliverableEmail = value;
            }
        }
		public SYMETRODetail SchoolName
		{
			get
			{
				return schoolName;
			}
			set
			{
				schoolName = value;
			}
		}
		public SYMETRODetail Address1
		{
			get
			{
				return address1;
			}
			set
			{
				address1 = value;
			}
		}
		public SYMETRODetail Address2
		{
			get
			{
				return address2;
			}
			set
			{
				address2 = value;
			}
		}
		public SYMETRODetail Address3
		{
			get
			{
				return address3;
			}
			set
			{
				address3 = value;
			}
		}
		public SYMETRODetail Address4
		{
			get
			{
				return address4;
			}
			set
			{
				address4 = value;
			}
		}
		public SYMETRODetail Postcode
		{
			get
			{
				return postcode;
			}
			set
			{
				postcode = value;
			}
		}
		public string PhoneNumber
		{
			get
			{
				return phoneNo;
			}
			set
			{
				phoneNo = value;
			}
		}
		public SYMETRODetail LEANumber
		{
			get
			{
				return leaNo;
			}
			set
			{
				leaNo = value;
			}
		}
		public string PurchaseOrderNumber
		{
			get
			{
				return purchOrdNo;
			}
			set
			{
				purchOrdNo = value;
			}
		}
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}
		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}
		public bool SYMETRO
		{
			get
			{
				return symetro;
			}
			set
			{
				symetro = value;
			}
		}
		public bool PAYG
		{
			get
			{
				return payg;
			}
			set
			{
				payg = value;
			}
		}
		public bool FreeTrial
		{
			get
			{
				return freeTrial;
			}
			set
			{
				freeTrial = value;
			}
		}
		public bool Multiuser
		{
			get
			{
				return multiuser;
			}
			set
			{
				multiuser = value;
			}
		}

		public bool IsLEARequired
		{
			get
			{
                // Any setting value other than exactly "0" makes the LEA number required.
                if (iUV.appSettings.GetValue("LEARequired") == "0")
                {
					return false;
				}
				return true;
			}
		}
		
		public string SubscriptionDescription
		{
			get
			{
				// PAYG ignores the multiuser flag and the roll number. Otherwise, multiuser true
				// with a roll of "450" gives "Annual Subscription, Premium (450)".
				if (payg)
				{
					return "Pay As You Go Subscription";
				}
				else
				{
					string desc = "Annual Subscription, ";
					if (multiuser)
						desc += "Premium ";
					else
						desc += "Standard ";

					// If NumberOnRoll was set to null, the null-conditional yields null, which
					// concatenates as nothing and leaves "()".
					desc += "(" + numberOnRoll?.ToString() + ")";
					return desc;
				}
			}
		}

		public ProductDetails SubscriptionDetails
		{
			get
			{
				return _subscriptionDetails;
			}
			set
			{
				_subscriptionDetails = value;
			}
		}

		public ProductDetails SMSBundleDetails
		{
			get
			{
				return _smsBundleDetails;
			}
			set
			{
				_smsBundleDetails = value;
			}
		}

		public string Subtotal
		{
			get
			{
				// Also refreshes subtotalD, which VAT and Total reuse. Prices 100.00 and 20.00
				// give 120.00, formatted with the current culture's currency format.
				subtotalD = SubscriptionDetails.Price + SMSBundleDetails.Price;
				subtotal = String.Format("{0:C}", subtotalD);
				return subtotal;
			}
		}
		public string Total
		{
			get
			{
				// Uses the cached subtotalD and vatD without recomputing them, so Subtotal and
				// then VAT must be read first. With 120.00 and 24.00 the total is 144.00.
				totalD = subtotalD + vatD;
				total =  String.Format("{0:C}", totalD);
				return total;
			}
		}
		public string VAT
		{
			get
			{
                // Multiplies the subtotal cached by the last Subtotal read, not a fresh sum. A
                // subtotal of 120.00 and a factor of 0.2 give 24.00.
                vatD = subtotalD * (decimal)SubscriptionDetails.VATApplicable;
                vat = String.Format("{0:C}", vatD);
				return vat;
			}
		}

		public string PDFPath
		{
			get
			{
				return pdfPath;
			}
			set
			{
				pdfPath = value;
			}
		}

		public Stack PrevFormStack
		{
			get
			{
				return prevFormStack;
			}
			set
			{
				prevFormStack = value;
			}
		}

		public Stack NextFormStack
		{
			get
			{
				return nextFormStack;
			}
			set
			{
				nextFormStack = value;
			}
		}

		public SYMETRODetail NumberOnRoll
		{
			get
			{
				return numberOnRoll;
			}
			set
			{
				numberOnRoll = value;
			}
		}

        public bool IsSYMETROInstalled
        {
            get
            {
                // Only the key's presence counts; its value is ignored.
                if(iUV.appSettings.KeyExists("SYMETROInstalled")) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        public bool IsSIMSworking
        {
            get
            {
                // Only the exact string "1" counts as working.
                if (iUV.appSettings.GetValue("SYMETROWorking") == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsSYMETROInstalledAndWorking
        {
            get
            {
                // Both settings checks must pass; GetSchoolDetails uses this to choose the
                // subscription type.
                if (IsSIMSworking == true && IsSYMETROInstalled == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

		#region Constructors and destructors.

		public RegistrationDetails(LorleNo.UserVariables userVars)
		{
            // Stores the reference without validating it; see the note on iUV.
            iUV = userVars;
		}

		#endregion
		private decimal ToDecimal(string Value)
		{
			if(Value.Length == 0)
				return decimal.Zero;
			return decimal.Parse(Value.Replace(" ", ""), System.Globalization.NumberStyles.AllowDecimalPoint 
				| System.Globalization.NumberStyles.AllowThousands 
				| System.Globalization.NumberStyles.AllowCurrencySymbol);
		}

		public bool SubscriptionHasChanged
		{
			get
			{
				return subsHasChanged;			
			}
			set
			{
				subsHasChanged = value;
			}
		}

		
		#region Conversion methods
		/// <summary>
		/// Builds one "wildcards" table that both the XML and PDF output use: one row per field,
		/// with its display name, value, placeholder and whether the value came from SYMETRO. The row
		/// order here is the order written out.
		/// </summary>
		public System.Data.DataSet ToDataSet()
		{
			// The table is rebuilt on every call, so it reflects the field values at that moment.
			DataTable wildcards = new DataTable("wildcards");

			wildcards.Columns.Add(new DataColumn("name", System.Type.GetType("System.String")));
			wildcards.Columns.Add(new DataColumn("value", System.Type.GetType("System.String")));
			wildcards.Columns.Add(new DataColumn("wildcard", System.Type.GetType("System.String")));
			// The fromSYMETRO column lets output tell prefilled values from typed ones. Rows
			// without a SYMETRODetail source always write false.
			wildcards.Columns.Add(new DataColumn("fromSYMETRO", System.Type.GetType("System.Boolean")));

			DataRow row = wildcards.NewRow();
			row["name"] = "Salutation";
			row["value"] = (object)salutation;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);
				
			row = wildcards.NewRow();
			row["name"] = "Name";
			row["value"] = (object)forename;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Surname";
			row["value"] = (object)surname;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Job Title";
			row["value"] = jobtitle;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Email";
			row["value"] = email;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

            row = wildcards.NewRow();
            row["name"] = "Undeliverable Email";
            row["value"] = undeliverableEmail;
            row["wildcard"] = NameToWildCard(row["name"].ToString());
            row["fromSYMETRO"] = false;
            wildcards.Rows.Add(row);

			row = wildcards.NewRow();
            row["name"] = "School Name";
            row["value"] = (object)schoolName.Data;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = schoolName.IsFromSYMETRO;
			wildcards.Rows.Add(row);

            

			row = wildcards.NewRow();
            row["name"] = "Addr1";
            row["value"] = (object)address1.Data;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = address1.IsFromSYMETRO;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
            row["name"] = "Addr2";
            row["value"] = (object)address2.Data;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = address2.IsFromSYMETRO;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
            row["name"] = "Addr3";
            row["value"] = (object)address3.Data;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = address3.IsFromSYMETRO;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
            row["name"] = "Addr4";
            row["value"] = (object)address4.Data;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = address4.IsFromSYMETRO;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
            row["name"] = "Post Code";
            row["value"] = (object)postcode.Data;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = postcode.IsFromSYMETRO;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Phone";
			row["value"] = phoneNo;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
            row["name"] = "LEA Number";
            row["value"] = (object)leaNo.Data;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = leaNo.IsFromSYMETRO;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Purchase Order Number";
			row["value"] = purchOrdNo;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);
            
			row = wildcards.NewRow();
			row["name"] = "Username";
			row["value"] = userName;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);
            
			row = wildcards.NewRow();
			row["name"] = "Is SYMETRO Installed?";
			// Booleans are written as the words "Yes" or "No" rather than as true or false.
			row["value"] = symetro ? "Yes" : "No";
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Is Pay As You Go?";
			row["value"] = payg ? "Yes" : "No";
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);
            
			row = wildcards.NewRow();
			row["name"] = "Multiuser License?";
			row["value"] = multiuser ? "Yes" : "No";
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);
            
			row = wildcards.NewRow();
            row["name"] = "Number on Roll";

            row["value"] = (object)numberOnRoll.Data;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = numberOnRoll.IsFromSYMETRO;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "SMS Bundle";
			// The SMS and subscription rows read the current ProductDetails objects each time the
			// table is built.
			row["value"] = SMSBundleDetails.Description;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "SMS Price";
			row["value"] = SMSBundleDetails.GetSterlingPrice;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Subs Description";
			row["value"] = SubscriptionDescription;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);
            
			row = wildcards.NewRow();
			row["name"] = "Subs Price";
			row["value"] = SubscriptionDetails.GetSterlingPrice;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);
            
			// The Subtotal, VAT and Total rows copy cached strings, which are empty unless those
			// getters were read in that order beforehand.
			row = wildcards.NewRow();
			row["name"] = "Subtotal";
			row["value"] = subtotal;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

            row = wildcards.NewRow();
            row["name"] = "VAT";
            row["value"] = vat;
            row["wildcard"] = NameToWildCard(row["name"].ToString());
            row["fromSYMETRO"] = false;
            wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Total";
			row["value"] = total;
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);

			row = wildcards.NewRow();
			row["name"] = "Date";
			// Today's date in the current culture's short date format, taken when the table is
			// built.
			row["value"] = System.DateTime.Today.Date.ToShortDateString();
			row["wildcard"] = NameToWildCard(row["name"].ToString());
			row["fromSYMETRO"] = false;
			wildcards.Rows.Add(row);
			
			// The DataSet name becomes the root element when written as XML, with one "wildcards"
			// element per row.
			DataSet ds = new DataSet("Talvenia");
			ds.Tables.Add(wildcards);

			return ds;
		}

		private string NameToWildCard(string recName)
		{
			// Spaces are removed, the name is uppercased and cut to six characters. "Purchase
			// Order Number" becomes "$PURCHA$", while "VAT" stays whole as "$VAT$". Row names
			// therefore must differ within their first six non-space characters to get distinct
			// placeholders.
			recName = recName.Replace(" ", "").ToUpper();
			if (recName.Length >= 6)
				recName = recName.Substring(0,6);
			return "$" + recName + "$";
		}

		public void ToXMLFile(string path)
		{
			pdfPath = path;
			System.Data.DataSet ds = ToDataSet();

			// WriteXml with a path writes the data only, without a schema, and overwrites an
			// existing file.
			ds.WriteXml(path);
		}

		public void ToPDFFile(string rtfTemplatePath, string pdfPath)
		{
            // The parameter pdfPath shadows the field, so this call leaves the PDFPath property
            // unchanged. The table passed in is built fresh by ToDataSet.
            Talvenia.Rtf2Pdf.PdfMaker pdf = new Talvenia.Rtf2Pdf.PdfMaker(rtfTemplatePath, pdfPath, ToDataSet());
			
			pdf.CreatePDFFromTemplate();
		}

		#endregion

		/// <summary>
		/// Fills school, roll and address fields from the SYMETRO cache and returns false on any
		/// exception. Fields assigned before the failure keep their new values, so a false result
		/// can leave the details partly filled. Address parts are appended to whatever Data already
		/// holds, so a second call repeats them.
		/// </summary>
		public bool GetSYMETRODetailsFromSYMETRO()
		{
			try
			{
                // The two cache values are concatenated as text, so "123" and "4567" give
                // "1234567". GetSchoolDetails later parses this as one number.
                LEANumber.Data =
                    global::SYMETRO.Entities.Cache.CurrentSchool.LEANumber +
                    global::SYMETRO.Entities.Cache.CurrentSchool.SchoolNumber;

                // Flags are only ever set to true here, never cleared, so an empty result leaves
                // any earlier flag as it was.
                if (LEANumber.Data.Trim() != "")
                    LEANumber.IsFromSYMETRO = true;

                SchoolName.Data = global::SYMETRO.Entities.Cache.CurrentSchool.SchoolName;
                if (SchoolName.Data.Trim() != "")
                    SchoolName.IsFromSYMETRO = true;

                SYMETRO.Processes.StudentBrowseProcess process = new SYMETRO.Processes.StudentBrowseProcess();
                // Counts the current students returned with every other filter set to its "any"
                // value, as of now. Count.ToString() is never empty, even "0", so the roll is
                // always flagged once this line succeeds.
                NumberOnRoll.Data = process.GetStudents(
                    global::SYMETRO.Processes.StudentBrowseProcess.RegistrationStatus.Current,
                    global::SYMETRO.Entities.Cache.WildcardAny,
                    global::SYMETRO.Entities.Cache.WildcardAny,
                    process.RegistrationGroupAny.Code,
                    process.YearGroupAny.Code,
                    process.HouseAny.Code,
                    process.TierAny.Code,
                    System.DateTime.Now,
                    false).Count.ToString();

                if (NumberOnRoll.Data.Trim() != "")
                    NumberOnRoll.IsFromSYMETRO = true;

                SYMETRO.Processes.MaintainHomeSchool processHomeSchool = new SYMETRO.Processes.MaintainHomeSchool();

                processHomeSchool.Load(global::SYMETRO.Entities.Cache.CurrentSchool.SchoolId, false,
                    "SCH:HOME");
                // Only the main site's address is used for the address lines.
                Address address = processHomeSchool.HomeSchool.SchoolSites.MainSite.SiteAddress;

                // Each address part is used only when it is neither null nor empty, so missing
                // parts leave the earlier Data untouched.
                if ((address.Postcode != null) && (address.Postcode != ""))
                {
                    this.Postcode.Data = address.Postcode;
                    this.Postcode.IsFromSYMETRO = true;
                }
                if ((address.Apartment != null) && (address.Apartment != ""))
                {
                    this.Address1.Data = address.Apartment;
                    this.Address1.IsFromSYMETRO = true;
                }
                if ((address.HouseName != null) && (address.HouseName != ""))
                {
                    // A comma separator is added only when Address1 already holds text, which
                    // avoids a leading ", ".
                    if (this.Address1.Data.Length > 0)
                        this.Address1.Data += ", ";
                    this.Address1.Data += address.HouseName;
                    this.Address1.IsFromSYMETRO = true;
                }
                // Apartment "Flat 2", house name "Oak House", number "12" and street "High St"
                // give Address1 "Flat 2, Oak House" and Address2 "12 High St".
                string housenameAndNo = "";
                if ((address.HouseNumber != null) && (address.HouseNumber != ""))
                {
                    housenameAndNo = address.HouseNumber;
                }
                if ((address.Street != null) && (address.Street != ""))
                {
                    if (housenameAndNo.Length > 0)
                        housenameAndNo += " ";
                    housenameAndNo += address.Street;
                }
                // The house number and street go into Address1 only when neither the apartment nor
                // the house name was found. Otherwise they go into Address2. Either line is marked
                // as from SYMETRO even when the number and street are both empty.
                if (!this.Address1.IsFromSYMETRO)
                {
                    this.Address1.Data = housenameAndNo;
                    this.Address1.IsFromSYMETRO = true;
                }
                else
                {
                    this.Address2.Data = housenameAndNo;
                    this.Address2.IsFromSYMETRO = true;
                }

                if ((address.District != null) && (address.District != ""))
                {
                    this.Address3.Data = address.District;
                    this.Address3.IsFromSYMETRO = true;
                }
                if ((address.Town != null) && (address.Town != ""))
                {
                    // District and town share Address3, joined by ", " when both are present.
                    if (this.Address3.Data.Length > 0)
                        this.Address3.Data += ", ";
                    this.Address3.Data += address.Town;
                    this.Address3.IsFromSYMETRO = true;
                }

                if ((address.County != null) && (address.County != ""))
                {
                    this.Address4.Data = address.County;
                    this.Address4.IsFromSYMETRO = true;
                }
                // A null Country is skipped. Otherwise its ToString text is appended to any county
                // already in Address4.
                if (address.Country != null && address.Country.ExternalCode != "GBR") // don't show if in UK
                {
                    if (this.Address4.Data.Length > 0)
                        this.Address4.Data += ", ";
                    this.Address4.Data += address.Country?.ToString();
                    this.Address4.IsFromSYMETRO = true;
                }
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public SchoolUserDetails GetUserDetails
		{
			get
			{
				// A new object is built on each read, copying the current values.
				SchoolUserDetails userDetails = new SchoolUserDetails();
				userDetails.EmailAddres = Email;
				userDetails.Forename = Forename.Data;
				userDetails.JobTitle = JobTitle;
                userDetails.Password = Password;
				userDetails.Surname = Surname.Data;
				userDetails.Salutation = Salutation.Data;
                userDetails.UserName = UserName;
				return userDetails;
			}
		}

		public SchoolDetails GetSchoolDetails
		{
			get
			{
				SchoolDetails schoolDetails = new SchoolDetails();
                schoolDetails.Address1 = Address1.Data;
                schoolDetails.Address2 = Address2.Data;
                schoolDetails.Address3 = Address3.Data;
                schoolDetails.Address4 = Address4.Data;
                schoolDetails.PostCode = Postcode.Data;
				schoolDetails.Phone = PhoneNumber;
                schoolDetails.BillContactEmail = Email;
                schoolDetails.BillContactForename = Forename.Data;
                schoolDetails.BillContactSurname = Surname.Data;
                schoolDetails.BillContactTitle = Salutation.Data;
                schoolDetails.BillContactPhone = PhoneNumber;
                // Convert.ToInt64 throws a FormatException for an empty or non-numeric LEA string,
                // so "1234567" works but "" does not. The roll number below has the same rule with
                // Convert.ToInt32.
                schoolDetails.LEAID = Convert.ToInt64(LEANumber.Data);
                schoolDetails.NumberOnRoll = Convert.ToInt32(NumberOnRoll.Data);
                schoolDetails.SchoolName = SchoolName.Data;
                schoolDetails.SchoolAttendEmail = UndeliverableEmail;
                // Both the attendance and forwarding addresses get the same undeliverable email
                // value.
                schoolDetails.SchoolForwardEmail = undeliverableEmail;

                // Premium requires multiuser with both PAYG and free trial off; every other mix
                // falls back to Standard.
                if (Multiuser == true && PAYG == false && FreeTrial == false)
                    schoolDetails.ProductTypeID = 3; //Premium
                else
                    schoolDetails.ProductTypeID = 2; //Standard


                // Build ID based on PAYG, FREETRIAL, IsSYMETROInstalled
                if (FreeTrial == true && IsSYMETROInstalledAndWorking == true)
                {
                    // FreeTrial is tested before PAYG, so a free trial that also has PAYG set
                    // still gets 6 or 7. Because the installed-and-working test is a bool, the
                    // last two branches cover every remaining case, so an ID is always assigned.
                    schoolDetails.SubscriptionTypeID = 6;
                }
                else if (FreeTrial == true && IsSYMETROInstalledAndWorking == false)
                {
                    schoolDetails.SubscriptionTypeID = 7;
                }
                else if (PAYG == true && IsSYMETROInstalledAndWorking == true)
                {
                    schoolDetails.SubscriptionTypeID = 2;
                }
                else if (PAYG == true && IsSYMETROInstalledAndWorking == false)
                {
                    schoolDetails.SubscriptionTypeID = 4;
                }
                else if (PAYG == false && IsSYMETROInstalledAndWorking == true)
                {
                    schoolDetails.SubscriptionTypeID = 1;
                }
                else if (PAYG == false && IsSYMETROInstalledAndWorking == false)
                {
                    schoolDetails.SubscriptionTypeID = 5;
                }

				return schoolDetails;
			}
		}

		public SelfServiceSchoolRegistrationDetails GetRegistrationDetailsForOrder
		{
			get
			{
				// Reading this runs GetSchoolDetails, so it throws whenever the LEA or roll
				// conversion fails.
				SelfServiceSchoolRegistrationDetails details = new SelfServiceSchoolRegistrationDetails();
				details.PurchaseOrderNumber = purchOrdNo;
				details.School = GetSchoolDetails;
				// Only the SMS bundle's product ID is sent with the order; the subscription choice
				// travels through the school details' type IDs.
				details.SMSBundleProductID = SMSBundleDetails.ProductID;
				details.User = GetUserDetails;
				return details;
			}
		}
	}

	/// <summary>
	/// A form value paired with a flag telling whether it was filled from SYMETRO. Data starts as an
	/// empty string unless a constructor supplies another value.
	/// </summary>
	public class SYMETRODetail
	{
        /// <summary>
        /// Backing field for IsFromSYMETRO; false unless a constructor or setter says otherwise.
        /// </summary>
        private bool SIMSflag;

		public string Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}
        public bool IsFromSYMETRO
        {
            get
            {
                return SIMSflag;
            }
            set
            {
                SIMSflag = value;
            }
        }

        private string data = "";

        /// <summary>
        /// Lets a caller create an already-flagged value in one step, for example new
        /// SYMETRODetail("450", true).
        /// </summary>
        public SYMETRODetail(string dData, bool fromSYMETRO)
		{
            data = dData;
            SIMSflag = fromSYMETRO;
		}
        public SYMETRODetail(string dData)
        {
            data = dData;
            SIMSflag = false;
        }
        public SYMETRODetail()
        {
            data = "";
            SIMSflag = false;
        }

		/// <summary>
		/// Returns only the text, without the SYMETRO flag, so string joins such as
		/// SubscriptionDescription show just the value.
		/// </summary>
		public override string ToString()
		{
			return data;
		}
	}
}
