/*
 * Recomputes the amounts of percentage-based charges in a list of FeesCharge objects from the
 * amounts of the charges their charge codes are associated with. Recalculate handles charges that
 * depend directly on one changed charge code through the recursive getSumForValues, and then
 * copies the results into CreditAmount or DebitAmount. RecalculateDiscount sweeps the list
 * repeatedly and computes FP, VP and SD charges only once their FP or VP children are finished,
 * using NewSumOfChargeCode and, for SD, the sibling discount table. Both methods change the
 * charges in place and use the Recalculated and TempRecalculated flags as shared progress markers;
 * Recalculate clears TempRecalculated on every charge before it starts.
 */
using System;
using System.Collections.Generic;

namespace SYMETRO.Entities
{
    public class PercentageCalculation
    {
        public PercentageCalculation()
        {
        }

        /// <summary>
        /// Returns a charge's value for percentage purposes. A charge whose code has associations
        /// is treated as a percentage charge: for each association it totals the values of every
        /// charge in the list that carries the child code, recursing into them, and adds the
        /// association's percentage of that subtotal to chargeCodeSum. A charge with no
        /// associations is a leaf and returns its own amount, or 0 when it is ToBeDeleted or, with
        /// authorised true, not authorised. Example: a 10% association to a code held by charges of
        /// 100 and 50 gives 0.10 × 150 = 15.
        /// </summary>
        private double getSumForValues(FeesCharge charge, double tempsum, double chargeCodeSum, bool authorised, List<FeesCharge> chargeSummarys)
        {
            if (charge.ChargeCode.Associations.Count > 0)
            {
                // Each association is totalled on its own; tempsum is reset after use so one
                // association's children never feed into the next.
                foreach (ChargeCodeAssociation Association in charge.ChargeCode.Associations)
                {
                    bool calcStarted = false;

                    // Several charges may carry the same child code, and all of them are added.
                    // Every leaf path overwrites the tempsum passed in and returns only that
                    // child's amount, so tempsum builds up as 100, then 100 + 50.
                    foreach (FeesCharge ChargeSummary in chargeSummarys)
                    {
                        if (ChargeSummary.ChargeCode.ChargeCodeID == Association.ChildChargeCode.ChargeCodeID)
                        {

                            tempsum += getSumForValues(ChargeSummary, tempsum, chargeCodeSum, authorised, chargeSummarys);

                            calcStarted = true;
                        }
                    }
                    // The percentage is applied only when at least one charge with the child code
                    // was found, so an association with no matching charge adds nothing. When the
                    // charge has its own ChargePercentage set, that value replaces the
                    // association's Percentage for every association.
                    if (calcStarted)
                    {
                        // Check for percentage override
                        if (!charge.ChargePercentageAttribute.IsNull)
                            chargeCodeSum += (charge.ChargePercentage / 100) * tempsum;
                        else
                            chargeCodeSum += (Association.Percentage / 100) * tempsum;

                        tempsum = 0;
                    }

                }
                // Credit-type codes (CREDIT, CEXTRA) must come out non-positive: a positive sum is
                // negated, and a zero or negative one is left as it is.
                if (charge.ChargeCode.TypeAttribute.Value.Code == "CREDIT" || charge.ChargeCode.TypeAttribute.Value.Code == "CEXTRA")
                {
                    if (chargeCodeSum > 0)
                        chargeCodeSum = -chargeCodeSum;
                }
                return chargeCodeSum;
            }
            else
            {
                // Leaf case. A charge marked ToBeDeleted contributes 0.
                if (charge.Status != InformationStatusEnum.ToBeDeleted)
                {
                    // With authorised true only charges whose own Authorised flag is true count,
                    // and the rest contribute 0; with authorised false every non-deleted charge
                    // counts whatever its own flag.
                    if (authorised == true)
                    {
                        if (charge.Authorised == authorised)
                        {
                            // Forces credit amounts non-positive: 25 becomes -25, and -25 stays
                            // -25.
                            if (charge.ChargeCode.TypeAttribute.Value.Code == "CREDIT" || charge.ChargeCode.TypeAttribute.Value.Code == "CEXTRA")
                            {
                                if (charge.Amount > 0)
                                    tempsum = -charge.Amount;
                                else
                                    tempsum = charge.Amount;
                            }
                            else
                            {
                                tempsum = charge.Amount;
                            }
                        }
                        else
                        {
                            tempsum = 0;
                        }
                    }
                    else
                    {
                        if (charge.ChargeCode.TypeAttribute.Value.Code == "CREDIT" || charge.ChargeCode.TypeAttribute.Value.Code == "CEXTRA")
                        {
                            if (charge.Amount > 0)
                                tempsum = -charge.Amount;
                            else
                                tempsum = charge.Amount;
                        }
                        else
                        {
                            tempsum = charge.Amount;
                        }
                    }
                }
                else
                {
                    tempsum = 0;
                }
            }

            return tempsum;
        }


        // This function recalculates the value of a N:1 percentage charge.
        public void Recalculate(int chargeCodeId, List<FeesCharge> chargeSummarys)
        {
            // TempRecalculated is cleared on every charge first. It is set again only for charges
            // updated here, and RecalculateDiscount treats a set flag as already done.
            foreach (FeesCharge chargeSummary in chargeSummarys)
            {
                chargeSummary.TempRecalculated = false;
            }

            // Collects FP and VP charges whose code has an association to chargeCodeId. A charge
            // is added once for each matching association, so a code associated twice with
            // chargeCodeId is listed twice; results are later matched back by ID.
            List<object> tempChargeSummarys = new List<object>();
            // create a temporary list of charges that need to be recalculated
            foreach (FeesCharge chargeSummary in chargeSummarys)
            {
                if (chargeSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "FP"
                    || chargeSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "VP")
                {
                    foreach (ChargeCodeAssociation Association in chargeSummary.ChargeCode.Associations)
                    {
                        if (Association.ChildChargeCode.ChargeCodeID == chargeCodeId)
                        {
                            tempChargeSummarys.Add(chargeSummary);
                        }
                    }
                }
            }
            // for each of these items recalculate the amount.
            foreach (FeesCharge tempChargeSummary in tempChargeSummarys)
            {
                // flag marks a charge with at least one percentage-based child (FP, VP or SD).
                // Such charges are skipped here and keep their old amount and flags.
                bool flag = false;
                foreach (ChargeCodeAssociation Association in tempChargeSummary.ChargeCode.Associations)
                {
                    if (Association.ChildChargeCode.CalculationMethodAttribute.Value.Code == "FP"
                        || Association.ChildChargeCode.CalculationMethodAttribute.Value.Code == "VP"
                        || Association.ChildChargeCode.CalculationMethodAttribute.Value.Code == "SD")
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    // Starts the recursion with both running sums at 0 and passes the charge's own
                    // Authorised flag, so an authorised percentage charge is built only from
                    // authorised children.
                    tempChargeSummary.Amount = getSumForValues(tempChargeSummary, 0, 0, tempChargeSummary.Authorised, chargeSummarys);
                    tempChargeSummary.Recalculated = true;

                    // getSumForValues already makes a credit result non-positive. This step also
                    // forces VatAmount non-positive, so a VatAmount of 3 becomes -3.
                    if (tempChargeSummary.ChargeCode.TypeAttribute.Value.Code == "CREDIT" || tempChargeSummary.ChargeCode.TypeAttribute.Value.Code == "CEXTRA")
                    {
                        if (tempChargeSummary.Amount > 0)
                            tempChargeSummary.Amount = -tempChargeSummary.Amount;

                        if (tempChargeSummary.VatAmount > 0)
                            tempChargeSummary.VatAmount = -tempChargeSummary.VatAmount;
                    }

                    // Only charges in neither ToBeDeleted nor NotSet are moved to ToBeUpdateded;
                    // those two statuses are kept.
                    if (tempChargeSummary.Status != InformationStatusEnum.ToBeDeleted && tempChargeSummary.Status != InformationStatusEnum.NotSet)
                        tempChargeSummary.Status = InformationStatusEnum.ToBeUpdateded;
                }
            }
            // Copy the amounts back to the original chargeSummarys
            foreach (FeesCharge chargeSummary in chargeSummarys)
            {
                // Copies the results onto every charge in chargeSummarys whose ID matches a
                // recalculated entry.
                foreach (FeesCharge recalchargeSummary in tempChargeSummarys)
                {
                    if (chargeSummary.ID == recalchargeSummary.ID && recalchargeSummary.Recalculated)
                    {
                        chargeSummary.Amount = recalchargeSummary.Amount;
                        chargeSummary.VatAmount = recalchargeSummary.VatAmount;
                        chargeSummary.Recalculated = recalchargeSummary.Recalculated;
                        // TempRecalculated is set after the earlier reset so RecalculateDiscount
                        // will not compute this charge again. Credit types then write the amount
                        // to CreditAmount and FEE or EXTRA types to DebitAmount; any other type
                        // updates neither.
                        chargeSummary.TempRecalculated = true;
                        // Update Batch Totals 
                        if (chargeSummary.ChargeCode.Type.Code == "CREDIT" || chargeSummary.ChargeCode.Type.Code == "CEXTRA")
                            chargeSummary.CreditAmount = chargeSummary.Amount;
                        else if (chargeSummary.ChargeCode.Type.Code == "FEE" || chargeSummary.ChargeCode.Type.Code == "EXTRA")
                            chargeSummary.DebitAmount = chargeSummary.Amount;
                        if (chargeSummary.Status != InformationStatusEnum.ToBeDeleted && chargeSummary.Status != InformationStatusEnum.NotSet)
                            chargeSummary.Status = InformationStatusEnum.ToBeUpdateded;
                    }
                }
            }
        }


        /// <summary>
        /// Recomputes the pending FP, VP and SD charges in dependency order. It first counts the
        /// pending charges, then sweeps the list repeatedly; in each sweep a charge is computed
        /// only once none of its FP or VP children is still pending, so a chain of dependent
        /// charges may take several sweeps. Every computed charge, and the charge with code
        /// chargeCodeId itself, is marked TempRecalculated and counted once, and the loop ends when
        /// that count reaches the pending total.
        /// </summary>
        public void RecalculateDiscount(int chargeCodeId, int siblingDiscountPosition, List<FeesCharge> chargeSummarys)
        {
            int recalCount = 0;
            int countOfPercentageChargeCodes = 0;

            // Charges already flagged Recalculated are left out of the target count.
            foreach (FeesCharge chargeSummary in chargeSummarys)
            {
                if (chargeSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "FP"
                    || chargeSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "VP" 
					|| chargeSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "SD")
                {
                    // if recalculation is not flagged then increment count
                    if (chargeSummary.Recalculated != true)
                    {
                        countOfPercentageChargeCodes++;
                    }
                }
            }

            while (recalCount < countOfPercentageChargeCodes)
            {
                foreach (FeesCharge chargeSummary in chargeSummarys)
                {
                    // flag is reset for each charge. It is set when one of the charge's FP or VP
                    // children is still pending, meaning not TempRecalculated, not ToBeDeleted and
                    // not Recalculated.
                    bool flag = false;
                    if (chargeSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "FP"
                        || chargeSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "VP")
                    {
                        // The charge for the changed code chargeCodeId is never recomputed here;
                        // it is only counted further down.
                        if (chargeSummary.Recalculated == false && chargeSummary.TempRecalculated == false && chargeSummary.ChargeCode.ID != chargeCodeId)
                        {
                            foreach (ChargeCodeAssociation Association in chargeSummary.ChargeCode.Associations)
                            {
                                foreach (FeesCharge aSummary in chargeSummarys)
                                {
                                    if (aSummary.ChargeCode.ChargeCodeID == Association.ChildChargeCode.ChargeCodeID)
                                    {
                                        if (aSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "FP"
                                            || aSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "VP")
                                        {
                                            if (aSummary.TempRecalculated == false && aSummary.Status != InformationStatusEnum.ToBeDeleted && aSummary.Recalculated != true)
                                            {
                                                flag = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // Amount and VatAmount restart from 0, and Amount is rebuilt as the
                            // sum over associations of the rounded percentage of each child code's
                            // total. Example: an override of 12.5% on a child total of 333.33
                            // gives 41.66625, which is added as 41.67.
                            if (!flag)
                            {
                                chargeSummary.Amount = 0;
                                chargeSummary.VatAmount = 0;
                                foreach (ChargeCodeAssociation Association in chargeSummary.ChargeCode.Associations)
                                {
                                    double calcSum = 0;
                                    double calcAmount = 0;
                                    double calcVat = 0;
                                    // NewSumOfChargeCode reads the children's current Amount,
                                    // which is why pending FP and VP children have to be finished
                                    // first. A credit-type child total is made non-positive before
                                    // the percentage is taken.
                                    calcSum = NewSumOfChargeCode(Association.ChildChargeCode.ChargeCodeID, chargeSummary.Authorised, chargeSummarys);
                                    if (Association.ChildChargeCode.TypeAttribute.Value.Code == "CREDIT" || Association.ChildChargeCode.TypeAttribute.Value.Code == "CEXTRA")
                                    {
                                        if (calcSum > 0)
                                            calcSum = -calcSum;
                                    }
                                    // A percentage set on the charge itself overrides each
                                    // association's Percentage.
                                    if (!chargeSummary.ChargePercentageAttribute.IsNull)
                                    {
                                        calcAmount = (chargeSummary.ChargePercentage / 100) * calcSum;
                                        chargeSummary.Amount = chargeSummary.Amount + Math.Round(calcAmount, 2);
                                    }
                                    else
                                    {
                                        calcVat = (Association.Percentage / 100) * calcSum;
                                        chargeSummary.Amount = chargeSummary.Amount + Math.Round(calcVat, 2);
                                    }
                                }
                                // The same sign rule for credit-type charges as in Recalculate.
                                if (chargeSummary.ChargeCode.TypeAttribute.Value.Code == "CREDIT" || chargeSummary.ChargeCode.TypeAttribute.Value.Code == "CEXTRA")
                                {
                                    if (chargeSummary.Amount > 0)
                                        chargeSummary.Amount = -chargeSummary.Amount;
                                    if (chargeSummary.VatAmount > 0)
                                        chargeSummary.VatAmount = -chargeSummary.VatAmount;
                                }
                                if (chargeSummary.Status != InformationStatusEnum.ToBeDeleted && chargeSummary.Status != InformationStatusEnum.NotSet)
                                    chargeSummary.Status = InformationStatusEnum.ToBeUpdateded;

                                // Marking the charge TempRecalculated removes it from later sweeps
                                // and lets charges that depend on it go ahead.
                                chargeSummary.TempRecalculated = true;
                                recalCount++;
                            }
                        }
                        // The changed charge code counts toward the target once, the first time it
                        // is seen without TempRecalculated.
                        if (chargeSummary.ChargeCode.ID == chargeCodeId)
                        {
                            if (chargeSummary.TempRecalculated == false)
                            {
                                chargeSummary.TempRecalculated = true;
                                recalCount++;
                            }
                        }
                    }

                    // SD charges go through the same dependency check but take their percentage
                    // from the sibling discount table instead of the associations.
                    if (chargeSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "SD")
                    {
                        // Positions 1 to 4 pick the matching sibling discount and any position
                        // above 4 picks the fifth. A position of 0 or less leaves the percentage
                        // at 0, so the charge becomes 0.
                        double SiblingDiscountPercentage = 0;
                        if (siblingDiscountPosition == 1)
                            SiblingDiscountPercentage = chargeSummary.ChargeCode.SiblingDiscount.FirstSiblingDiscount;
                        else if (siblingDiscountPosition == 2)
                            SiblingDiscountPercentage = chargeSummary.ChargeCode.SiblingDiscount.SecondSiblingDiscount;
                        else if (siblingDiscountPosition == 3)
                            SiblingDiscountPercentage = chargeSummary.ChargeCode.SiblingDiscount.ThirdSiblingDiscount;
                        else if (siblingDiscountPosition == 4)
                            SiblingDiscountPercentage = chargeSummary.ChargeCode.SiblingDiscount.FourthSiblingDiscount;
                        else if (siblingDiscountPosition > 4)
                            SiblingDiscountPercentage = chargeSummary.ChargeCode.SiblingDiscount.FifthSiblingDiscount;

                        // flag is still false here for SD charges, because the FP/VP block above
                        // is skipped for them.
                        if (chargeSummary.Recalculated == false && chargeSummary.ChargeCode.ID != chargeCodeId && chargeSummary.TempRecalculated == false)
                        {
                            foreach (ChargeCodeAssociation Association in chargeSummary.ChargeCode.Associations)
                            {
                                foreach (FeesCharge aSummary in chargeSummarys)
                                {
                                    if (aSummary.ChargeCode.ChargeCodeID == Association.ChildChargeCode.ChargeCodeID)
                                    {
                                        if (aSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "FP"
                                            || aSummary.ChargeCode.CalculationMethodAttribute.Value.Code == "VP")
                                        {
                                            if (aSummary.TempRecalculated == false && aSummary.Status != InformationStatusEnum.ToBeDeleted && aSummary.Recalculated != true)
                                            {
                                                flag = true;
                                            }
                                        }
                                    }
                                }
                            }
                            if (!flag)
                            {
                                chargeSummary.Amount = 0;
                                chargeSummary.VatAmount = 0;
                                foreach (ChargeCodeAssociation Association in chargeSummary.ChargeCode.Associations)
                                {
                                    double calcSum = 0;
                                    double calcAmount = 0;
                                    calcSum = NewSumOfChargeCode(Association.ChildChargeCode.ChargeCodeID, chargeSummary.Authorised, chargeSummarys);
                                    if (Association.ChildChargeCode.TypeAttribute.Value.Code == "CREDIT" || Association.ChildChargeCode.TypeAttribute.Value.Code == "CEXTRA")
                                    {
                                        if (calcSum > 0)
                                            calcSum = -calcSum;
                                    }
                                    // Example: position 2 with a SecondSiblingDiscount of 10 and a
                                    // child total of 500 gives 50, which becomes -50 if the SD
                                    // code is a credit type.
                                    calcAmount = (SiblingDiscountPercentage / 100) * calcSum;
                                    chargeSummary.Amount = chargeSummary.Amount + Math.Round(calcAmount, 2);
                                }
                                if (chargeSummary.ChargeCode.TypeAttribute.Value.Code == "CREDIT" || chargeSummary.ChargeCode.TypeAttribute.Value.Code == "CEXTRA")
                                {
                                    if (chargeSummary.Amount > 0)
                                        chargeSummary.Amount = -chargeSummary.Amount;

                                    if (chargeSummary.VatAmount > 0)
                                        chargeSummary.VatAmount = -chargeSummary.VatAmount;
                                }
                                if (chargeSummary.Status != InformationStatusEnum.ToBeDeleted && chargeSummary.Status != InformationStatusEnum.NotSet)
                                    chargeSummary.Status = InformationStatusEnum.ToBeUpdateded;
                                chargeSummary.TempRecalculated = true;
                                recalCount++;
                            }
                        }
                        if (chargeSummary.ChargeCode.ID == chargeCodeId)
                        {
                            if (chargeSummary.TempRecalculated == false)
                            {
                                chargeSummary.TempRecalculated = true;
                                recalCount++;
                            }

                        }
                    }
                }
            }
        }

        // This function find the value of a charge code
        private double NewSumOfChargeCode(int chargeCodeId, bool authorised, List<FeesCharge> chargeSummarys)
        {
            // Totals Amount over every charge with the given code and skips ToBeDeleted ones; with
            // authorised true only authorised charges count. Returns 0 when no charge has the
            // code.
            double result = 0;

            foreach (FeesCharge charge in chargeSummarys)
            {
                if (charge.ChargeCode.ChargeCodeID == chargeCodeId)
                {
                    if (authorised == true)
                    {
                        if (charge.Authorised == authorised && charge.Status != InformationStatusEnum.ToBeDeleted)
                            result += charge.Amount;
                    }
                    else if (charge.Status != InformationStatusEnum.ToBeDeleted)
                    {
                        result += charge.Amount;
                    }
                }
            }
            return result;
        }
    }
}
