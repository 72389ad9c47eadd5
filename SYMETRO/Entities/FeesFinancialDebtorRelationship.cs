// Entity Class FeesFinancialDebtorRelationship
using System;
using System.Data;
using System.Xml;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Holds one payer-to-pupil link with its bill and balance figures, and builds, reprices and
	/// re-dates the Instalments collection from those figures and a list of schedule dates. An
	/// object made with the parameterless constructor starts as New. An object loaded from a
	/// DataRow keeps the field default of Unchanged. Several instalment methods finish by
	/// recomputing TotalAmount as the sum of the collection.
	/// </summary>
	public class FeesFinancialDebtorRelationship : IValidateable
	{
		//----- attribute definitions -----
		private IntegerAttribute instalmentId = new IntegerAttribute(0, 999999, InformationDomainEnum.Integer);
		/// <summary>
		/// Key that links this object to its instalment rows. Table-based loading filters on it,
		/// and the pricing methods copy it onto each instalment they create.
		/// </summary>
		private IntegerAttribute payerPayforLinkId = new IntegerAttribute(0, 999999, InformationDomainEnum.Integer);
		private StringAttribute pupilName = new StringAttribute(0, 120, InformationDomainEnum.Integer);
		private StringAttribute payerName = new StringAttribute(0, 120, InformationDomainEnum.Integer);
		/// <summary>
		/// Set from the instalment sum after loading and after most recalculations. The
		/// schedule-and-bool overload of RecalculateInstalmentValue instead reads it as the figure
		/// to spread, and does not recompute it from the collection afterwards.
		/// </summary>
		protected DoubleAttribute totalAmount = new DoubleAttribute(-999999.99, 999999.99, 2, InformationDomainEnum.Integer);
		/// <summary>
		/// Shared by every instance of the class. It is read and moved only through
		/// NextNewArrangementID.
		/// </summary>
		public static int LastNewArrangementID;
		protected DoubleAttribute outstandingBalance = new DoubleAttribute(-999999.99, 999999.99, 2, InformationDomainEnum.Integer);
		protected DoubleAttribute nextBillFees = new DoubleAttribute(-999999.99, 999999.99, 2, InformationDomainEnum.Integer);
		protected DoubleAttribute nextBillExtras = new DoubleAttribute(-999999.99, 999999.99, 2, InformationDomainEnum.Integer);
		protected DoubleAttribute lastBillFees = new DoubleAttribute(-999999.99, 999999.99, 2, InformationDomainEnum.Integer);
		protected DoubleAttribute lastBillExtras = new DoubleAttribute(-999999.99, 999999.99, 2, InformationDomainEnum.Integer);
		/// <summary>
		/// Loaded objects stay Unchanged until a caller sets the status. The parameterless
		/// constructor overrides this with New.
		/// </summary>
		private FeesEntityStatusEnum status = FeesEntityStatusEnum.Unchanged;
		/// <summary>
		/// Unlike the balance fields, this range starts at zero, so the handling charge is kept as
		/// a non-negative amount with two decimals.
		/// </summary>
		private DoubleAttribute handlingChargeAmount = new DoubleAttribute(0.00, 9999999.99, 2, InformationDomainEnum.Integer);
		private BoolAttribute posted = new BoolAttribute(InformationDomainEnum.Integer);
		private StringAttribute pupilRef = new StringAttribute(0, 120, InformationDomainEnum.Integer);
		private StringAttribute payerRef = new StringAttribute(0, 120, InformationDomainEnum.Integer);
		private StringAttribute currentSchedule = new StringAttribute(InformationDomainEnum.Integer);
		private StringAttribute auddisStatus = new StringAttribute(InformationDomainEnum.Integer);
		private StringAttribute billingName = new StringAttribute(0, 100, InformationDomainEnum.Integer);
		private BoolAttribute isACompanyPayer = new BoolAttribute(InformationDomainEnum.Integer);
		protected DoubleAttribute totalCreditRefundAmount = new DoubleAttribute(-999999.99, 999999.99, 2, InformationDomainEnum.Integer);
		/// <summary>
		/// The lower bound is 1, not 0.
		/// </summary>
		protected IntegerAttribute outstandingDays = new IntegerAttribute(1, 9999, InformationDomainEnum.Integer);

		public int InstalmentId
		{
			get{ return instalmentId.Value; }
			set{ instalmentId.Value = value; }
		}

		public int PayerPayForLinkId
		{
			get{ return payerPayforLinkId.Value; }
			set{ payerPayforLinkId.Value = value; }
		}

		public string PayerName
		{
			get{ return payerName.Value; }
			set{ payerName.Value = value; }
		}

		public string PupilName
		{
			get{ return pupilName.Value; }
			set{ pupilName.Value = value; }
		}

		public double TotalAmount
		{
			get{ return totalAmount.Value; }
			set{ totalAmount.Value = value; }
		}

		public double OutstandingBalance
		{
			get{ return outstandingBalance.Value; }
			set{ outstandingBalance.Value = value; }
		}

		public double NextBillFees
		{
			get{ return nextBillFees.Value; }
			set{ nextBillFees.Value = value; }
		}

		public double NextBillExtras
		{
			get{ return nextBillExtras.Value; }
			set{ nextBillExtras.Value = value; }
		}

		public double LastBillFees
		{
			get{ return lastBillFees.Value; }
			set{ lastBillFees.Value = value; }
		}

		public double LastBillExtras
		{
			get{ return lastBillExtras.Value; }
			set{ lastBillExtras.Value = value; }
		}

		public FeesEntityStatusEnum Status
		{
			get{ return status; }
			set{ status = value; }
		}

		/// <summary>
		/// Each read decrements the shared counter and returns the new value. Starting from the
		/// static default of 0, successive reads return -1, -2, -3 and so on. Merely inspecting the
		/// property moves the counter.
		/// </summary>
		public static int NextNewArrangementID
		{
			get { return LastNewArrangementID = LastNewArrangementID - 1; }
		}


		public double HandlingChargeAmount
		{
			get{ return handlingChargeAmount.Value; }
			set{ handlingChargeAmount.Value = value; }
		}

		public bool Posted
		{
			get{ return posted.Value; }
			set{ posted.Value = value; }
		}

		public string PayerRef
		{
			get{ return payerRef.Value; }	
			set{ payerRef.Value = value; }
		}

		public string PupilRef
		{
			get{ return pupilRef.Value; }
			set{ pupilRef.Value = value; }
		}

		public string CurrentSchedule
		{
			get{ return currentSchedule.Value; }
			set{ currentSchedule.Value = value; }
		}

		public string AuddisStatus
		{
			get{ return auddisStatus.Value; }
			set{ auddisStatus.Value = value; }
		}

		public string BillingName
		{
			get{ return billingName.Value; }
			set{ billingName.Value = value; }
		}

		/// <summary>
		/// Unlike the other properties, this one returns the BoolAttribute object itself rather
		/// than its bool value. The setter replaces that object, and later bindings and
		/// IsACompanyPayerAttribute then use the replacement.
		/// </summary>
		public BoolAttribute IsACompanyPayer
		{
			get{ return isACompanyPayer; }
			set{ isACompanyPayer = value; }
		}

		public double TotalCreditRefundAmount
		{
			get{ return totalCreditRefundAmount.Value; }
			set{ totalCreditRefundAmount.Value = value; }
		}

		public int OutstandingDays
		{
			get{ return outstandingDays.Value; }
			set{ outstandingDays.Value = value; }
		}


		/// <summary>
		/// These accessors hand out the attribute objects themselves. Writing through them changes
		/// the same state that the plain properties read and that the change-flag checks inspect.
		/// </summary>
		public IntegerAttribute InstalmentIdAttribute
		{
			get{ return instalmentId; }
		}

		public IntegerAttribute PayerPayForLinkIdAttribute
		{
			get{ return payerPayforLinkId; }
		}

		public DoubleAttribute TotalAmountAttribute
		{
			get{ return totalAmount; }
		}

		public DoubleAttribute OutstandingBalanceAttribute
		{
			get{ return outstandingBalance; }
		}

		public DoubleAttribute NextBillFeesAttribute
		{
			get{ return nextBillFees; }
		}

		public DoubleAttribute NextBillExtrasAttribute
		{
			get{ return nextBillExtras; }
		}

		public DoubleAttribute LastBillFeesAttribute
		{
			get{ return lastBillFees; }
		}

		public DoubleAttribute LastBillExtrasAttribute
		{
			get{ return lastBillExtras; }
		}

		public StringAttribute PayerNameAttribute
		{
			get{ return payerName; }
		}

		public StringAttribute PupilNameAttribute
		{
			get{ return pupilName; }
		}

		public IntegerAttribute OutstandingDaysAttribute
		{
			get{ return outstandingDays; }
		}

		public DoubleAttribute HandlingChargeAmountAttribute
		{
			get{ return handlingChargeAmount; }
		}

		public BoolAttribute PostedAttribute
		{
			get{ return posted; }
		}

		public StringAttribute PayerRefAttribute
		{
			get{ return payerRef; }
		}

		public StringAttribute PupilRefAttribute
		{
			get{ return pupilRef; }
		}

		public StringAttribute CurrentScheduleAttribute
		{
			get{ return currentSchedule; }
		}

		public StringAttribute AuddisStatusAttribute
		{
			get{ return auddisStatus; }
		}

		public StringAttribute BillingNameAttribute
		{
			get{ return billingName; }
		}

		public BoolAttribute IsACompanyPayerAttribute
		{
			get{ return isACompanyPayer; }
		}

		public DoubleAttribute TotalCreditRefundAmountAttribute
		{
			get{ return totalCreditRefundAmount; }
		}
		/// <summary>
		/// Holds every instalment the pricing methods add. Instalments marked Deleted stay in the
		/// list and are skipped by status checks rather than removed.
		/// </summary>
		public FeesInstalments Instalments = new FeesInstalments(InformationDomainEnum.Integer);
		/// <summary>
		/// Within this class, this collection is only filled by Assign. The pricing methods take
		/// their schedule dates as parameters instead.
		/// </summary>
		public FeesScheduleCollectionDates ScheduleDates = new FeesScheduleCollectionDates(InformationDomainEnum.Integer);

		/// <summary>
		/// for generating new entity
		/// </summary>
		public FeesFinancialDebtorRelationship()
		{
			// Marks the object as New so save code can tell it apart from a row that was loaded.
			this.Status = FeesEntityStatusEnum.New;
		}

		/// <summary>
		/// for loading from sql
		/// </summary>
		public FeesFinancialDebtorRelationship(DataRow dataRow, DataTable tableInstalments)
		{
			// Binds the row and also loads this link's instalments from the second table.
			Populate(dataRow,tableInstalments);
		}
		/// <summary>
		/// for loading from sql
		/// </summary>
		public FeesFinancialDebtorRelationship(DataRow dataRow,bool populateDates)
		{
			// Binds the balance breakdown only. No instalments are loaded and TotalAmount is not
			// set.
			Populate(dataRow,populateDates);
		}

		/// <summary>
		/// for loading from sql
		/// </summary>
		public FeesFinancialDebtorRelationship(DataRow dataRow)
		{
			// The single-row constructor uses the credit-refund binding, not the single-argument
			// Populate overload.
			PopulateForCreditRefund(dataRow);
		}

		/// <summary>
		/// for loading from sql
		/// </summary>
		public void Populate(DataRow dataRow, DataTable tableInstalments)
		{
			// The column names here, such as payername and reference, differ from those in the
			// bool overload, such as payer_name and pupil_ref. Each overload must be given a row
			// of the shape it expects.
			SqlBinding.BindAttribute(dataRow, "payer_payfor_link_id", payerPayforLinkId);
			SqlBinding.BindAttribute(dataRow, "instalment_id", instalmentId);
			SqlBinding.BindAttribute(dataRow, "payername", payerName);
			SqlBinding.BindAttribute(dataRow, "pupilname", pupilName);
			SqlBinding.BindAttribute(dataRow, "bill_payer_ref", payerRef);
			SqlBinding.BindAttribute(dataRow, "reference", pupilRef);
			SqlBinding.BindAttribute(dataRow, "handling_charge_amount", handlingChargeAmount);	

			SqlBinding.BindAttribute(dataRow, "current_schedule", currentSchedule);
			SqlBinding.BindAttribute(dataRow, "auddis_indicator", auddisStatus);
			SqlBinding.BindAttribute(dataRow, "is_a_company_payer", isACompanyPayer);
			SqlBinding.BindAttribute(dataRow, "billing_name", billingName);

			// The filter compares the link id as a quoted string literal. If no row matches,
			// Select returns an empty array and the collection receives no rows from this table.
			Instalments.Populate(tableInstalments.Select("payer_payfor_link_id = '" + payerPayforLinkId.Value.ToString() + "'"));
			// The total comes from the instalments just loaded, not from a column.
			TotalAmountAttribute.Value = Instalments.CalclulateTotalInstalments ();

			// Clearing the flags last makes the freshly bound values the baseline for Changed and
			// UndoChanges. Without this step, a just-loaded object would report itself as changed.
			ClearChangeFlags();
		}

		public void Populate(DataRow dataRow , bool populateDates)
		{
			SqlBinding.BindAttribute(dataRow, "payer_payfor_link_id", payerPayforLinkId);
			SqlBinding.BindAttribute(dataRow, "outstanding_balance", outstandingBalance);
			SqlBinding.BindAttribute(dataRow, "payer_name", payerName);
			SqlBinding.BindAttribute(dataRow, "pupil_name", pupilName);
			SqlBinding.BindAttribute(dataRow, "payer_ref", payerRef);
			SqlBinding.BindAttribute(dataRow, "pupil_ref", pupilRef);
			SqlBinding.BindAttribute(dataRow, "next_bill_fees", nextBillFees);
			SqlBinding.BindAttribute(dataRow, "next_bill_extras", nextBillExtras);
			SqlBinding.BindAttribute(dataRow, "last_bill_fees", lastBillFees);
			SqlBinding.BindAttribute(dataRow, "last_bill_extras", lastBillExtras);
			SqlBinding.BindAttribute(dataRow, "current_schedule", currentSchedule);
			SqlBinding.BindAttribute(dataRow, "auddis_indicator", auddisStatus);	
			SqlBinding.BindAttribute(dataRow, "is_a_company_payer", isACompanyPayer);	
			SqlBinding.BindAttribute(dataRow, "billing_name", billingName);			
			// outstandingDays has a lower bound of 1, so this column's value is checked against
			// that range when bound.
			SqlBinding.BindAttribute(dataRow, "no_of_days_outstanding", outstandingDays);

			// Resets the change flags so the bound values count as the original state.
			ClearChangeFlags();
		}

		/// <summary>
		/// This overload binds posted and takes the handling charge from the handling_charge
		/// column. It does not bind the schedule, company, billing-name or days columns.
		/// </summary>
		public void Populate(DataRow dataRow)
		{
			SqlBinding.BindAttribute(dataRow, "payer_payfor_link_id", payerPayforLinkId);
			SqlBinding.BindAttribute(dataRow, "outstanding_balance", outstandingBalance);
			SqlBinding.BindAttribute(dataRow, "payer_name", payerName);
			SqlBinding.BindAttribute(dataRow, "pupil_name", pupilName);
			SqlBinding.BindAttribute(dataRow, "payer_ref", payerRef);
			SqlBinding.BindAttribute(dataRow, "pupil_ref", pupilRef);
			SqlBinding.BindAttribute(dataRow, "next_bill_fees", nextBillFees);
			SqlBinding.BindAttribute(dataRow, "next_bill_extras", nextBillExtras);
			SqlBinding.BindAttribute(dataRow, "last_bill_fees", lastBillFees);
			SqlBinding.BindAttribute(dataRow, "last_bill_extras", lastBillExtras);
			SqlBinding.BindAttribute(dataRow, "posted", posted);
			SqlBinding.BindAttribute(dataRow, "handling_charge", handlingChargeAmount);	
			SqlBinding.BindAttribute(dataRow, "auddis_indicator", auddisStatus);				

			// Resets the change flags so the bound values count as the original state.
			ClearChangeFlags();
		}
		
		/// <summary>
		/// for loading from sql
		/// </summary>
		public void PopulateForCreditRefund(DataRow dataRow)
		{
			// Uses the same bindings as the table-based Populate, plus the credit refund amount,
			// but loads no instalments and leaves TotalAmount untouched.
			SqlBinding.BindAttribute(dataRow, "payer_payfor_link_id", payerPayforLinkId);
			SqlBinding.BindAttribute(dataRow, "instalment_id", instalmentId);
			SqlBinding.BindAttribute(dataRow, "payername", payerName);
			SqlBinding.BindAttribute(dataRow, "pupilname", pupilName);
			SqlBinding.BindAttribute(dataRow, "bill_payer_ref", payerRef);
			SqlBinding.BindAttribute(dataRow, "reference", pupilRef);
			SqlBinding.BindAttribute(dataRow, "handling_charge_amount", handlingChargeAmount);	

			SqlBinding.BindAttribute(dataRow, "current_schedule", currentSchedule);

			SqlBinding.BindAttribute(dataRow, "auddis_indicator", auddisStatus);	
			SqlBinding.BindAttribute(dataRow, "is_a_company_payer", isACompanyPayer);
			SqlBinding.BindAttribute(dataRow, "billing_name", billingName);	

			// Binds through the accessor, which returns the same field that the refund instalment
			// later reads.
			SqlBinding.BindAttribute(dataRow, "total_credit_refund_amount", TotalCreditRefundAmountAttribute);

			// Resets the change flags so the bound values count as the original state.
			ClearChangeFlags();
		}

		/// <summary>
		/// Adds a single refund instalment for the whole credit refund amount, collected on the
		/// payment date's start. It takes a temporary id from FeesInstalment.NextNewInstalmentID.
		/// TotalAmount is not recomputed here.
		/// </summary>
		public void PopulateInstalmentsForCreditRefund(FeesScheduleCollectionDate paymentDate, IIDCodeDescriptionEntity instalmentsFor,IIDCodeDescriptionEntity billContent)
		{			
			FeesInstalment instalment = new FeesInstalment();					
			instalment.InstalmentId = FeesInstalment.NextNewInstalmentID;
			instalment.Amount = totalCreditRefundAmount.Value;
			instalment.CollectionDate = paymentDate.StartDate;	
			instalment.BillContentAttribute.Value = billContent;
			instalment.InstalmentsForAttribute.Value = instalmentsFor;
			instalment.PayerPayForLinkId = this.PayerPayForLinkId;
			// The Refund flag and the New status are set only on this path. The schedule-driven
			// builders leave both at the FeesInstalment defaults.
			instalment.Refund = true;
			instalment.Status = FeesEntityStatusEnum.New;
			Instalments.Add(instalment);
		}

		/// <summary>
		/// populates the financial relationship with instalments based on the schedule dates
		/// </summary>
		public void PopulateInstalments(FeesScheduleCollectionDates scheduleDates, IIDCodeDescriptionEntity instalmentsFor,IIDCodeDescriptionEntity billContent, bool includeExtrasInFirst)
		{
			// Each branch overwrites this with the target total for the chosen balance. After the
			// loops it holds the value for the last date handled, which is passed to
			// calcluateInstalmentAmounts for reconciliation.
			double amount = 0;

			// In this mode the first instalment carries all of the extras and the fees are split
			// across the dates. In the other mode each combined figure is split evenly.
			if(includeExtrasInFirst)
			{
				foreach(FeesScheduleCollectionDate scheduleDate in scheduleDates.Value)
				{
					// Deleted dates and dates whose start date is read-only get no instalment. The
					// divisor used below is taken from CollectionCountOfUnprocessed on the same
					// list.
					if((scheduleDate.Status != FeesEntityStatusEnum.Deleted) && (!scheduleDate.StartDateAttribute.ReadOnly))
					{
						FeesInstalment instalment = new FeesInstalment();
						if(instalmentsFor.Code == "NB")
						{
							if(billContent.Code == "Both")
							{
								// The clamps write back into the balance fields. A negative figure
								// is therefore stored as zero and stays zero for later calls on
								// this object.
								if(nextBillFees.Value <0)
									nextBillFees.Value = 0;
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;
							
								// The collection is empty only while the first instalment of a
								// fresh build is being priced. For example, with fees 300, extras
								// 60 and three dates, the first instalment is 60 + 300/3 = 160 and
								// the others are 100 each, so amount is 360.
								if(this.Instalments.Value.Count == 0)
							{
								instalment.Amount = this.nextBillExtras.Value + this.nextBillFees.Value/ scheduleDates.CollectionCountOfUnprocessed();
							}
							else
							{
								instalment.Amount = this.nextBillFees.Value/ scheduleDates.CollectionCountOfUnprocessed();
							}
								amount = this.nextBillFees.Value + this.nextBillExtras.Value;
							}
							else if(billContent.Code == "FEES")
							{
								if(nextBillFees.Value <0)
									nextBillFees.Value = 0;
								instalment.Amount = nextBillFees.Value/ scheduleDates.CollectionCountOfUnprocessed();
								amount = nextBillFees.Value;
							}
							else if(billContent.Code == "Extras")
							{
								// The extras are assigned only when the collection is still empty.
								// Other instalments keep the amount a new FeesInstalment starts
								// with, and the final reconciliation moves any gap onto the first
								// unprocessed instalment.
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								if(this.Instalments.Value.Count == 0)
								{
									instalment.Amount = this.nextBillExtras.Value;
								}

								amount= nextBillExtras.Value;
							}
						}
						else if(instalmentsFor.Code == "LB")
						{
							// This branch mirrors the NB branch but draws on the last-bill fees
							// and extras.
							if(billContent.Code == "Both")
							{
								if(this.lastBillFees.Value <0)
									this.lastBillFees.Value = 0;
								if(this.lastBillExtras.Value + this.lastBillFees.Value <0)
									this.lastBillExtras.Value = 0;
							
								// As in the NB branch, only an instalment added to an empty
								// collection takes the full extras on top of its share of the
								// fees.
								if(this.Instalments.Value.Count == 0)
									{
										instalment.Amount = this.lastBillExtras.Value + this.lastBillFees.Value/ scheduleDates.CollectionCountOfUnprocessed();
									}
									else
									{
										instalment.Amount = this.lastBillFees.Value/ scheduleDates.CollectionCountOfUnprocessed();
									}
									amount = this.lastBillFees.Value + this.lastBillExtras.Value;
							}
							else if(billContent.Code == "FEES")
							{
								if(this.lastBillFees.Value <0)
									this.lastBillFees.Value = 0;
								instalment.Amount = this.lastBillFees.Value/ scheduleDates.CollectionCountOfUnprocessed();
								amount= lastBillFees.Value;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.lastBillExtras.Value + this.lastBillFees.Value <0)
									this.lastBillExtras.Value = 0;

								if(this.Instalments.Value.Count == 0)
								{
									instalment.Amount = this.lastBillExtras.Value;
								}
								amount = lastBillExtras.Value;
							}
						}
						else if(instalmentsFor.Code == "OB")
						{
							// A negative outstanding balance is stored back as zero before it is
							// split evenly.
							if(this.outstandingBalance.Value <0)
								this.outstandingBalance.Value = 0;

							instalment.Amount = this.outstandingBalance.Value/ scheduleDates.CollectionCountOfUnprocessed();
							amount = outstandingBalance.Value; 
						}
						else if(instalmentsFor.Code == "NOB")
						{
							// In this branch the sum of balance and fees is not clamped, so a
							// negative sum produces negative instalments.
							if(billContent.Code == "FEES")
							{
								double newAmount = 0;
								newAmount = this.outstandingBalance.Value + this.nextBillFees.Value;

								instalment.Amount = newAmount/ scheduleDates.CollectionCountOfUnprocessed();
								amount = newAmount;
							}
							else if(billContent.Code == "Extras")
							{
								double extamount = 0;
								extamount = this.outstandingBalance.Value + this.nextBillExtras.Value;

								instalment.Amount = extamount/ scheduleDates.CollectionCountOfUnprocessed();
								amount = extamount;  
							}
							else
							{
								// The outstanding balance plus the fees is clamped at zero. The
								// extras field is zeroed if adding it would make the total
								// negative.
								double ordaxtamount = 0;
								ordaxtamount = this.outstandingBalance.Value + this.nextBillFees.Value;

								if(ordaxtamount <0)
									ordaxtamount = 0;

								if(this.nextBillExtras.Value + ordaxtamount < 0)
									nextBillExtras.Value = 0;

								if(this.Instalments.Value.Count == 0)
								{
									// For example, with a balance of 100, fees 200, extras 30 and
									// 3 dates, the combined figure is 300. The first instalment is
									// 30 + 270/3 = 120 and the others are 100 each, giving 320.
									// The reconciliation then adds the missing 10 to the first
									// instalment, making 130, to match 330.
									instalment.Amount = this.nextBillExtras.Value + (ordaxtamount - this.nextBillExtras.Value)/ scheduleDates.CollectionCountOfUnprocessed();
								}
								else
								{
									instalment.Amount = (ordaxtamount)/ scheduleDates.CollectionCountOfUnprocessed();
								}
								
								
								amount = ordaxtamount + this.nextBillExtras.Value;							
							}
						}
						else if(instalmentsFor.Code == "AN")
						{
							if(billContent.Code == "FEES")
							{
								if(this.nextBillFees.Value <0)
									this.nextBillFees.Value = 0;

								// AN multiplies the per-bill figure by BillingTerms from the
								// cached direct debit parameters. For example, fees of 100 with 3
								// terms over 6 dates give 50 per instalment and a target of 300.
								instalment.Amount = this.nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms/ scheduleDates.CollectionCountOfUnprocessed();
								amount = nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								instalment.Amount = this.nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms/ scheduleDates.CollectionCountOfUnprocessed();
								amount = nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms;

							}
							else
							{
								double anExtAmount = 0;
								anExtAmount =this.nextBillFees.Value;
								if(anExtAmount <0)
									anExtAmount = 0;

								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								if(this.Instalments.Value.Count == 0)
								{
									// The first instalment of an empty collection gets the extras
									// plus the rest of the single-term fees divided by the date
									// count. Later ones get the fees times BillingTerms divided by
									// the count. The reconciliation then aligns the sum with (fees
									// + extras) × BillingTerms.
									instalment.Amount = this.nextBillExtras.Value + (anExtAmount - this.nextBillExtras.Value)/ scheduleDates.CollectionCountOfUnprocessed();
								}
								else
								{
									instalment.Amount = anExtAmount* FeesCache.ParameterDirectDebit.BillingTerms/ scheduleDates.CollectionCountOfUnprocessed();
								}
								
								
								amount = anExtAmount * FeesCache.ParameterDirectDebit.BillingTerms + this.nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms;
							}
						}

						// These fields are set the same way for every branch, including a date
						// whose codes match no branch, which still gets an instalment with its
						// default amount.
						instalment.CollectionDate = scheduleDate.StartDate;
						instalment.BillContentAttribute.Value = billContent;
						instalment.InstalmentsForAttribute.Value = instalmentsFor;
						instalment.PayerPayForLinkId = this.PayerPayForLinkId;
						Instalments.Add(instalment);
					}
				}
			}
			else
			{
				// Without extras-first, each combined figure is divided evenly by the unprocessed
				// collection count.
				foreach(FeesScheduleCollectionDate scheduleDate in scheduleDates.Value)
				{
					if((scheduleDate.Status != FeesEntityStatusEnum.Deleted) && (!scheduleDate.StartDateAttribute.ReadOnly))
					{
						FeesInstalment instalment = new FeesInstalment();
						if(instalmentsFor.Code == "OB")
						{
							if(this.outstandingBalance.Value <0)
								this.outstandingBalance.Value = 0;

							instalment.Amount = this.outstandingBalance.Value/ scheduleDates.CollectionCountOfUnprocessed();
							amount = outstandingBalance.Value; 
						}
						else if(instalmentsFor.Code == "NOB")
						{
							// Here the fees are clamped before being added to the balance, and the
							// sum is clamped again. This differs from the extras-first path, which
							// does not clamp the sum.
							if(billContent.Code == "FEES")
							{
								if(nextBillFees.Value <0)
									nextBillFees.Value = 0;

								double newAmount = 0;
								newAmount = this.outstandingBalance.Value + this.nextBillFees.Value;

								if(newAmount <0)
									newAmount = 0;

								instalment.Amount = newAmount/ scheduleDates.CollectionCountOfUnprocessed();
								amount = newAmount;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								double newAmount = 0;
								newAmount = this.outstandingBalance.Value + this.nextBillExtras.Value;

								if(newAmount <0)
									newAmount = 0;

								instalment.Amount = newAmount/ scheduleDates.CollectionCountOfUnprocessed();
								amount = newAmount;  
							}
							else
							{

								// All three figures are summed and clamped at zero. For example, a
								// balance of 50, extras 25 and fees 225 over 4 dates give 75 per
								// instalment.
								double newAmount = this.outstandingBalance.Value + this.nextBillExtras.Value + this.nextBillFees.Value;

								if(newAmount <0)
									newAmount = 0;
						
						instalment.Amount = newAmount/ scheduleDates.CollectionCountOfUnprocessed();
									amount = newAmount;
							}
						}
						else if(instalmentsFor.Code == "NB")
						{
							if(billContent.Code == "FEES")
							{
								if(nextBillFees.Value <0)
									nextBillFees.Value = 0;
								instalment.Amount = nextBillFees.Value/ scheduleDates.CollectionCountOfUnprocessed();
								amount = nextBillFees.Value;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								instalment.Amount = nextBillExtras.Value/ scheduleDates.CollectionCountOfUnprocessed();
								amount= nextBillExtras.Value;
							}
							else
							{
								// The next-bill fees and extras are combined and clamped at zero
								// before the even split.
								double newAmount = nextBillExtras.Value + nextBillFees.Value;
								if(newAmount <0)
									newAmount = 0;
								instalment.Amount = newAmount/scheduleDates.CollectionCountOfUnprocessed();
								amount = newAmount;
							}
						}
						else if(instalmentsFor.Code == "LB")
						{
							if(billContent.Code == "FEES")
							{
								if(this.lastBillFees.Value <0)
									this.lastBillFees.Value = 0;
								instalment.Amount = this.lastBillFees.Value/ scheduleDates.CollectionCountOfUnprocessed();
								amount= lastBillFees.Value;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.lastBillExtras.Value + this.lastBillFees.Value <0)
									this.lastBillExtras.Value = 0;
								instalment.Amount = this.lastBillExtras.Value/ scheduleDates.CollectionCountOfUnprocessed();
								amount = lastBillExtras.Value;
							}
							else
							{
							// The last-bill fees and extras are combined and clamped at zero
							// before the even split.
							double newAmount = lastBillExtras.Value + lastBillFees.Value;
							if(newAmount <0)
								newAmount = 0;

							instalment.Amount = newAmount/scheduleDates.CollectionCountOfUnprocessed();
							amount = newAmount;
							}
						}
						else if(instalmentsFor.Code == "AN")
						{
							if(billContent.Code == "FEES")
							{
								if(this.nextBillFees.Value <0)
									this.nextBillFees.Value = 0;

							instalment.Amount = this.nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms/ scheduleDates.CollectionCountOfUnprocessed();
							amount = nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

							instalment.Amount = this.nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms/ scheduleDates.CollectionCountOfUnprocessed();
							amount = nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms;

						}
							else
							{
								// The combined next bill is clamped, then multiplied by
								// BillingTerms. For example, 120 with 3 terms over 9 dates gives
								// 40 per instalment.
								double newAnAmount = nextBillExtras.Value + nextBillFees.Value;
								if(newAnAmount <0)
									newAnAmount = 0;

								instalment.Amount = newAnAmount* FeesCache.ParameterDirectDebit.BillingTerms/scheduleDates.CollectionCountOfUnprocessed();
								amount = newAnAmount* FeesCache.ParameterDirectDebit.BillingTerms;
							}
						}

						instalment.CollectionDate = scheduleDate.StartDate;
						instalment.BillContentAttribute.Value = billContent;
						instalment.InstalmentsForAttribute.Value = instalmentsFor;
						instalment.PayerPayForLinkId = this.PayerPayForLinkId;
						Instalments.Add(instalment);
					}
				}
			}

			// This forces the unprocessed instalments to sum to the target by adjusting the first
			// one. If no date qualified, amount stays 0 and the reconciliation only acts on
			// instalments already present.
			calcluateInstalmentAmounts(amount);

			TotalAmountAttribute.Value = Instalments.CalclulateTotalInstalments ();
		}
		/// <summary>
		/// apply the handling charge to the instalments as well as a value to the Hande
		/// </summary>
		/// <param name="handlingChargeType"> Percenatage or amount</param>
		/// <param name="handlingValue"> Value of the payers cahrge</param>
		public void CalculateHandlingCharge(IIDCodeDescriptionEntity handlingChargeType, double handlingValue)
		{
			// PER treats handlingValue as a percentage of the current TotalAmount. For example,
			// 2.5 on a total of 400 gives 10. AMT takes the value as a fixed charge. Any other
			// code leaves the previous charge in place, and that charge is still applied below.
			if(handlingChargeType.Code == "PER")
			{
				HandlingChargeAmount = (handlingValue/100) * TotalAmount;
			}
			else if (handlingChargeType.Code == "AMT")
			{
				HandlingChargeAmount = handlingValue;
			}

			// A ProcessedDate equal to DateTime(1,1,1) is the marker for an unprocessed instalment
			// throughout this class. The charge is added only when the first instalment is
			// unprocessed. Each call adds the current charge on top of whatever that instalment
			// already holds.
			if(  (Instalments.Value.Count>0) &&  (((FeesInstalment)Instalments.Value[0]).ProcessedDate == new DateTime(1,1,1))  )
			{
				((FeesInstalment)Instalments.Value[0]).Amount = ((FeesInstalment)Instalments.Value[0]).Amount + HandlingChargeAmount;
			}

			// The total is recomputed so that it includes the handling charge just added.
			TotalAmountAttribute.Value = Instalments.CalclulateTotalInstalments ();
		}

		/// <summary>
		/// Works in two passes. The first pass takes amounts already collected off the stored
		/// balances, or for AN totals them. The second pass reprices every unprocessed instalment
		/// from what remains, and the sum is then reconciled. The balance fields are written back,
		/// so the result depends on their values before the call.
		/// </summary>
		public void RecalculateInstalmentValue(IIDCodeDescriptionEntity instalmentsFor,IIDCodeDescriptionEntity billContent , bool includeExtrasInFirst)
		{
			int unprocessed = 0;
			double totalInstalmentAmount = 0;
			// Makes sure the handling charge is taken off the outstanding balance at most once
			// during this call, even though the check runs for every unprocessed instalment.
			bool handlingCharged = false;
			double antAmount =0;

			// First pass: only processed instalments, meaning those whose date differs from
			// DateTime(1,1,1), are counted here.
			foreach(FeesInstalment instalment in Instalments.Value)
			{
				if(instalment.ProcessedDate != new DateTime(1, 1, 1))
				{
					if(instalmentsFor.Code == "NB")
					{
						if(billContent.Code == "Both")
						{
							// A processed amount comes out of the fees if it fits, otherwise out
							// of the extras. If it fits in neither, it comes out of the fees and
							// the shortfall flows into the extras. For example, with fees 50,
							// extras 40 and 70 processed, the fees become -20, then the extras
							// become 20 and the fees 0.
							if(instalment.Amount <= this.nextBillFees.Value)
							{
								nextBillFees.Value = nextBillFees.Value - instalment.Amount;
							}
						else if(instalment.Amount <= this.nextBillExtras.Value)
						{
							nextBillExtras.Value = nextBillExtras.Value - instalment.Amount;
						}
						else
						{
							nextBillFees.Value = nextBillFees.Value - instalment.Amount;
							if(this.nextBillFees.Value < 0 && nextBillExtras.Value > 0)
							{
								nextBillExtras.Value = nextBillExtras.Value + nextBillFees.Value;
								nextBillFees.Value= 0;
							}
						}
						}
						else if(billContent.Code == "FEES")
						{
							nextBillFees.Value = nextBillFees.Value - instalment.Amount;
						}
						else if(billContent.Code == "Extras")
						{
							nextBillExtras.Value = nextBillExtras.Value - instalment.Amount;
						}
					}
					else if(instalmentsFor.Code == "LB")
					{
						if(billContent.Code == "Both")
						{
							if(instalment.Amount <= this.lastBillFees.Value)
							{
								lastBillFees.Value = lastBillFees.Value - instalment.Amount;
							}
							else if(instalment.Amount <= this.lastBillExtras.Value)
							{
										lastBillExtras.Value = lastBillExtras.Value - instalment.Amount;
							}
							else
							{
								lastBillFees.Value = lastBillFees.Value - instalment.Amount;
								if(this.lastBillFees.Value < 0 && lastBillExtras.Value > 0)
								{
									lastBillExtras.Value = lastBillExtras.Value + lastBillFees.Value;
									lastBillFees.Value= 0;
								}
							}
						}
						else if(billContent.Code == "FEES")
						{
							lastBillFees.Value = lastBillFees.Value - instalment.Amount;
						}
						else if(billContent.Code == "Extras")
						{
							lastBillExtras.Value = lastBillExtras.Value - instalment.Amount;
						}
					}
					else if(instalmentsFor.Code == "OB")
					{
						// Processed instalments flagged Posted are not deducted from the
						// outstanding balance.
						if(!instalment.Posted)
							outstandingBalance.Value = outstandingBalance.Value - instalment.Amount;
					}
					else if(instalmentsFor.Code == "NOB")
					{
						if(!instalment.Posted)
						{
							if(billContent.Code == "Both")
							{
								// The order of deduction is fees, then extras, then outstanding
								// balance. When the amount fits none of them, the shortfall
								// cascades from fees to extras and then to the balance.
								if(instalment.Amount <= this.nextBillFees.Value)
								{
									nextBillFees.Value = nextBillFees.Value - instalment.Amount;
								}
								else if(instalment.Amount <= this.nextBillExtras.Value)
								{
									nextBillExtras.Value = nextBillExtras.Value - instalment.Amount;
								}
								else if(instalment.Amount <= this.outstandingBalance.Value)
								{
									outstandingBalance.Value = outstandingBalance.Value - instalment.Amount;
								}
								else
								{
									nextBillFees.Value = nextBillFees.Value - instalment.Amount;
									if(this.nextBillFees.Value < 0 && nextBillExtras.Value > 0)
									{
										nextBillExtras.Value = nextBillExtras.Value + nextBillFees.Value;
										nextBillFees.Value= 0;
									}
									if(this.nextBillExtras.Value <0 && outstandingBalance.Value >0)
									{
										outstandingBalance.Value = outstandingBalance.Value + nextBillExtras.Value;
										nextBillExtras.Value = 0;
									}
								}
							}
							else if(billContent.Code == "FEES")
							{
								nextBillFees.Value = nextBillFees.Value - instalment.Amount;
							}
							else if(billContent.Code == "Extras")
							{
								nextBillExtras.Value = nextBillExtras.Value - instalment.Amount;
							}
						}
					}
					else if(instalmentsFor.Code == "AN")
					{
						// For AN the balances are not reduced. Processed amounts are summed into
						// antAmount, but only while the relevant next-bill figure is positive.
						if(billContent.Code == "FEES")
						{
							if(nextBillFees.Value >0)
								antAmount = antAmount + instalment.Amount;
						}
						else if(billContent.Code == "Extras")
						{
							if(nextBillExtras.Value >0)
								antAmount = antAmount + instalment.Amount;
						}
						else if(billContent.Code == "Both")
						{
							if((nextBillFees.Value >0) || (nextBillExtras.Value >0))
								antAmount = antAmount + instalment.Amount;
						}
					}
				}
			}

			// If the annual figure is already smaller than what was collected, both it and
			// antAmount are zeroed. For example, fees 100 with 3 terms give 300 against 320
			// collected, so fees and antAmount become 0.
			if(instalmentsFor.Code == "AN")
			{
				if(billContent.Code == "FEES")
				{
					if((nextBillFees.Value >0) &&  (nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms < antAmount))
					{
						antAmount = 0;
						nextBillFees.Value = 0;
					}
				}
				if(billContent.Code == "Extras")
				{
					if((nextBillExtras.Value >0) && (nextBillExtras.Value*FeesCache.ParameterDirectDebit.BillingTerms <antAmount))
					{
						antAmount = 0;
						nextBillExtras.Value = 0;
					}
				}
				if(billContent.Code == "Both")
				{
					if((nextBillFees.Value >0) || (nextBillExtras.Value >0))
					{
						if((nextBillExtras.Value*FeesCache.ParameterDirectDebit.BillingTerms + nextBillFees.Value*FeesCache.ParameterDirectDebit.BillingTerms) < antAmount)
						{
							antAmount = 0;
							nextBillExtras.Value = 0;
							nextBillFees.Value = 0;
						}
					}
				}
			}

			// Second pass: unprocessed instalments are repriced. The divisor comes from
			// InstalmentCountOfUnprocessed on the collection.
			if(includeExtrasInFirst)
			{
				foreach(FeesInstalment instalment in Instalments.Value)
				{
					if(instalment.ProcessedDate == new DateTime(1, 1, 1))
					{
						// The counter equals 1 only at the first unprocessed instalment, which is
						// the one that takes the extras.
						unprocessed ++;

						if(instalmentsFor.Code == "NB")
						{
							if(billContent.Code == "Both")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								if(this.nextBillFees.Value <0)
									nextBillFees.Value = 0;

								// For example, with fees 200, extras 30 and 2 unprocessed
								// instalments, the first becomes 30 + 100 = 130, the second 100,
								// and the target is 230.
								if(unprocessed == 1)
							{
								instalment.Amount = this.nextBillExtras.Value + this.nextBillFees.Value/ Instalments.InstalmentCountOfUnprocessed();
							}
							else
							{
								instalment.Amount = this.nextBillFees.Value/ Instalments.InstalmentCountOfUnprocessed();
							}
								totalInstalmentAmount = this.nextBillFees.Value + this.nextBillExtras.Value;
							}
							else if(billContent.Code == "FEES")
							{
								if(nextBillFees.Value <0)
									nextBillFees.Value = 0;
								instalment.Amount = nextBillFees.Value/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = this.nextBillFees.Value;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								if(Instalments.Value.Count == 0)
								{
									instalment.Amount = this.nextBillExtras.Value;
								}

								// This branch does not set the amount here. The target is set to
								// the extras, and the final reconciliation moves the gap onto the
								// first unprocessed instalment.
								totalInstalmentAmount = this.nextBillExtras.Value;
							}
						}
						else if(instalmentsFor.Code == "LB")
						{
							if(billContent.Code == "Both")
							{
								if(this.lastBillExtras.Value + this.lastBillFees.Value <0)
									this.lastBillExtras.Value = 0;

								if(this.lastBillFees.Value <0)
									this.lastBillFees.Value = 0;

								// This follows the same first-unprocessed rule as the NB branch,
								// applied to the last-bill figures.
								if(unprocessed == 1)
									{
										instalment.Amount = this.lastBillExtras.Value + this.lastBillFees.Value/ Instalments.InstalmentCountOfUnprocessed();
									}
									else
									{
										instalment.Amount = this.lastBillFees.Value/ Instalments.InstalmentCountOfUnprocessed();
							
									}
									totalInstalmentAmount = this.lastBillFees.Value + this.lastBillExtras.Value;
							}
							else if(billContent.Code == "FEES")
							{
								if(this.lastBillFees.Value <0)
									this.lastBillFees.Value = 0;

								instalment.Amount = this.lastBillFees.Value/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = this.lastBillFees.Value;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.lastBillExtras.Value + this.lastBillFees.Value <0)
									this.lastBillExtras.Value = 0;

								if(this.Instalments.Value.Count == 0)
								{
									instalment.Amount = this.lastBillExtras.Value;
								}
								totalInstalmentAmount = this.lastBillExtras.Value;
							}
						}
						else if(instalmentsFor.Code == "OB")
						{
							// When the relationship is Posted, the stored handling charge is
							// subtracted from the outstanding balance field itself before the
							// split. The new value persists after the call.
							if(this.Posted && !handlingCharged)
							{
								this.outstandingBalance.Value = this.outstandingBalance.Value - this.handlingChargeAmount.Value;
								handlingCharged = true;
							}
							if(outstandingBalance.Value <0)
								this.outstandingBalance.Value = 0;

							instalment.Amount = outstandingBalance.Value/ Instalments.InstalmentCountOfUnprocessed();
							totalInstalmentAmount = outstandingBalance.Value;
						}
						else if(instalmentsFor.Code == "NOB")
						{
							if(this.Posted && !handlingCharged)
							{
								this.outstandingBalance.Value = this.outstandingBalance.Value - this.handlingChargeAmount.Value;
								handlingCharged = true;
							}
							if(billContent.Code == "FEES")
							{
								double newAmount = 0;
								newAmount = this.outstandingBalance.Value + this.nextBillFees.Value;

								// Unlike the non-extras path, the FEES and Extras sums here are
								// not clamped at zero.
								instalment.Amount = newAmount/ this.Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = newAmount;
							}
							else if(billContent.Code == "Extras")
							{
								double extamount = 0;
								extamount = this.outstandingBalance.Value + this.nextBillExtras.Value;

								instalment.Amount = extamount/ this.Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = extamount;  
							}
							else
							{
								double ordaxtamount = 0;
								ordaxtamount = this.outstandingBalance.Value + this.nextBillFees.Value;

								// The balance plus fees is clamped at zero. The extras are added
								// to the target, not to each share.
								if(ordaxtamount <0)
									ordaxtamount = 0;

								if(Instalments.Value.Count == 0)
								{
									instalment.Amount = this.nextBillExtras.Value + (ordaxtamount - this.nextBillExtras.Value)/ Instalments.InstalmentCountOfUnprocessed();
								}
								else
								{
									instalment.Amount = ordaxtamount/ Instalments.InstalmentCountOfUnprocessed();
								}

								totalInstalmentAmount = ordaxtamount + this.nextBillExtras.Value;							
							}
						}
						else if(instalmentsFor.Code == "AN")
						{
							if(billContent.Code == "FEES")
							{
								if(this.nextBillFees.Value <0)
									this.nextBillFees.Value = 0;

								instalment.Amount = this.nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms/ this.Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								instalment.Amount = this.nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms/ this.Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms;

							}
							else
							{
								double anExtAmount = 0;
								anExtAmount =this.nextBillFees.Value;
								if(anExtAmount <0)
									anExtAmount = 0;

								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								if(Instalments.Value.Count == 0)
								{
									instalment.Amount = this.nextBillExtras.Value + (anExtAmount - this.nextBillExtras.Value)/ Instalments.InstalmentCountOfUnprocessed();
								}
								else
								{
									// Later instalments share the annual fees minus what was
									// already collected in antAmount.
									instalment.Amount = (anExtAmount* FeesCache.ParameterDirectDebit.BillingTerms  -antAmount)/ Instalments.InstalmentCountOfUnprocessed();
								}
								
								
								totalInstalmentAmount = anExtAmount * FeesCache.ParameterDirectDebit.BillingTerms + nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms - antAmount;
							}
						}
					}

					// This runs for every instalment in the collection, processed ones included.
					// Anything not New or Deleted is marked Updated so that it is saved again.
					if((instalment.Status != FeesEntityStatusEnum.New) && (instalment.Status != FeesEntityStatusEnum.Deleted))
					{
						instalment.Status = FeesEntityStatusEnum.Updated;
					}
				}
			}
			else
			{
				// Second pass without extras-first: each unprocessed instalment gets an even share
				// of the remaining figure.
				foreach(FeesInstalment instalment in Instalments.Value)
				{
					if(instalment.ProcessedDate == new DateTime(1, 1, 1))
					{
						if(instalmentsFor.Code == "OB")
						{
							// The handling charge is removed from a posted outstanding balance at
							// most once per call.
							if(this.Posted && !handlingCharged)
							{
								this.outstandingBalance.Value = this.outstandingBalance.Value - this.handlingChargeAmount.Value;
								handlingCharged = true;
							}
							if(outstandingBalance.Value <0)
								this.outstandingBalance.Value = 0;

							instalment.Amount = outstandingBalance.Value/ Instalments.InstalmentCountOfUnprocessed();
							totalInstalmentAmount = outstandingBalance.Value;
						}
						else if(instalmentsFor.Code == "NOB")
						{
							if(this.Posted && !handlingCharged)
							{
								this.outstandingBalance.Value = this.outstandingBalance.Value - this.handlingChargeAmount.Value;
								handlingCharged = true;
							}
							if(billContent.Code == "FEES")
							{
								double newAmount = 0;
								newAmount = this.outstandingBalance.Value + this.nextBillFees.Value;

								if(newAmount <0)
									newAmount = 0;

								instalment.Amount = newAmount/ this.Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = newAmount;
							}
							else if(billContent.Code == "Extras")
							{
								double extamount = 0;
								extamount = this.outstandingBalance.Value + this.nextBillExtras.Value;

								if(extamount <0)
									extamount = 0;

								instalment.Amount = extamount/ this.Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = extamount;  
							}
							else
							{
								// The balance, extras and fees are summed and clamped at zero,
								// then split evenly across the unprocessed instalments.
								double hgd =(outstandingBalance.Value + nextBillExtras.Value + nextBillFees.Value);
								if(hgd <0)
									hgd = 0;

							instalment.Amount = (hgd)/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = hgd;							
							}
						}
						else if(instalmentsFor.Code == "NB")
						{
							if(billContent.Code == "FEES")
							{
								if(nextBillFees.Value <0)
									nextBillFees.Value = 0;

								instalment.Amount = nextBillFees.Value/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = nextBillFees.Value;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								instalment.Amount = nextBillExtras.Value/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = nextBillExtras.Value;
							}
							else
							{
								double hgd = nextBillExtras.Value + nextBillFees.Value;
								if(hgd<0)
									hgd = 0;

								instalment.Amount = hgd/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = hgd;
							}
						}
						else if(instalmentsFor.Code == "LB")
						{
							if(billContent.Code == "FEES")
							{
								if(this.lastBillFees.Value <0)
									this.lastBillFees.Value = 0;

								instalment.Amount = this.lastBillFees.Value/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = lastBillFees.Value;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.lastBillExtras.Value + this.lastBillFees.Value <0)
									this.lastBillExtras.Value = 0;

								instalment.Amount = this.lastBillExtras.Value/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = lastBillExtras.Value;
							}
							else
							{
								double hgd = lastBillExtras.Value + lastBillFees.Value;
								if(hgd <0)
									hgd = 0;

								instalment.Amount = hgd/Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = hgd;
							}
						}
						else if(instalmentsFor.Code == "AN")
						{
							if(billContent.Code == "FEES")
							{
								if(this.nextBillFees.Value <0)
									this.nextBillFees.Value = 0;

								instalment.Amount = this.nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = nextBillFees.Value * FeesCache.ParameterDirectDebit.BillingTerms;
							}
							else if(billContent.Code == "Extras")
							{
								if(this.nextBillExtras.Value + this.nextBillFees.Value <0)
									this.nextBillExtras.Value = 0;

								instalment.Amount = this.nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms/ Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = nextBillExtras.Value * FeesCache.ParameterDirectDebit.BillingTerms;

							}
							else
							{
								double hgd = nextBillExtras.Value + nextBillFees.Value;
								if(hgd <0)
									hgd = 0;
								
								// The annual figure minus what was collected is split evenly. For
								// example, extras 20 and fees 80 with 3 terms give 300. With 100
								// collected and 2 unprocessed instalments, each becomes 100 and
								// the target is 200.
								instalment.Amount = (hgd * FeesCache.ParameterDirectDebit.BillingTerms-antAmount)/Instalments.InstalmentCountOfUnprocessed();
								totalInstalmentAmount = hgd* FeesCache.ParameterDirectDebit.BillingTerms - antAmount;
							}
						}
					}

					// Processed instalments are marked Updated here as well, unless they are New
					// or Deleted.
					if((instalment.Status != FeesEntityStatusEnum.New) && (instalment.Status != FeesEntityStatusEnum.Deleted))
					{
						instalment.Status = FeesEntityStatusEnum.Updated;
					}
				}
			}	
			// The reconciliation makes the unprocessed amounts add up exactly to the target
			// computed in the pass above.
			calcluateInstalmentAmounts(totalInstalmentAmount);

			// The total is rebuilt from all instalments, processed ones included.
			TotalAmountAttribute.Value = Instalments.CalclulateTotalInstalments ();
		}
		
		/// <summary>
		/// Moves any gap between the unprocessed, non-deleted sum and the target onto the first
		/// such instalment only. For example, with a target of 100 and three instalments of 33.33,
		/// the first becomes 33.34. If the sum exceeds the target by more than that instalment's
		/// amount, it becomes negative. With no eligible instalment, nothing changes.
		/// </summary>
		private void calcluateInstalmentAmounts(double totalInstalmentAmount)
		{
			double total = 0;
			//calculate the total of all the instalments already created
			foreach(FeesInstalment instalment in Instalments.Value)
			{
				if(instalment.Status != FeesEntityStatusEnum.Deleted && instalment.ProcessedDate == new DateTime(1, 1, 1))
				{
					// Processed and deleted instalments are left out, so the target must describe
					// only what is still to be collected.
					total = total + instalment.Amount;
				}
			}
			//if the total is more than the instalment total, then adjust the first instalment to make up out the difference
			if(total > totalInstalmentAmount)
			{
				foreach(FeesInstalment instalment in Instalments.Value)
				{
					if(instalment.Status != FeesEntityStatusEnum.Deleted && instalment.ProcessedDate == new DateTime(1, 1, 1))
					{
						instalment.Amount = instalment.Amount - (total - totalInstalmentAmount);
						// The method returns after the first match, so only one instalment absorbs
						// the whole difference.
						return;
					}
				}
			}
			else if (total < totalInstalmentAmount)
			{
				//if the total is less than the instalment total, then add the difference to the first unprocessed instalment 
				if(Instalments.Value.Count>0)
				{
					foreach(FeesInstalment instalment in Instalments.Value)
					{
						if(instalment.Status != FeesEntityStatusEnum.Deleted && instalment.ProcessedDate == new DateTime(1, 1, 1))
						{
							instalment.Amount = instalment.Amount + (totalInstalmentAmount - total);
							// The method returns after the first match, so the first unprocessed,
							// non-deleted instalment takes the whole shortfall.
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// populates the financial relationships with an instalment based on the given amount
		/// </summary>
		public void PopulateInstalments(FeesScheduleCollectionDates scheduleDates, double amount)
		{
			// Adds one instalment of the same flat amount for each non-deleted date with an
			// editable start date. The instalments-for and bill-content values are not set, and no
			// reconciliation is done.
			foreach(FeesScheduleCollectionDate scheduleDate in scheduleDates.Value)
			{
				if((scheduleDate.Status != FeesEntityStatusEnum.Deleted) && (!scheduleDate.StartDateAttribute.ReadOnly))
				{
					FeesInstalment instalment = new FeesInstalment();
					instalment.Amount = amount;
					instalment.CollectionDate = scheduleDate.StartDate;
					instalment.PayerPayForLinkId = this.PayerPayForLinkId;
					Instalments.Add(instalment);
				}
			}

			TotalAmountAttribute.Value = Instalments.CalclulateTotalInstalments ();
		}

		/// <summary>
		/// Brings the number of instalments into line with the date count, gives new instalments
		/// the flat amount, then assigns dates in order. Existing amounts are left as they are.
		/// </summary>
		public void RecalculateInstalmentValue(FeesScheduleCollectionDates scheduleDates, double amount)
		{
			//update the number of installemnts first
			if(Instalments.InstalmentCount() != scheduleDates.CollectionCount())
			{
				if(Instalments.InstalmentCount() < scheduleDates.CollectionCount())
				{
					//add the Instalments that are missing 
					int collectionCount = scheduleDates.CollectionCount() - Instalments.InstalmentCount();
					for(int i=0; i<collectionCount; i++)
					{
						// New instalments copy their instalments-for and bill-content values from
						// the first entry. When the collection is empty, this guard stops anything
						// being added.
						if(Instalments.InstalmentCount() >0)
						{
							FeesInstalment instalment = new FeesInstalment();
							instalment.InstalmentsForAttribute.Value = ((FeesInstalment)Instalments.Value[0]).InstalmentsForAttribute.Value;
							instalment.BillContentAttribute.Value = ((FeesInstalment)Instalments.Value[0]).BillContentAttribute.Value;
							instalment.PayerPayForLinkId = this.PayerPayForLinkId;
							instalment.Amount = amount;
							Instalments.Value.Add(instalment);
						}
					}
					
				}
				else if(Instalments.InstalmentCount() > scheduleDates.CollectionCount())
				{					
					//remove the excess instalments
					int instalmentCount = Instalments.InstalmentCount() - scheduleDates.CollectionCount();
					// Each pass walks backwards and marks the last unprocessed, non-deleted
					// instalment as Deleted. Processed instalments are never chosen. If too few
					// unprocessed ones remain, fewer are marked.
					for(int i=1; i<=instalmentCount; i++)
					{
						if(scheduleDates.CollectionCount() >0)
						{
							for(int j=Instalments.Value.Count-1; j>=0; j--)
							{
								FeesInstalment instalment = (FeesInstalment)Instalments.Value[j];
								if(instalment.ProcessedDate == new DateTime(1, 1, 1) && instalment.Status != FeesEntityStatusEnum.Deleted)
								{
									instalment.Status = FeesEntityStatusEnum.Deleted;
									break;
								}
							}
						}
					}
				}
			}

			// Only non-deleted dates are kept, in their original order, for matching to
			// instalments.
			FeesScheduleCollectionDates activeScheduleDates = new FeesScheduleCollectionDates(0);

			foreach(FeesScheduleCollectionDate scheduleDate in scheduleDates.Value)
			{
				if(scheduleDate.Status != FeesEntityStatusEnum.Deleted)
				{
					activeScheduleDates.Value.Add(scheduleDate);
				}
			}

			// Each non-deleted instalment takes the next active date in order. The active list
			// must therefore hold at least as many entries as there are non-deleted instalments,
			// or the index runs past its end.
			int counter = 0;
			foreach(FeesInstalment instalment in Instalments.Value)
			{
				if(instalment.Status != FeesEntityStatusEnum.Deleted)
				{
					instalment.CollectionDate = ((FeesScheduleCollectionDate)activeScheduleDates.Value[counter]).StartDate;
					if((instalment.Status != FeesEntityStatusEnum.New) && (instalment.Status != FeesEntityStatusEnum.Deleted))
					{
						// Instalments that are already saved are marked Updated because their
						// dates may have changed. New and Deleted statuses are kept.
						instalment.Status = FeesEntityStatusEnum.Updated;
					}
					counter++;
				}
			}

			TotalAmountAttribute.Value = Instalments.CalclulateTotalInstalments ();
		}

		/// <summary>
		/// Spreads the stored TotalAmount across the dates, keeping the first instalment's extra
		/// portion on the first instalment and excluding amounts already processed.
		/// </summary>
		public void RecalculateInstalmentValue(FeesScheduleCollectionDates scheduleDates, bool includeExtras)
		{
			double processedValue = 0;
			double diffValue = 0;
			int unprocessed = 0;
			// The count is captured before any instalments are added, so the scan below for the
			// base share only looks at instalments that already existed.
			int originalCount = Instalments.Value.Count;

			//update the number of installemnts first
			if(Instalments.InstalmentCount() != scheduleDates.CollectionCount())
			{
				if(Instalments.InstalmentCount() < scheduleDates.CollectionCount())
				{
					//add the Instalments that are missing 
					int collectionCount = scheduleDates.CollectionCount() - Instalments.InstalmentCount();
					for(int i=0; i<collectionCount; i++)
					{
						if(Instalments.InstalmentCount() >0)
						{
							// New instalments copy their instalments-for and bill-content values
							// from the first entry. Their amounts are set in the spreading loop
							// below.
							FeesInstalment instalment = new FeesInstalment();
							instalment.InstalmentsForAttribute.Value = ((FeesInstalment)Instalments.Value[0]).InstalmentsForAttribute.Value;
							instalment.BillContentAttribute.Value = ((FeesInstalment)Instalments.Value[0]).BillContentAttribute.Value;
							instalment.PayerPayForLinkId = this.PayerPayForLinkId;
							Instalments.Value.Add(instalment);
						}
					}
				}
				else if(Instalments.InstalmentCount() > scheduleDates.CollectionCount())
				{					
					//remove the excess instalments
					int instalmentCount = Instalments.InstalmentCount() - scheduleDates.CollectionCount();
					for(int i=1; i<=instalmentCount; i++)
					{
						if(scheduleDates.CollectionCount() >0)
						{
							for(int j=Instalments.Value.Count-1; j>=0; j--)
							{
								// Marks the last unprocessed, non-deleted instalment as Deleted,
								// one per outer pass. Processed instalments are never chosen.
								FeesInstalment instalment = (FeesInstalment)Instalments.Value[j];
								if(instalment.ProcessedDate == new DateTime(1, 1, 1) && instalment.Status != FeesEntityStatusEnum.Deleted)
								{
									instalment.Status = FeesEntityStatusEnum.Deleted;
									break;
								}
							}
						}
					}
				}
			}

			//calculate the total processed value
			foreach(FeesInstalment instalment in Instalments.Value)
			{
				// Sums the amounts already processed. The counter named unprocessed is incremented
				// once per processed instalment, so the divisor below is the date count minus the
				// processed count.
				if(instalment.ProcessedDate != new DateTime(1, 1, 1))
				{
					processedValue = processedValue + instalment.Amount;
					unprocessed ++;
				}
			}
			// Amount of the first non-deleted instalment after the first, among those there before
			// the ones added above, used as the base share
			// when measuring the first instalment's extra.
			double existingValue = 0;
			for(int i=1; i < originalCount; i++)
			{
				if((((FeesInstalment)Instalments.Value[i]).Status != FeesEntityStatusEnum.Deleted))
				{
					existingValue = ((FeesInstalment)Instalments.Value[i]).Amount;
					break;
				}
			}

			//remove the gross value already associated with the processed value
			if(Instalments.Value.Count > 1)
			{
				// The first instalment's excess over the base share is treated as the extras. For
				// example, with a total of 360 and instalments of 160, 100 and 100, diffValue is
				// 60 and 300 is spread as 100 each.
				if( (Instalments.Value.Count>1) && (((FeesInstalment)Instalments.Value[0]).ProcessedDate == new DateTime(1,1,1)) )
				{
					diffValue = ((FeesInstalment)Instalments.Value[0]).Amount- existingValue;
					totalAmount.Value = totalAmount.Value - diffValue;
				}
			}
			foreach(FeesInstalment instalment in Instalments.Value)
			{
				if(instalment.Status != FeesEntityStatusEnum.Deleted && instalment.ProcessedDate == new DateTime(1, 1, 1))
				{
					// With a processed total of 100 out of 300 and 4 dates, one of them processed,
					// each unprocessed instalment gets 200/3. When nothing has been processed, the
					// whole total is divided by every date.
					if(processedValue >0)
					{
						instalment.Amount = (totalAmount.Value - processedValue)/(scheduleDates.CollectionCount()-unprocessed);
					}
					else
					{
					instalment.Amount = totalAmount.Value/scheduleDates.CollectionCount();
					}
				}
			}
			
			if(Instalments.Value.Count >1)
			{
			// The extras are restored to the first instalment and to the total. In the example
			// above, the first instalment returns to 160 and the total to 360.
			if( (Instalments.Value.Count>1) &&  (((FeesInstalment)Instalments.Value[0]).ProcessedDate == new DateTime(1,1,1)) )
				{
					((FeesInstalment)Instalments.Value[0]).Amount = ((FeesInstalment)Instalments.Value[0]).Amount + diffValue;
					totalAmount.Value = totalAmount.Value + diffValue;;
				}
			}

			FeesScheduleCollectionDates activeScheduleDates = new FeesScheduleCollectionDates(0);

			// Only non-deleted dates are kept, in their original order, for matching to
			// instalments.
			foreach(FeesScheduleCollectionDate scheduleDate in scheduleDates.Value)
			{
				if(scheduleDate.Status != FeesEntityStatusEnum.Deleted)
				{
					activeScheduleDates.Value.Add(scheduleDate);
				}
			}

			int counter = 0;
			foreach(FeesInstalment instalment in Instalments.Value)
			{
				if(instalment.Status != FeesEntityStatusEnum.Deleted)
				{
					// Each non-deleted instalment takes the next active date in order, so the
					// active list must have enough entries for all of them.
					instalment.CollectionDate = ((FeesScheduleCollectionDate)activeScheduleDates.Value[counter]).StartDate;
					if((instalment.Status != FeesEntityStatusEnum.New) && (instalment.Status != FeesEntityStatusEnum.Deleted))
					{
						instalment.Status = FeesEntityStatusEnum.Updated;
					}
					counter++;
				}
			}

			// The target excludes processed amounts, because the reconciliation only adjusts
			// unprocessed instalments. TotalAmount is not recomputed from the collection here.
			calcluateInstalmentAmounts(totalAmount.Value - processedValue);			
		}


		/// <summary>
		/// Reassigns collection dates in order without touching any amounts. It follows the same
		/// rule as the recalculation overloads: there must be at least as many non-deleted dates as
		/// non-deleted instalments.
		/// </summary>
		public void UpdateDates(FeesScheduleCollectionDates scheduleDates)
		{

			FeesScheduleCollectionDates activeScheduleDates = new FeesScheduleCollectionDates(0);

			foreach(FeesScheduleCollectionDate scheduleDate in scheduleDates.Value)
			{
				if(scheduleDate.Status != FeesEntityStatusEnum.Deleted)
				{
					activeScheduleDates.Value.Add(scheduleDate);
				}
			}

			int counter = 0;
			foreach(FeesInstalment instalment in Instalments.Value)
			{
				if(instalment.Status != FeesEntityStatusEnum.Deleted)
				{
					instalment.CollectionDate = ((FeesScheduleCollectionDate)activeScheduleDates.Value[counter]).StartDate;
					if((instalment.Status != FeesEntityStatusEnum.New) && (instalment.Status != FeesEntityStatusEnum.Deleted))
					{
						// Instalments that are already saved are marked Updated because their
						// dates may have changed. New and Deleted statuses are kept.
						instalment.Status = FeesEntityStatusEnum.Updated;
					}
					counter++;
				}
			}
		}


		//used for updating a copy of a financial relationship
		public void Assign(FeesFinancialDebtorRelationship rel)
		{
			// Only the listed values are copied. References, the handling charge, Status and the
			// other fields keep this object's own values.
			this.InstalmentId = rel.InstalmentId;
			this.NextBillExtras = rel.NextBillExtras;
			this.NextBillFees = rel.NextBillFees;
			this.LastBillExtras = rel.LastBillExtras;
			this.LastBillFees = rel.LastBillFees;
			this.OutstandingBalance = rel.OutstandingBalance;
			this.PayerName = rel.PayerName;
			this.PayerPayForLinkId = rel.PayerPayForLinkId;
			this.PupilName = rel.PupilName;
			this.TotalAmount = rel.TotalAmount;
			this.OutstandingDays = rel.OutstandingDays;
			
			// Copies are appended to the existing collections, which are not cleared first. Each
			// instalment and date is a new object filled through its own Assign.
			foreach(FeesInstalment converted in rel.Instalments.Value)
			{
				FeesInstalment newInstalment = new FeesInstalment();
				newInstalment.Assign(converted);
				this.Instalments.Add(newInstalment);
			}

			foreach(FeesScheduleCollectionDate converted in rel.ScheduleDates.Value)
			{
				FeesScheduleCollectionDate newDate = new FeesScheduleCollectionDate();
				newDate.Assign(converted);
				this.ScheduleDates.Add(newDate);
			}
		}


		public void BuildSaveXMLforInstalments (XmlDocument xmlDoc)
		{
			// Delegates the instalment rows to the collection. The relationship's own row is
			// written by GeneratePayerIdXMLForInstalments.
			Instalments.GetSaveXMLForInstalments (xmlDoc);
		}

		public void BuildSaveXML (DatabaseXMLParameter xmlParameter)
		{
			// Delegates to the collection's XML parameter builder. This relationship's own columns
			// go through GenerateXML instead.
			Instalments.GetSaveXML (xmlParameter);
		}

		/// <summary>
		/// GenerateXML
		/// </summary>
		/// <param name="xmlParameter"></param>
		public void GenerateXML(DatabaseXMLParameter xmlParameter)
		{
			// The value order must match GetSaveXMLColumnNames: link id, handling charge, then the
			// status as its integer value.
			xmlParameter.AppendData(PayerPayForLinkIdAttribute
				, HandlingChargeAmountAttribute
				, Convert.ToInt32(Status));
		}						

		/// <summary>
		/// GetSaveXMLColumnNames		
		/// </summary>
		public static string[] GetSaveXMLColumnNames()
		{
			// These names label the values appended by GenerateXML, in the same order.
			return new string[] {"payer_payfor_link_id"
									,"handling_charge"
									,"status" };
		}

		/// <summary>
		/// BuildPayerIdXML
		/// </summary>
		public string BuildPayerIdXML(DatabaseXMLParameter xmlParameter )
		{
			// Appends this relationship's values first, then renders the content with the matching
			// column names.
			this.GenerateXML (xmlParameter);
			return xmlParameter.XMLContent (GetSaveXMLColumnNames());
		}

		/// <summary>
		/// BuildPayerIdXMLForInstalments
		/// </summary>
		public void BuildPayerIdXMLForInstalments(XmlDocument xmlDoc)
		{
			GeneratePayerIdXMLForInstalments(xmlDoc);
		}

		/// <summary>
		/// GeneratePayerIdXMLForInstalments
		/// </summary>
		public void GeneratePayerIdXMLForInstalments(XmlDocument xmlDoc)
		{
			// The document must already have a root element, because the new row is appended to
			// DocumentElement. Each call adds one row.
			XmlElement rowElement = xmlDoc.CreateElement("row");
			xmlDoc.DocumentElement.AppendChild(rowElement);
			rowElement.SetAttribute("payer_payfor_link_id", PayerPayForLinkId.ToString());														
			// The handling charge is written with the default ToString, so its format follows the
			// current culture.
			rowElement.SetAttribute("handling_charge", HandlingChargeAmount.ToString());
			rowElement.SetAttribute("status", Convert.ToInt32(Status).ToString());									  
		}

		public virtual void ClearChangeFlags()
		{
			// Clears this object's own attribute flags and then the instalments' flags, so Changed
			// reports false until something is edited again.
			AbstractAttribute.ClearChangeFlags(this);
			Instalments.ClearChangeFlags ();
		}

		public virtual bool Valid()
		{
			// Validates only this object's attributes. The instalments are not checked here.
			return AbstractAttribute.Valid(this);
		}

		public virtual bool Changed()
		{
			bool isChanged = AbstractAttribute.Changed(this);
			// The object counts as changed when any of its own attributes or any instalment has
			// changed.
			isChanged = isChanged || Instalments.Changed();
			return(isChanged);
		}

		public virtual void UndoChanges()
		{
			// Restores only this object's attributes. Instalment edits are not undone by this
			// call.
			AbstractAttribute.UndoChanges(this);
		}
		

	}
}
