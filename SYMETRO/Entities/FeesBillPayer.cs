/*
 * Holds a fees bill payer and the records loaded around it as one editable object: the payer
 * summary, linked students, bank accounts, charge lines, transactions, instalments, standing
 * orders, contacts, linked communications, special arrangements and user-defined values. Populate
 * builds these from a DataTableCollection whose tables are read by fixed index, then
 * ClearChangeFlags marks everything unchanged so that later edits show up in Changed. A single
 * student is also held as a separate object for the detail screen. Populate copies the matching
 * collection entry into it, and Valid copies it back before validating. GetOSBalance and
 * SetInstalmentValues compute money figures from the loaded charge lines, transactions and
 * instalments.
 */
using System;
using System.Data;

using SYMETRO.Entities.Admissions;

namespace SYMETRO.Entities
{
	public class FeesBillPayer : IIDEntity
	{
		#region Table number constants
		/// <summary>
		/// Positions of the result tables inside the DataTableCollection passed to Populate. Each
		/// constant is the index of one table, so these must match the order in which the tables
		/// arrive.
		/// </summary>
		private const int TABLE_BILL_PAYER		   = 0;
		private const int TABLE_PAYER_BANKS		   = 1;
		private const int TABLE_PAYER_STUDENT	   = 2;
		private const int TABLE_PAYER_STUDENT_BILLS	= 3;
		private const int TABLE_PAYER_STUDENT_BILLS_NOTES	= 4;
		private const int TABLE_PAYER_STUDENT_TRANSACTIONS	= 5;
		private const int TABLE_PAYER_STUDENT_CREDITS	   = 6;
		private const int TABLE_PAYER_STUDENT_DISPUTE_BILL = 7;
		private const int TABLE_STUD_CONTACT_EMAIL = 7;
		private const int TABLE_STUD_CONTACT_TELEPHONE = 8;
		private const int TABLE_STUD_CONTACT_RESIDENCE = 9;
		private const int TABLE_STUD_CONTACT_ADDRESS = 10;
		private const int TABLE_PAYER_STUDENT_DD  = 11;
		private const int TABLE_INSTALMENT_DATES  = 12;
		/// <summary>
		/// Indexes 13 to 17 are read only by the optional sections of Populate: standing orders,
		/// linked communications, cancelled bills, special arrangements and user-defined values.
		/// </summary>
		private int TABLE_PAYER_STUDENT_STANDORDER = 13;
		private int TABLE_COMMUNICATIONS_DETAILS = 14;
		private static int TABLE_CANCELLED_BILLS   = 15;
		private static int TABLE_SPL_ARRANGEMENTS  = 16;
		private static int TABLE_UDF = 17;

		#endregion

		/// <summary>
		/// Text used by ToCommunicationLinkedEntity. FEES_COMMUNICATION is a prefix that is joined
		/// directly to the payer's legal full name.
		/// </summary>
		private const string FEES                  = "FEES";
		private const string FEES_BILL_PAYER       = "FEES BILL PAYER";
		private const string FEES_COMMUNICATION    = "Fees Communication for ";

		// private attributes.
		private ValidationErrors		errors = new ValidationErrors();
		private IntegerAttribute		personId = new IntegerAttribute(0, int.MaxValue);
		/// <summary>
		/// Filter and display values for the screen. clearFlagsForDisplayControls clears the flags
		/// on the dates, term, students and payment type at the start of Changed, so edits to these
		/// alone are not counted as changes there.
		/// </summary>
		private EntityAttribute			students = new EntityAttribute();
		private EntityAttribute			typeOfBill = new EntityAttribute();
		private EntityAttribute			term = new EntityAttribute();
		private DateAttribute			billFromDate = new DateAttribute();
		private DateAttribute			billToDate = new DateAttribute();
		private EntityAttribute			typeOfTransaction = new EntityAttribute();
		private DateAttribute			transFromDate = new DateAttribute();
		private DateAttribute			transToDate = new DateAttribute();
		private EntityAttribute			paymentType = new EntityAttribute();
		private EntityAttribute			relationship = new EntityAttribute();
		private EntityAttribute			defaultFrequency = new EntityAttribute();
		/// <summary>
		/// Replaced with a fresh collection on each Populate and checked by Changed.
		/// </summary>
		private CommunicationSummaries  m_LinkedCommunications = new CommunicationSummaries();

		// properties.
		public ValidationErrors Errors
		{
			// Filled by Valid, which clears it before each run. The list can therefore hold errors
			// from the last validation only.
			get {return errors;}
			set{errors= value;}
		}

		public UDFValues UDFValues
		{
			get{ return udfValues; }
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public IntegerAttribute PersonIDAttribute
		{
			get{return personId;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public EntityAttribute StudentsAttribute
		{
			get{return students;}
		}


		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public EntityAttribute TypeOfBillAttribute
		{
			get{return typeOfBill;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public EntityAttribute TermAttribute
		{
			get{return term;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public DateAttribute BillFromDateAttribute
		{
			get{return billFromDate;}
			set{billFromDate = value;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public DateAttribute BillToDateAttribute
		{
			get{return billToDate;}
			set{billToDate = value;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public EntityAttribute TypeOfTransactionAttribute
		{
			get{return typeOfTransaction;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public DateAttribute TransFromDateAttribute
		{
			get{return transFromDate;}
			set{transFromDate = value;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public DateAttribute TransToDateAttribute
		{
			get{return transToDate;}
			set{transToDate = value;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public EntityAttribute PaymentTypeAttribute
		{
			get{return paymentType;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public EntityAttribute RelationshipAttribute
		{
			get{return relationship;}
		}

		/// <summary>
		/// Exposes the attribute for editing purposes.
		/// </summary>
		public EntityAttribute DefaultFrequencyAttribute
		{
			get{return defaultFrequency;}
		}

		public int PersonID
		{
			get{return personId.Value;}
		}

		public FeesBillPayerSummary BillPayer
		{
			get{return billPayer;}
		}

		public FeesBillPayerStudents BillPayerStudents
		{
			get{return billPayerStudents;}
		}

		public FeesApplyChargeBillLines ApplyChargeBillLines
		{
			get{return applyChargeBillLines;}
		}

		/// <summary>
		/// Loaded from the cancelled-bills table, index 15. It is not part of the balance or change
		/// checks in this class.
		/// </summary>
		public FeesApplyChargeBillLines CancelledChargeBillLines
		{
			get{return cancelledChargeBillLines;}
		}

		public FeesTransactions DisputedTransactions
		{
			get{return disputedTransactions;}
		}

		public FeesPayerBankAccounts PayerBankAccounts
		{
			get{return payerBankAccounts;}
			set{payerBankAccounts = value;}
		}

		public FeesStandingOrderSummarys StandingOrderSummarys
		{
			get{return standingOrderSummarys;}
		}

		public FeesDirectDebitPaymentSchedules DirectDebitPaymentSchedules
		{
			get{return directDebitPaymentSchedules;}
		}

		public FeesBillNotesSummarys BillNotesSummarys
		{
			get{return billNotesSummarys;}
		}

		public FeesTransactions Transactions
		{
			get{return transactions;}
		}

		public FeesDebitCreditTransactionLinks TransactionLinks
		{
			get{return transactionLinks;}
		}

		public PersonAddressCollection BillPayerAddressCollection
		{
			get{return billPayerAddressCollection;}
			set{billPayerAddressCollection = value;}
		}

		public FeesBillPayerStudent FeesBillPayerStudent
		{
			get{return billPayerStudent;}
		}

		public FeesInstalments Instalments{
			// Loaded from the direct-debit tables only when FeesCache.USE_DIRECT_DEBITS is on;
			// otherwise it holds an empty collection. SetInstalmentValues recalculates amounts in
			// this collection in place.
			get{ return insatlments; }
			set{ insatlments = value; }
		}

		public FeesScheduleCollectionDates InstalmentDates{
			get{ return insatlmentDates; }
			set{ insatlmentDates = value; }
		}

		// Holds reference to instalment collection 
		private FeesInstalments insatlments;
		// Holds reference to instalment start dates for an instalment order 
		private FeesScheduleCollectionDates	insatlmentDates;


		public Admissions.CommunicationSummaries LinkedCommunications
		{
			get
			{
				return m_LinkedCommunications;
			}
			set
			{
				m_LinkedCommunications = value;
			}
		}
		
		private FeesSpecialArrangements specialArrangements;
		
		public FeesSpecialArrangements SpecialArrangements
		{
			get{ return specialArrangements; }
			set{ specialArrangements = value; }
		}

		/// <summary>
		/// Cleared and reloaded by Populate, and included in the validation, change detection and
		/// undo of this object.
		/// </summary>
		protected UDFValues udfValues = new UDFValues();

		// Holds reference to bill payer summary.
		private FeesBillPayerSummary billPayer;
		
		// Holds reference to bill payer students
		private FeesBillPayerStudents billPayerStudents;
		
		// Holds reference to single bill payer student
		private FeesBillPayerStudent billPayerStudent;

		// Holds reference to charge lines
		private FeesApplyChargeBillLines applyChargeBillLines;

		// Holds reference to cancelled charge lines
		private FeesApplyChargeBillLines cancelledChargeBillLines;

		// Holds reference to disputed transactions lines
		private FeesTransactions disputedTransactions;

		// Holds reference to payer bank accounts
		private FeesPayerBankAccounts payerBankAccounts;

		// Holds reference to standing order summaries
		private FeesStandingOrderSummarys standingOrderSummarys;

		// Holds reference to direct debit payment schedules
		private FeesDirectDebitPaymentSchedules directDebitPaymentSchedules;

		// Holds reference to bill notes summaries
		private FeesBillNotesSummarys billNotesSummarys;

		// Holds reference to transactions
		private FeesTransactions transactions;
		
		// Holds reference to debit/credit transaction links
		private FeesDebitCreditTransactionLinks transactionLinks;

		// Holds reference to communication details.
		protected Communication communication = new Communication(InformationDomainEnum.FEES);

		// Holds reference to contact addresses collection
		private PersonAddressCollection billPayerAddressCollection;

		/// <summary>
		/// Populate replaces this with one built from the email and telephone tables, while Assign
		/// appends to the existing one.
		/// </summary>
		public Communication Communication
		{
			get{ return communication; }
			set { communication = value; }
		}

		/// <summary>
		/// Every child collection is created empty here so that none is null before the first
		/// Populate. ClearChangeFlags, Changed and UndoChanges dereference them without checks, so
		/// they must exist.
		/// </summary>
		public FeesBillPayer()
		{
			billPayer = new FeesBillPayerSummary();
			
			billPayerStudent = new FeesBillPayerStudent();
			
			billPayerStudents = new FeesBillPayerStudents();

			applyChargeBillLines = new FeesApplyChargeBillLines( default(InformationDomainEnum) );
			cancelledChargeBillLines = new FeesApplyChargeBillLines( default(InformationDomainEnum) );
			disputedTransactions = new FeesTransactions(default(InformationDomainEnum));
			payerBankAccounts = new FeesPayerBankAccounts();
			standingOrderSummarys = new FeesStandingOrderSummarys();
			directDebitPaymentSchedules = new FeesDirectDebitPaymentSchedules();
			billNotesSummarys = new FeesBillNotesSummarys();
			transactions = new FeesTransactions(default(InformationDomainEnum));
			transactionLinks = new FeesDebitCreditTransactionLinks();
			communication = new Communication(InformationDomainEnum.FEES);
			billPayerAddressCollection = new PersonAddressCollection();
			insatlments = new FeesInstalments(default(InformationDomainEnum));
			insatlmentDates = new FeesScheduleCollectionDates(default(InformationDomainEnum));
			m_LinkedCommunications = new CommunicationSummaries();
			specialArrangements = new FeesSpecialArrangements(default(InformationDomainEnum));

			// The transaction date range defaults to today through today, and the bill date range
			// starts with no value.
			if (transFromDate.IsNull)
			{
				transFromDate.Value = System.DateTime.Today;
			}
			transToDate.Value = System.DateTime.Today;
			billFromDate.IsNull = true;
			billToDate.IsNull = true;

			// populate user defined field lookups (static)
			SYMETRO.Processes.UDFCache.Populate();
			// ID is read through the billPayer summary created above, so billPayer must exist
			// before this call.
			this.UDFValues.Populate(UDFSubEntityType.FEE_BILL_PAYER_CODE, this.ID);

			// Clear change flags to ensure no changes detected.
			ClearChangeFlags();
		}

		/// <summary>
		/// The summary and the student collection are assigned, and the single student is rebuilt
		/// only when the source has one. Emails, phones, addresses and bank accounts are added onto
		/// this object's existing collections rather than replacing them, so calling this twice
		/// adds those items twice. Charge lines, transactions and instalments are not copied.
		/// </summary>
		public virtual void Assign(FeesBillPayer copyThis)
		{		
			this.billPayer.Assign(copyThis.billPayer);
			this.billPayerStudents.AssignBillPayerStudentCollection(copyThis.billPayerStudents);
			if (copyThis.billPayerStudent != null)
			{
				this.billPayerStudent = new FeesBillPayerStudent();
				this.billPayerStudent.Assign(copyThis.billPayerStudent);
			}
			// The status is taken from the source summary after the Assign call above.
			this.billPayer.Status = copyThis.billPayer.Status;
			
			foreach (EMail email in copyThis.Communication.Emails.Value)
			{
				communication.Emails.Add(email);
			}
			foreach(Telephone tel in copyThis.Communication.Phones.Value)
			{
				communication.Phones.Add(tel);
			}
			foreach(PersonAddress add in copyThis.billPayerAddressCollection)
			{
				this.billPayerAddressCollection.Add(add);
			}
			foreach(FeesPayerBankAccount pba in copyThis.payerBankAccounts.Value)
			{
				this.payerBankAccounts.Add(pba);
			}
		}

		public void Populate(DataTableCollection dtc)
		{
			// An empty bill payer table means there is no payer. The else branch then resets every
			// member to an empty instance, so callers never see data left over from an earlier
			// load.
			if(dtc[TABLE_BILL_PAYER].Rows.Count > 0)
			{
                // Cleared first so that user-defined values from an earlier load do not survive
                // when this load has no user-defined value rows.
                this.udfValues.Clear();
				billPayer = new FeesBillPayerSummary(dtc[TABLE_BILL_PAYER].Rows[0]);
				payerBankAccounts = new FeesPayerBankAccounts(dtc[TABLE_PAYER_BANKS]);
				// Copies are added because a DataTable that already belongs to a DataSet cannot be
				// added to another one. The order of adding sets the new indexes: students become
				// 0, transactions 1 and bills 2. That is why Tables[2] below is the bills table.
				DataSet billAndStudents = new DataSet();
				billAndStudents.Tables.Add(dtc[TABLE_PAYER_STUDENT].Copy());
				billAndStudents.Tables.Add(dtc[TABLE_PAYER_STUDENT_TRANSACTIONS].Copy());
				billAndStudents.Tables.Add(dtc[TABLE_PAYER_STUDENT_BILLS].Copy());
				FeesChargeableStudents chargeableStudents = new FeesChargeableStudents();
				chargeableStudents.Populate(billAndStudents.Tables[2]);
				// The chargeable students built from the bills table are passed on so that the
				// students and the charge lines below are linked to the same set.
				billPayerStudents.PopulateForFeesStudentDetailUI(billAndStudents, FeesBillPayerStudentEnum.BillPayer, payerBankAccounts, chargeableStudents);

				applyChargeBillLines = new FeesApplyChargeBillLines( default(InformationDomainEnum) );
				applyChargeBillLines.PopulateForFeesStudentDetailUI( dtc[TABLE_PAYER_STUDENT_BILLS], chargeableStudents);

				cancelledChargeBillLines = new FeesApplyChargeBillLines( default(InformationDomainEnum), dtc[TABLE_CANCELLED_BILLS] );
				transactions = new FeesTransactions(default(InformationDomainEnum), dtc[TABLE_PAYER_STUDENT_TRANSACTIONS]);
				transactionLinks = new FeesDebitCreditTransactionLinks(dtc[TABLE_PAYER_STUDENT_CREDITS]);
				billNotesSummarys = new FeesBillNotesSummarys(dtc[TABLE_PAYER_STUDENT_BILLS_NOTES]);
				communication = new Communication(InformationDomainEnum.FEES, dtc[TABLE_STUD_CONTACT_EMAIL], dtc[TABLE_STUD_CONTACT_TELEPHONE]);
				billPayerAddressCollection.Load(dtc[TABLE_STUD_CONTACT_RESIDENCE], dtc[TABLE_STUD_CONTACT_ADDRESS], PersonType.FEES_BILLPAYER);
				// Instalments and their collection dates are loaded only when direct debits are
				// enabled in FeesCache. Otherwise they get empty collections, which keeps Changed,
				// ClearChangeFlags and SetInstalmentValues working on non-null objects.
				if (FeesCache.USE_DIRECT_DEBITS)
				{
					insatlments = new FeesInstalments( default(InformationDomainEnum), dtc[TABLE_PAYER_STUDENT_DD]);  
					insatlmentDates = new FeesScheduleCollectionDates( default(InformationDomainEnum), dtc[TABLE_INSTALMENT_DATES] );
				}
				else
				{
					insatlments = new FeesInstalments( default(InformationDomainEnum));  
					insatlmentDates = new FeesScheduleCollectionDates( default(InformationDomainEnum) );
				
				}
				// Standing orders are loaded from index 13 only when standing orders are enabled;
				// otherwise the collection is empty.
				if (FeesCache.USE_STANDING_ORDERS)
				{
					standingOrderSummarys = new FeesStandingOrderSummarys( dtc[TABLE_PAYER_STUDENT_STANDORDER] );			
				}
				else
				{
					standingOrderSummarys = new FeesStandingOrderSummarys();
				}
				
				// This must come after billPayerStudents is populated above, because it looks up
				// the entry with the same PupilID in that collection.
				resAssignSingleBillPayerStudentFromCollection(); // assign single bill payer student required for bill payer detail summary UI. same object from collection should be displayed.
				
				m_LinkedCommunications = new CommunicationSummaries();
				// The optional tables are checked for null and for rows, so a result with fewer or
				// empty tables leaves these collections empty.
				if ( dtc[ TABLE_COMMUNICATIONS_DETAILS ] != null && dtc[ TABLE_COMMUNICATIONS_DETAILS ].Rows.Count > 0 )
				{
					m_LinkedCommunications.Populate( dtc[ TABLE_COMMUNICATIONS_DETAILS ] );	
				}

				specialArrangements = new FeesSpecialArrangements(default(InformationDomainEnum));
				if (dtc[TABLE_SPL_ARRANGEMENTS] != null && dtc[TABLE_SPL_ARRANGEMENTS].Rows.Count > 0)
				{
					specialArrangements.Populate( dtc[TABLE_SPL_ARRANGEMENTS]);
				}

				if (dtc[TABLE_UDF] != null && dtc[TABLE_UDF].Rows.Count > 0)
				{
					this.udfValues.Populate(UDFSubEntityType.FEE_BILL_PAYER_CODE, dtc[TABLE_UDF]);
				}
 			}
			else
			{
				billPayer = new FeesBillPayerSummary();
				billPayerStudents = new FeesBillPayerStudents();
				payerBankAccounts = new FeesPayerBankAccounts();
				applyChargeBillLines = new FeesApplyChargeBillLines( default(InformationDomainEnum) );
				cancelledChargeBillLines = new FeesApplyChargeBillLines( default(InformationDomainEnum) );
				transactions = new FeesTransactions(default(InformationDomainEnum));
				transactionLinks = new FeesDebitCreditTransactionLinks();
				standingOrderSummarys = new FeesStandingOrderSummarys();
				directDebitPaymentSchedules = new FeesDirectDebitPaymentSchedules();
				billNotesSummarys = new FeesBillNotesSummarys();
				disputedTransactions = new FeesTransactions(default(InformationDomainEnum));
				communication = new Communication(InformationDomainEnum.FEES);
				billPayerAddressCollection = new PersonAddressCollection();
				billPayerStudent = new FeesBillPayerStudent();
				insatlments = new FeesInstalments(default(InformationDomainEnum));
				insatlmentDates = new FeesScheduleCollectionDates( default(InformationDomainEnum) );
				m_LinkedCommunications = new CommunicationSummaries();
				specialArrangements = new FeesSpecialArrangements(default(InformationDomainEnum));
				this.udfValues = new UDFValues();
			}
			// Flags are cleared before the defaults below are applied.
			ClearChangeFlags();
			
			// Default payment type to the fees parameter setting.
			if(paymentType.IsNull)
			{
				paymentType.Value = FeesCache.ParameterSetting.FeesPaymentType;
			}
			// Default FeeStatus to the parameter FinancialRelationType
			if (billPayerStudent.FeeStatus == null)
			{
				billPayerStudent.FeesStatusAttribute.Value = FeesCache.ParameterSetting.FinancialRelationType;
			}

		}

		/// <summary>
		/// returns the balance for a specific payer, for a specific payer's student.
		/// There is no overload for passing a student ID as well, as the objects obtained by execution
		/// of the store procedure FeesCheckInvoiceApply returns objects for a payer/payerstudent combination only.
		///					this.ApplyChargeBillLines
		///					this.Transactions 
		/// </summary>
		/// <param name="payerId">specified payer ID</param>
		/// <returns>Balance for this combination</returns>
		public double GetOSBalance(int payerId)
		{
			// The attributes hold two decimals. The bill total may go negative, down to
			// -9999999.99, because credit charges subtract from it.
			DoubleAttribute billTotal = new DoubleAttribute(-9999999.99, 9999999.99, 2);
			DoubleAttribute totalOrigAllocated = new DoubleAttribute(0, 9999999.99, 2);
			DoubleAttribute totalBillAllocated = new DoubleAttribute(0, 9999999.99, 2);

			// Only posted charge lines for the given payer count. A line whose charge code type is
			// CREDIT is subtracted, and a null amount counts as 0. Example: posted charges of 500
			// and 200 and a posted credit of 100 give a bill total of 600.
			if ((ApplyChargeBillLines != null) && (ApplyChargeBillLines.Value.Count > 0))
			{
				foreach (FeesApplyChargeBillLine bill in ApplyChargeBillLines.Value)
				{
					if (!bill.PostDateAttribute.IsNull && (payerId == bill.Payer.ID))
					{
						// credit charges reduce the outstanding balance
						billTotal.Value += (bill.AmountAttribute.IsNull ? 0 : (bill.ChargeCode.TypeAttribute.Value.Code == "CREDIT" ? -1 : 1) * bill.AmountAttribute.Value); 
					}
				}
			}
			if ((Transactions != null) && (Transactions.Value.Count > 0))
			{
				foreach (FeesTransaction trans in Transactions.Value)
				{
					// Only posted transactions with a student and this payer count. Their
					// allocated amount is added, or subtracted when the base type is DEBIT, and a
					// null allocation counts as 0.
					if (!trans.StudentIDAttribute.IsNull && trans.PayerID == payerId && trans.Posted)
					{
						if( trans.TransactionBaseTypeAttribute.Value.Code == "DEBIT" )
						{
							totalOrigAllocated.Value += (-1 )* (trans.AmountAllocatedAttribute.IsNull ? 0 : trans.AmountAllocatedAttribute.Value);
						}
						else
						{
							totalOrigAllocated.Value += (trans.AmountAllocatedAttribute.IsNull ? 0 : trans.AmountAllocatedAttribute.Value);
						}
					}
					if( trans.TransactionBaseTypeAttribute.Value.Code == "DEBIT" )
					{
						totalBillAllocated.Value += (-1 )* ( trans.Amount-(trans.AmountAllocatedAttribute.IsNull ? 0 : trans.AmountAllocatedAttribute.Value) );
					}
					else
					{
						totalBillAllocated.Value += ( trans.Amount-(trans.AmountAllocatedAttribute.IsNull ? 0 : trans.AmountAllocatedAttribute.Value) );
					}
				}
			}
			// The outstanding balance is charges minus the allocated transactions. Example: a bill
			// total of 600 and one posted non-debit payment with 250 allocated give 350.
			return billTotal.Value - totalOrigAllocated.Value;
		}

		/// <summary>
		/// Recalculates the instalments of each schedule for one payer-student link. Groups are
		/// found by noticing a change of InstalmentScheduleId while scanning. Because currSchId
		/// starts at 0, a schedule whose id is 0 is never processed.
		/// </summary>
		public void SetInstalmentValues(int payerStudentLinkId)
		{
			int currSchId = 0; 

			foreach(FeesInstalment inst in Instalments.Value)
			{
				if( currSchId != inst.InstalmentScheduleId )
				{
					currSchId = inst.InstalmentScheduleId;
					
					FeesInstalments schUnprocessedInstList = new FeesInstalments( default(InformationDomainEnum) );
					FeesInstalments schUnprocessedExistingList = new FeesInstalments( default(InformationDomainEnum) );
					
					foreach(FeesInstalment inst2 in Instalments.Value)
					{
						if( inst2.InstalmentScheduleId == currSchId && inst2.PayerPayForLinkId == payerStudentLinkId )
						{
							schUnprocessedInstList.Value.Add(inst2);
							// A ProcessedDate of DateTime(1,1,1), the default DateTime, marks an
							// instalment as unprocessed. Unprocessed instalments whose collection
							// date is before today are marked Deleted and get no share of the
							// total.
							if( inst2.ProcessedDate == new DateTime(1,1,1) )
							{
								schUnprocessedExistingList.Value.Add(inst2);
								if( inst2.CollectionDate < System.DateTime.Today )
									inst2.Status = FeesEntityStatusEnum.Deleted;
							}
						}
					}
					// The total to spread is worked out from every instalment of this schedule and
					// link, processed ones included.
					double totalAmount = schUnprocessedInstList.CalclulateTotalInstalmentsForUnprocessed();
					
					foreach(FeesInstalment existing in schUnprocessedExistingList.Value)
					{
						if( existing.Status != FeesEntityStatusEnum.Deleted )
						{
							// The total is split evenly over the unprocessed instalments that were
							// not deleted above. The divisor is InstalmentCount of the unprocessed
							// list.
							existing.Amount = totalAmount / schUnprocessedExistingList.InstalmentCount();
							existing.Status = FeesEntityStatusEnum.Updated;
						}
					}
					// The shares are summed again, and any gap between that sum and the total is
					// added to or taken from the first remaining unprocessed instalment. Example:
					// if a total of 100 over three instalments is stored as 33.33 each, the sum is
					// 99.99, so the first becomes 33.34.
					double existingTotalAmount = 0;
					foreach(FeesInstalment existing in schUnprocessedExistingList.Value)
					{
						if( existing.Status != FeesEntityStatusEnum.Deleted && existing.ProcessedDate == new DateTime(1,1,1) )
						{
							existingTotalAmount += existing.Amount;
						}
					}
					if( existingTotalAmount > totalAmount )
					{
						foreach(FeesInstalment existing in schUnprocessedExistingList.Value)
						{
							if( existing.Status != FeesEntityStatusEnum.Deleted && existing.ProcessedDate == new DateTime(1,1,1) )
							{
								// Subtract the difference
								existing.Amount = existing.Amount - ( existingTotalAmount - totalAmount );
								break;
							}
						}
					}
					else
					{
						if( existingTotalAmount < totalAmount )
						{
							foreach(FeesInstalment existing in schUnprocessedExistingList.Value)
							{
								if( existing.Status != FeesEntityStatusEnum.Deleted && existing.ProcessedDate == new DateTime(1,1,1) )
								{
									existing.Amount = existing.Amount + ( totalAmount - existingTotalAmount );
									break;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Reset all entities to unchanged.
		/// </summary>
		public void ClearChangeFlags()
		{
			// The summary status is reset as well as its attribute flags. Every child is
			// dereferenced here, which is why the constructor and Populate always create them.
			this.billPayer.Status = EntityStatus.UNCHANGED;
			AbstractAttribute.ClearChangeFlags(this);
			this.billPayer.ClearChangeFlags();
			this.billPayerStudents.ClearChangeFlag();
			this.billPayerStudent.ClearChangeFlags();
			this.communication.ClearChangeFlags();
			this.payerBankAccounts.ClearChangeFlag();
			this.standingOrderSummarys.ClearChangeFlag();
			this.directDebitPaymentSchedules.ClearChangeFlag();
			this.billNotesSummarys.ClearChangeFlag();
			this.insatlments.ClearChangeFlags();
			this.udfValues.ClearChangeFlags();
		}

		/// <summary>
		/// Validate all entities.
		/// </summary>
		public bool Valid()
		{
			// The single student is copied back into the collection first, so edits made on the
			// detail screen are validated with the rest. Most checks below are skipped once valid
			// is false, because of the && short-circuit.
			bool valid = true;
			errors.Clear();
			copySingleBillPayerStudentToCollection();

			if(valid && billPayer != null)
			{
				valid = valid && this.billPayer.Valid();
			}
			if(valid && billPayerStudents != null)
			{
				valid = valid && this.billPayerStudents.Valid(this.errors);
			}
			// The loop always runs, but once valid is false the && skips the remaining Valid
			// calls.
			foreach (FeesBillPayerStudent fbps in this.BillPayerStudents.Value)
			{
				valid = valid && fbps.Valid(this.errors);
			}
			valid = valid && communication.Emails.Valid();
			valid = valid && communication.Phones.Valid();
			if(valid && payerBankAccounts != null)
			{
				valid = valid && payerBankAccounts.Valid();
			}
			if(valid && standingOrderSummarys != null)
			{
				valid = valid && standingOrderSummarys.Valid();
			}
			if(valid && directDebitPaymentSchedules != null)
			{
				valid = valid && directDebitPaymentSchedules.Valid();
			}
			if(valid && billNotesSummarys != null)
			{
				valid = valid && billNotesSummarys.Valid();
			}
			// &= is used rather than &&, so the user-defined values are always validated and their
			// errors collected, even after an earlier check has failed.
			valid &= this.udfValues.Valid(this.errors);
			// Runs only when nothing failed before. Students whose payment type category code is
			// DD or EQDD need both a payment indicator and a bank account. The loop stops at the
			// first one missing, so at most one such error is added.
			if(valid && this.errors.Count == 0)
			{
				// validate payment indicator and bank account existence where payment type is constant or variable
				foreach (FeesBillPayerStudent bps in this.BillPayerStudents.Value)
				{
					string paymentTypeCateCode = ((FeesPaymentType)bps.PaymentTypeAttribute.Value).PaymentTypeCategory.CodeAttribute.Value;
					if(paymentTypeCateCode == "DD" || paymentTypeCateCode == "EQDD")
					{
						if(bps.PaymentIndicatorAttribute.Value == null)
						{
							valid = false;
							this.errors.Add(new ValidationError("Payment Indicator must be selected.", null, null ));
							break;
						}
						if(bps.BankAccountAttribute.Value == null)
						{
							valid = false;
							this.errors.Add(new ValidationError("Bank Account must be selected.", null, null ));
							break;
						}
					}
				}
			}
			if(valid && this.errors.Count == 0)
			{
				// Only new or updated addresses are validated. Any error added here makes the
				// whole result invalid.
				foreach(PersonAddress addr in billPayerAddressCollection)
				{
					if(addr.State == AddressState.New || addr.State == AddressState.Updated)
					{
						this.errors.Add(addr.Validate());
					}
				}
				if(errors.Count != 0)
				{
					valid = false;
				}

			}
			
			// The email check runs last and only when everything else passed.
			valid = valid && validateEmailBill(); //this need to be done after the above validation.

			return valid;
		}
		/// <summary>
		/// Matches by PupilID. The collection entry is marked for update only when the single
		/// student reports a change, so unedited entries keep their status.
		/// </summary>
		private void copySingleBillPayerStudentToCollection()
		{
			if (billPayerStudent != null)
			{
				foreach (FeesBillPayerStudent bi in billPayerStudents.Value)
				{
					if (bi.PupilID == billPayerStudent.PupilID)
					{
						bi.Assign(billPayerStudent);
						if (billPayerStudent.Changed())
						{
							bi.SetUpdateStatus();
						}
					}
				}
			}
		}

		/// <summary>
		/// Works in the opposite direction to copySingleBillPayerStudentToCollection and leaves the
		/// status untouched. Populate uses it so the detail screen shows the same data as the
		/// matching collection entry.
		/// </summary>
		private void resAssignSingleBillPayerStudentFromCollection()
		{
			if (billPayerStudent != null)
			{
				foreach (FeesBillPayerStudent bi in billPayerStudents.Value)
				{
					if (bi.PupilID == billPayerStudent.PupilID)
					{
						billPayerStudent.Assign(bi);
					}
				}
			}
		}

		/// <summary>
		/// Requires at least one email address that is not deleted and is marked for fees
		/// documents, but only when some student that is not deleted has email bills turned on.
		/// Otherwise it adds nothing.
		/// </summary>
		private bool validateEmailBill()
		{
			bool valid  = true;
			bool emailBillExist = false;
			int nrOfEmails;
			//if any bill payer student has selected email bill
			if (billPayerStudents != null)
			{
				foreach (FeesBillPayerStudent bi in billPayerStudents.Value)
				{
					if (bi.Status != EntityStatus.DELETED)
						if (bi.EmailBills == true)
						{
							emailBillExist = true;
							break;
						}
				}
			}
			//check if the payer has a valid email address.
			nrOfEmails  = 0;
			if (emailBillExist)
			{
				if (communication.Emails != null)
				{
					foreach(EMail email in Communication.Emails.Value)
					{
						if(email.State != EMailState.Deleted && email.UseForFeesDocuments) 
						{
							nrOfEmails++;
						}
					}
				}
				
				if (nrOfEmails == 0)
				{
					valid = false;
					this.errors.Add(new ValidationError("An Email address to be used with Fees Financial Documents must be specified.", null, null ));
				}
			}
			return valid;

		}

		/// <summary>
		/// Determines whether any entity has changed.
		/// </summary>
		public bool Changed()
		{
			// Changed is not read-only: it clears the display flags and may change the summary
			// status before checking anything.
			this.clearFlagsForDisplayControls();
			bool changed  = false;
			if(billPayer != null)
			{
				bool summaryChanged = this.billPayer.Changed();
				bool refChanged = this.billPayer.PayerRefAttribute.Changed();
				// A payer reference that goes from null to a value marks the summary INSERTED.
				// This means a payer getting its first reference is saved as new.
				if(refChanged && this.billPayer.PayerRefAttribute.PreviousIsNull && !this.billPayer.PayerRefAttribute.IsNull)
				{
					billPayer.Status = EntityStatus.INSERTED;
				}
				// Other summary changes mark it UPDATED, but an INSERTED or DELETED status is
				// kept.
				if (summaryChanged && this.billPayer.Status != EntityStatus.INSERTED &&this.billPayer.Status != EntityStatus.DELETED)
					this.billPayer.Status = EntityStatus.UPDATED;
				
				changed |= summaryChanged;
				changed = changed || udfValues.Changed();
			}
			// Once a change has been found, the later checks are skipped by short-circuit. The
			// status updates above always run, because they come first.
			if (!changed && this.billPayerStudent != null)
            {
				changed = changed || this.billPayerStudent.Changed();
            }
			if (!changed && this.billPayerStudents != null)
			{
				changed = changed || this.billPayerStudents.Changed();
			}
			changed = changed || (communication.Changed());
			if (!changed && this.payerBankAccounts != null)
			{
				changed = changed || this.payerBankAccounts.Changed();
			}
			if (!changed && this.standingOrderSummarys != null)
			{
				changed = changed || this.standingOrderSummarys.Changed();
			}
			if (!changed && this.directDebitPaymentSchedules != null)
			{
				changed = changed || this.directDebitPaymentSchedules.Changed();
			}
			if (!changed && this.billNotesSummarys != null)
			{
				changed = changed || this.billNotesSummarys.Changed();
			}

			// Checks the state of each whole collection as well, so updated email, phone or
			// address lists count as changes.
			changed = changed || communication.Emails.State == EMailState.Updated ||
				communication.Phones.State == TelephoneState.Updated ||
				AddressState.Updated == billPayerAddressCollection.State;

			changed = changed || this.paymentType.Changed();
			changed = changed || this.Instalments.Changed();

			changed = changed || this.LinkedCommunications.Changed();
			changed = changed || this.transactions.Changed();
			changed = changed || this.SpecialArrangements.Changed();
			changed = changed || this.udfValues.Changed();

			return changed;
		}
		/// <summary>
		/// clear all the flags which is not being considered by change flag.
		/// </summary>
		private void clearFlagsForDisplayControls()
		{
			billFromDate.ClearChangeFlag();
			billToDate.ClearChangeFlag();
			transFromDate.ClearChangeFlag();
			transToDate.ClearChangeFlag();
			term.ClearChangeFlag();
			students.ClearChangeFlag();
			paymentType.ClearChangeFlag();
		}

		/// <summary>
		/// Undo changes to all entities.
		/// </summary>
		public void UndoChanges()
		{
			// Each child is undone in turn. Addresses that were added since the last load have
			// nothing to return to, so they are removed instead.
			AbstractAttribute.UndoChanges(this);
			this.billPayer.UndoChanges();
			this.billPayerStudents.UndoChanges();
			this.billPayerStudent.UndoChanges();
			this.communication.Phones.UndoChanges();
			this.communication.Emails.UndoChanges();
			payerBankAccounts.UndoChanges();
			standingOrderSummarys.UndoChanges();
			directDebitPaymentSchedules.UndoChanges();
			billNotesSummarys.UndoChanges();

			// New addresses are collected first and removed afterwards, so the collection is not
			// changed while it is being enumerated.
			PersonAddressCollection toBeRemoved = new PersonAddressCollection();
			foreach(PersonAddress addr in billPayerAddressCollection)
			{
				if(addr.State == AddressState.New)
				{
					toBeRemoved.Add(addr);
				}
				else
				{
					addr.UndoChanges();
				}
			}
			foreach(PersonAddress addr in toBeRemoved)
			{
				billPayerAddressCollection.Remove(addr);
			}

			// reset all objects in the list that are not new to NONE state
			billPayer.Status = EntityStatus.UNCHANGED;
			this.udfValues.UndoChanges();
		}

        #region IIDEntity Members
		public string Description
		{
			get
			{
				return this.billPayer.Description;
			}
		}

		/// <summary>
		/// The ID is held by the summary, so replacing billPayer in Populate also changes the ID of
		/// this object.
		/// </summary>
		public int ID
		{
			get
			{
				return this.billPayer.ID;
			}
			set
			{
				this.billPayer.ID = value;
			}
		}
		#endregion

        /// <summary>
        /// Builds a new link record for the communications module, with the payer's ID and a
        /// summary of the fixed prefix plus the payer's legal full name. SetNew marks the record as
        /// new before it is returned.
        /// </summary>
        public CommunicationLinkedEntity ToCommunicationLinkedEntity()
		{
			CommunicationLinkedEntity communicationLinkedEntity = new CommunicationLinkedEntity();
			communicationLinkedEntity.EntityCode = FEES_BILL_PAYER;
			communicationLinkedEntity.EntityDescription = FEES;
			communicationLinkedEntity.Summary = FEES_COMMUNICATION + this.billPayer.LegalFullName;
			communicationLinkedEntity.LinkedEntityID = this.ID;
			communicationLinkedEntity.SetNew();
			return communicationLinkedEntity;
		}
	}
}
