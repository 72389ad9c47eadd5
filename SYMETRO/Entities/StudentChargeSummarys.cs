/*
 * Groups charge lines into StudentChargeSummary entries keyed by MaterSequenceNo and handles the
 * group list as one batch. The Populate overloads build a ChargeSummarys list from DataTables, can
 * link financial relationships and sibling discount positions, and pass the list to populate,
 * which creates one group per sequence number and lets each group take its charges. Other members
 * search the groups, count and total their charges, renumber them, mark them for update or
 * deletion, and write them as save XML through DatabaseXMLParameter. Saved groups and charges are
 * deleted by setting ToBeDeleted status rather than by removing them from the list.
 */
namespace SYMETRO.Entities{
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

public class StudentChargeSummarys : AbstractCollectionBase{

	public StudentChargeSummarys()
	{
	}


	/// <summary>
	/// Builds the groups straight from a charge DataTable through Populate.
	/// </summary>
	public StudentChargeSummarys(DataTable dataTable)
	{
		Populate(dataTable);
	}

  public override InformationDomainEnum InformationDomain
  {
    get { return InformationDomainEnum.Fees; }
  }
	protected override Type MemberEntityType
	{
		get {return (typeof (StudentChargeSummary));}
	}

  public override void Populate (DataTable dataTable)
  {
    // for selects only
    ChargeSummarys charges = new ChargeSummarys(dataTable);
    populate(charges);
	}
	
	

  /// <summary>
  /// Opens a new group whenever MaterSequenceNo differs from the previous charge's, so charges are
  /// expected in sequence order; a number that shows up again later gets no second group because of
  /// the lookup. maxSeq starts at -1, so the first charge always opens a group unless its own
  /// number is -1.
  /// </summary>
  private void populate (ChargeSummarys allCharges)
  {
    int maxSeq = -1;
    IntegerAttribute attr = new IntegerAttribute (InformationDomainEnum.Fees);

    foreach (ChargeSummary charge in allCharges)
    {
      if (maxSeq != charge.MaterSequenceNo)
      {
        maxSeq = charge.MaterSequenceNo;

        if (StudentChargeSummaryBySequence (maxSeq) == null)
			Add (new StudentChargeSummary(charge));
      }
    }
     
    // All groups are created before any of them takes its charges from the full list, and
    // ClearChangeFlags runs only after every group is filled.
    this.associateCharges (allCharges);
    ClearChangeFlags ();
  }

    public void Populate(DataTable chargeData, DataTable realtionData)
    {
        // for Final Bill Selects
        FinancialRelationshipSummarys relations= new FinancialRelationshipSummarys(realtionData);
        ChargeSummarys charges = new ChargeSummarys(chargeData);
        // Relationships are attached to the charges before grouping, so the groups are built from
        // charges that already carry them.
        charges.AssociateRelationships(relations);
        populate(charges);
    }


    public void Populate(DataTable chargeData, DataTable realtionData, DataTable chargesData, DataTable studentsData, DataTable siblingData)
    {
        // for Final Bill Selects with Sibling Discount
        FinancialRelationshipSummarys relations = new FinancialRelationshipSummarys(realtionData);
        ChargeSummarys charges = new ChargeSummarys(chargeData);
        charges.AssociateRelationships(relations);    // associates charges with relationship and sorts by muliple contacts
        
        ChargeSummarys onlyChargeSummary = new ChargeSummarys();
        onlyChargeSummary.Populate(chargesData);
        // A second, separately loaded charge list goes to the relationships, and siblings are
        // attached to the students so that each student can supply a SiblingDiscountPosition.
        relations.AssignCharges(onlyChargeSummary);

        FeesChargeableStudents students = new FeesChargeableStudents();
        students.Populate(studentsData);
        students.AssignSiblings(siblingData);
        
        populate(charges);
        
        // Copies a student's SiblingDiscountPosition onto every charge whose payer
        // ChargeablePersonId equals that student's ID. If several students match, the last one
        // wins, and a charge with no match keeps its current value.
        foreach (StudentChargeSummary studentChargeSummary in this)
        {
            foreach (ChargeSummary charge in studentChargeSummary.Charges)
            {
                foreach (FeesChargeableStudent student in students.Value)
                {
                    if (charge.Payer.ChargeablePersonId == student.ID)
                    {
                        charge.SiblingDiscountPosition = student.SiblingDiscountPosition;
                    }
                }
            }
        }
    }

    private void associateCharges (ChargeSummarys allCharges)
    {
      foreach (StudentChargeSummary student in List)
        student.Populate (allCharges);
    }

    /// <summary>
    /// Linear search that returns the first group with the sequence number, or null when no group
    /// has it.
    /// </summary>
    private StudentChargeSummary StudentChargeSummaryBySequence (int sequence)
    {
        foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
          if (studentStudentChargeSummary.MaterSequenceNo == sequence)
            return studentStudentChargeSummary;
        return null;
    }

    /// <summary>
    /// Returns the index at which the group was added.
    /// </summary>
    public int Add (StudentChargeSummary studentStudentChargeSummary)
    {
        return List.Add (studentStudentChargeSummary);
    }

    /// <summary>
    /// Remove() on the group always runs first. A group whose first charge is NotSet is then
    /// dropped from the list outright; any other group, including one with no charges, stays in the
    /// list marked ToBeDeleted.
    /// </summary>
    public void Remove (StudentChargeSummary studentStudentChargeSummary)
    {
        studentStudentChargeSummary.Remove ();
        if (studentStudentChargeSummary.Charges.Count > 0 && studentStudentChargeSummary.Charges [0].Status == InformationStatusEnum.NotSet)
			List.Remove (studentStudentChargeSummary);
		else
	        studentStudentChargeSummary.Status = InformationStatusEnum.ToBeDeleted;
    }

    /// <summary>
    /// Merges another collection and skips groups that IndexOf already finds here, so adding the
    /// same group twice keeps one entry.
    /// </summary>
    public void Add (StudentChargeSummarys StudentChargeSummarys)
    {
        foreach (StudentChargeSummary studentStudentChargeSummary in StudentChargeSummarys.List)
            if (List.IndexOf (studentStudentChargeSummary) < 0)
                List.Add (studentStudentChargeSummary);
    }

    public CollectionBase GetList ()
    {
        return List as CollectionBase;
    }

    /// <summary>
    /// Returns true as soon as one group not marked ToBeDeleted matches the pupil reference, charge
    /// code ID and interim flag, all read from the group itself, and false otherwise.
    /// </summary>
    public bool ExistsStudentCharge(String pupilRef, int chargeCodeId, bool interim)
    {
		foreach (StudentChargeSummary studStuChargeSumm in List)
			if (studStuChargeSumm.Payer.PupilRef == pupilRef)
			{
			  if (studStuChargeSumm.ChargeCode.ID == chargeCodeId)
			  {
				if (studStuChargeSumm.Interim == interim)
				{
				  if (studStuChargeSumm.Status != InformationStatusEnum.ToBeDeleted)
					return true;
				}
		  	  }
			}
		return false;
    }

	// this function is required because there can be a difference matching payers and payee's
    public bool ExistsStudentCharge(String pupilRef, int chargeCodeId, bool interim, string payerRef)
    {
		// A group with more than one charge is checked charge by charge against each charge's own
		// payer, so it matches if any one charge matches pupil, code, interim flag and payer
		// reference. Groups with zero or one charge are checked on their own properties.
		foreach (StudentChargeSummary studStuChargeSumm in List)
		{
			if (studStuChargeSumm.Charges.Count > 1)
			{
				foreach (ChargeSummary chargeSumm in studStuChargeSumm.Charges)
				{
					if (chargeSumm.Payer.PupilRef == pupilRef)
					{
						if (chargeSumm.ChargeCode.ID == chargeCodeId)
						{
							if (chargeSumm.Interim == interim)
							{
								if (chargeSumm.Payer.PayerRef == payerRef)
								{
									if (chargeSumm.Status != InformationStatusEnum.ToBeDeleted)
										return true;
								}
							}
						}
					}
				}
			}
			else
			{
				if (studStuChargeSumm.Payer.PupilRef == pupilRef)
				{
					if (studStuChargeSumm.ChargeCode.ID == chargeCodeId)
					{
						if (studStuChargeSumm.Interim == interim)
						{
							if (studStuChargeSumm.Payer.PayerRef == payerRef)
							{
								if (studStuChargeSumm.Status != InformationStatusEnum.ToBeDeleted)
									return true;
							}
						}
					  }
				  }
			}
		}
		return false;
    }


    /// <summary>
    /// ToBeDeleted charges are never included. Of the charges linked to financialRelationId, saved
    /// ones are included only when their ChargeBillBatchId differs from batchNo, while NotSet ones
    /// are included whatever their batch.
    /// </summary>
    public ChargeSummarys GetLinkedChargeSummarys(int financialRelationId, int batchNo)
    {
        // returns linked charges for this batch or charges that have been removed from another batch (have status == ToBeDeleted)
        ChargeSummarys chargeSummarysColl = new ChargeSummarys();
        foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
        {
            foreach (ChargeSummary charge in studentStudentChargeSummary.Charges)
            {
                if (charge.Status != InformationStatusEnum.ToBeDeleted)
                    if (charge.Payer.PayerPayForLinkIDAttribute.Value == financialRelationId)
                    {
                        if (charge.Status != InformationStatusEnum.NotSet)
                        {
                            if (charge.ChargeBillBatchId != batchNo)
                            {
                                chargeSummarysColl.Add(charge);
                            }
                        }
                        else
                        {       // add charges that are not yet saved
							chargeSummarysColl.Add(charge);
                        }
                    }
            }
		}
        return chargeSummarysColl;
    }

	/// <summary>
	/// Membership is decided by chargeSummarysColl.Exists, and ToBeDeleted charges are always left
	/// out.
	/// </summary>
	public ChargeSummarys GetLinkedChargeSummarys(int financialRelationId, ChargeSummarys chargeSummarysColl)
	{
		// returns linked charges that are not in chargeSummarysColl passed as parameter
		ChargeSummarys linkedChargeSummarysColl = new ChargeSummarys();
		foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
		{
			foreach (ChargeSummary charge in studentStudentChargeSummary.Charges)
			{
				if (charge.Status != InformationStatusEnum.ToBeDeleted)
					if (charge.Payer.PayerPayForLinkIDAttribute.Value == financialRelationId)
						if (chargeSummarysColl.Exists(charge) == false)
						{	// charge not in chargeSummarysColl
							linkedChargeSummarysColl.Add(charge);
						}
			}
		}
		return linkedChargeSummarysColl;
	}


	/// <summary>
	/// Sums the group amounts and skips groups marked ToBeDeleted. Credit-type amounts always count
	/// as non-positive, and a group with no ChargeCode adds its raw amount. Example: a FEE of 100
	/// and a CREDIT of 40 give 100 − 40 = 60, plus each group's VatAmount when VAT is applied.
	/// </summary>
	public double GetBatchValue()
    {
        double sum = 0;

        foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
        {
            if (studentStudentChargeSummary.Status != InformationStatusEnum.ToBeDeleted)
            {
                // need to negate the value of the charge if chargecode = Credit, since both Gross and Net prices are
                // likely to be negative already
                if (studentStudentChargeSummary.ChargeCode != null)
                {
                    if (studentStudentChargeSummary.ChargeCode.Type.Code == "CREDIT" || studentStudentChargeSummary.ChargeCode.Type.Code == "CEXTRA")
                    {
                        if (studentStudentChargeSummary.Amount > 0)
                            sum += -studentStudentChargeSummary.Amount;
                        else
                            sum += studentStudentChargeSummary.Amount;
                    } 
                    else
                        sum += studentStudentChargeSummary.Amount;
                } 
                else
                    sum += studentStudentChargeSummary.Amount;
                        

                // This is required so that the VAT amount, which is NOT displayed in the GUI or processed within the system, is also summed, but only
                // when the VAT parameter 'Vat Applied' is set
				if (!FeesCache.ParameterSetting.VatAppliedAttribute.IsNull)
				{
					if (FeesCache.ParameterSetting.VatApplied)
					{
						sum += studentStudentChargeSummary.VatAmount;
					}
				}

            }
        }
        return sum;
    }

    /// <summary>
    /// Counts every charge in every group, including ToBeDeleted charges and charges in deleted
    /// groups.
    /// </summary>
    public int GetTotalEntriesValue()
    {
        int entryCount = 0;
        double temp = 0;

        foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
        {
            foreach (ChargeSummary charge in studentStudentChargeSummary.Charges)
            {
                temp = charge.Amount;
                entryCount ++;
            }
        }
        return entryCount;
    }
	
	// counts only the charges that are not marked for deletion
	public int GetTotalEntriesValueForGridEntry()
	{
		int entryCount = 0;
		double temp = 0;

		foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
		{
			foreach (ChargeSummary charge in studentStudentChargeSummary.Charges)
			{
				if (charge.Status != InformationStatusEnum.ToBeDeleted)
				{
					temp = charge.Amount;
					entryCount ++;
				}
			}
		}
		return entryCount;
	}




    /// <summary>
    /// Numbers charges 1, 2, 3 and on across the groups in list order. Groups marked ToBeDeleted
    /// are skipped and keep their old numbers, so group A with two charges and group C with one,
    /// around a deleted group B, get 1, 2 and 3. Saved, non-deleted charges are set to
    /// ToBeUpdateded so the new numbers are written.
    /// </summary>
    public void SetSequenceNo()
    {
        int sequenceNo = 0;

        foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
        {
            if (studentStudentChargeSummary.Status != InformationStatusEnum.ToBeDeleted)
            {
                foreach (ChargeSummary charge in studentStudentChargeSummary.Charges)
                {
                    charge.SequenceNo = ++sequenceNo;
                    if (charge.Status != InformationStatusEnum.NotSet && charge.Status != InformationStatusEnum.ToBeDeleted)
                        charge.Status = InformationStatusEnum.ToBeUpdateded;
                }
            }
        }
    }

    /// <summary>
    /// Counts groups, not charges, that are marked ToBeDeleted.
    /// </summary>
    public int ToDeleteCount
    {
        get
        {
            int count = 0;
            foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
            {
                if (studentStudentChargeSummary.Status == InformationStatusEnum.ToBeDeleted)
                    count++;
            }
            return count;
        }
    }

    /// <summary>
    /// new hides the base IndexOf and forwards the call to the inner List.
    /// </summary>
    public new int IndexOf (Object obj)
    {
        return List.IndexOf(obj);
    }

	
	/// <summary>
	/// Builds the save XML for all charges that have a bill payer
	/// </summary>
    public string GetLinesSaveXMLContent ()
    {
      return getLinesSaveXMLContent();
    }

	/// <summary>
	/// Allows for removal of zero amounts pre-save
	/// </summary>
	public string GetLinesSaveXMLContent(bool removeZeroAmounts)
	{
		if (removeZeroAmounts)
		{
			return getLinesSaveXMLContentZeroAmountsRemoved();
		}
		else
		{
			return getLinesSaveXMLContent();
		}
	}

	/// <summary>
	/// A NotSet charge with a zero amount is skipped. Every other charge is written, and a saved
	/// charge whose amount is 0 is first marked ToBeDeleted. Unlike getLinesSaveXMLContent, this
	/// path does not filter on BillPayerId.
	/// </summary>
	private string getLinesSaveXMLContentZeroAmountsRemoved()
	{
		DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter ();
		foreach (StudentChargeSummary studentStudentChargeSummary in List)
		{
			foreach (ChargeSummary charge in studentStudentChargeSummary.Charges)
			{
				if ((charge.Status != InformationStatusEnum.NotSet) || (charge.Amount != 0))
				{
					if (charge.Amount == 0)
						charge.Status = InformationStatusEnum.ToBeDeleted;
					charge.BuildSaveXML (xmlParameter);
				}
			}
		}
		return xmlParameter.XMLContent (ChargeSummary.GetSaveXMLColumnNames ());
	}

    private string getLinesSaveXMLContent ()
    {
      DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter ();
      foreach (StudentChargeSummary studentStudentChargeSummary in this.List)
      {
        foreach (ChargeSummary charge in studentStudentChargeSummary.Charges)
        {
          // Charges without a positive BillPayerId are left out of the XML.
          if (charge.Payer.BillPayerId > 0)
            charge.BuildSaveXML (xmlParameter);
        }
      }
      return xmlParameter.XMLContent (ChargeSummary.GetSaveXMLColumnNames ());
    }

	#region Properties

    public StudentChargeSummary this[int index]
	{
		// The as cast returns null for an item that is not a StudentChargeSummary.
		get {return List[index] as StudentChargeSummary;}
		set {List[index] = value;}
	}

	#endregion

}

}
