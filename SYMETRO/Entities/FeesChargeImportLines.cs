/*
 * Holds the lines of a charge import and takes them through linking, validation and XML building.
 * AssignChargeableStudents and AssignChargeCodes attach a student and a charge code to each line
 * by matching references. Validate then checks every line against those attached objects, removes
 * failing lines from Value and returns the collected error text, so a line left without a student
 * is removed. Validation also writes into each line's charge code, setting its description and,
 * for variable methods, its standard amount. GetPupilRefXml and GetAdmissionNoXml produce XML of
 * the distinct pupil references and admission numbers found in the lines.
 */
using System;
using System.Collections;
using System.Data;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
    public class FeesChargeImportLines : ListAttribute
    {
        #region Constructors
        public FeesChargeImportLines() : base()
        {
        }

        public FeesChargeImportLines(DataTable dataTable)
            : base()
        {
            Populate(dataTable);
        }

        public void Populate(DataTable dataTable)
        {
            // Clearing first means a second Populate replaces the lines instead of appending to
            // them.
            Value.Clear();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                Value.Add(new FeesChargeImportLine(dataRow));
            }
        }
        #endregion

        #region Option Fees Intervine Code
        /// <summary>
        /// These codes are compared with the charge code's calculation method code in the switch in
        /// validateLine. A method code matching none of them passes with no method-specific check.
        /// </summary>
        private const string C_FIXED_AMOUNT = "FA";             /// define what the charge code property 'method' should be equal to when it is 'Fixed Amount'.
        private const string C_VARIABLE_AMOUNT = "VA";          /// define what the charge code property 'method' should be equal to when it is 'Variable Amount'.
        private const string C_FIXED_PERCENTAGE = "FP";         /// define what the charge code property 'method' should be equal to when it is 'Fixed Percentage'.
        private const string C_VARIABLE_PERCENTAGE = "VP";      /// define what the charge code property 'method' should be equal to when it is 'Variable Percentage'.
        #endregion

        #region Methods Assigning Related
        /// <summary>
        /// [Given a list of chargeable students, assigns their upper level value, ChargeableStudents, (on one loop) back to the correct charge code import line.]
        /// [Correctly assigns by comparing the Imported line notated Pupil Reference, to each item in ChargeableStudents Pupil Reference.]
        /// </summary>
	    public void AssignChargeableStudents(FeesChargeableStudents students)
	    {
            // This is a nested scan of lines times students. For each line the first matching
            // student wins, matched by pupil reference or, failing that for the same student, by
            // admission number. Both sides must be non-empty, and case is ignored. A line that
            // matches no student keeps whatever ChargeableStudent it already had.
            foreach (FeesChargeImportLine line in Value)
            {
                foreach (FeesChargeableStudent student in students.Value)
                {
                    if (String.Compare(student.PupilRef, line.PupilRef, StringComparison.OrdinalIgnoreCase) == 0 && student.PupilRef != "" && line.PupilRef != "")
                    {
                        line.ChargeableStudent = student;
                        break;
                    }
                    else if (String.Compare(student.AdmissionNumber, line.AdmissionNumber, StringComparison.OrdinalIgnoreCase) == 0 && student.AdmissionNumber != "" && line.AdmissionNumber != "")
                    {
                        // This is reached only when the pupil references did not match for this
                        // student. For example, a line with an empty pupil reference and admission
                        // number 123 links to the first student whose admission number is 123.
                        line.ChargeableStudent = student;
                        break;
                    }
                }
            }            
        }

        /// <summary>
        /// [Given a list of codes, assigns their upper level value, ChargeCodes, (on one loop) back to the correct charge code import line.]
        /// </summary>
        public void AssignChargeCodes(ChargeCodes codes)
        {
            // Codes are matched to the line's CSV charge code ignoring case. The first match is
            // used, and a line with no match keeps its current ChargeCode.
            foreach (FeesChargeImportLine line in Value)
            {
                foreach (ChargeCode code in codes)
                {
                    if (String.Compare(code.CodeAttribute.Value, line.CsvChargeCode, true) == 0)
                    {
                        // The line gets a new ChargeCode filled by Assign from the matching entry;
                        // validateLine later edits this object's description and standard amount.
                        line.ChargeCode = new ChargeCode();
                        line.ChargeCode.Assign(code);
                        break;
                    }
                }
            }    
        }
        #endregion

        #region Validation and Validation helper methods
        /// <summary>
        /// Respects OLD Feeimport functionality by validating the line here.
        /// </summary>
        public ArrayList Validate()
        {
            // Errors for all lines accumulate in one list; each failing line contributes its
            // header plus its messages.
            ArrayList errorList = new ArrayList();
            bool cleansed;
            int cleanseInstance = 0;

            do
            {
                cleansed = true;
                // The scan restarts at the index of the last removed line because removal shifts
                // the next line into that slot. For example, with lines A, B and C where B fails
                // at index 1, B is removed and the next pass starts at 1, where C now sits; A is
                // not checked again.
                for (int i = cleanseInstance; i < Value.Count; i++)
                {
                    FeesChargeImportLine line = (FeesChargeImportLine)Value[i];
                    bool lineOk = validateLine(line, ref errorList);
                    if (!lineOk)
                    {
                        cleanseInstance = i;
                        cleansed = false;
                        // Value is changed during the for loop, which is why the loop breaks and
                        // restarts rather than carrying on.
                        Value.Remove(line);
                        break;
                    }
                }
            } while (!cleansed);
            return errorList;
        }

        /// <summary>
        /// This method should hold all validation done on each line from th CSV file.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="errorList"></param>
        /// <returns></returns>
        private bool validateLine(FeesChargeImportLine line, ref ArrayList errorList)
        {
            bool lineOk = true;

            // Each line's CSV values are logged first as a header, and it is dropped again at the
            // end if the line passes.
            errorList.Add("Import Line --> " + line.GetCsvParameters());
            try
            {
                    if (line.ChargeableStudent == null)
                    {
                        lineOk = false;
                        errorList.Add("No chargeable student reference found for this import line.");
                    }
                    else
                    {
                        // A line matched by admission number can still carry a different pupil
                        // reference. This check runs only when both references are non-empty.
                        if (line.PupilRef != "" && line.ChargeableStudent.PupilRef != "" && 
                            String.Compare(line.PupilRef, line.ChargeableStudent.PupilRef, true) != 0)
                        {
                            lineOk = false;
                            errorList.Add("Chargeable student for this import line is not same as 'Chargeable Student Object'.");
                        }
                        if (line.AdmissionNumber != "" && line.ChargeableStudent.AdmissionNumber != "" &&
                            String.Compare(line.AdmissionNumber, line.ChargeableStudent.AdmissionNumber, true) != 0)
                        {
                            lineOk = false;
                            errorList.Add("Chargeable student for this import line is not same as 'Chargeable Student Object'.");
                        }
                        // A missing payer list and an empty one are reported with different
                        // messages.
                        if (line.ChargeableStudent.Payers == null)
                        {
                            lineOk = false;
                            errorList.Add("Setup error: no 'Pupil Payers' objects has been loaded or found for this import line.");
                        }
                        else if (line.ChargeableStudent.Payers.Count == 0)
                        {
                            lineOk = false;
                            errorList.Add("Setup error: no 'Pupil Payer' exists for this import line.");
                        }
                        // A named payer must exist among the student's payers; with no payer
                        // reference this check is skipped.
                        if (line.PayerRef.Length > 0 && line.GetSinglePayerRelationship() == null)
                        {
                            lineOk = false;
                            errorList.Add("Specified 'Pupil Payer' relationship does not exist.");
                        }

                        // Checks the student's payer percentage allocation for the charge code
                        // type's code; the total reported comes from PercentageAllocation for that
                        // same code.
                        if (line.ChargeCode != null && line.ChargeableStudent.Payers != null && line.ChargeCode.TypeAttribute != null &&
                            !line.ChargeableStudent.Payers.PercentageAllocationValid(line.ChargeCode.TypeAttribute.Value.Code))
                        {
                            lineOk = false;
                            string allocation = line.ChargeableStudent.Payers.PercentageAllocation(line.ChargeCode.TypeAttribute.Value.Code).ToString();
                            errorList.Add(String.Concat("Percentage allocation invalid. Total is ", allocation, "."));
                        }
                    }
                    // Charge code checks run even when the student checks failed, so one line can
                    // report problems of both kinds.
                    if (line.ChargeCode == null)
                {
                    lineOk = false;
                    errorList.Add("No charge code in import line.");
                }
                else
                {
                    if (line.ChargeCode.DescriptionAttribute == null)
                    {
                        lineOk = false;
                        errorList.Add("Setup error: charge code has no description attribute.");
                    }
                    else if (line.ChargeDescription.Length > 0)
                    {
                        // A description supplied in the CSV replaces the description on the line's
                        // charge code; an empty one leaves it unchanged.
                        line.ChargeCode.DescriptionAttribute.Value = line.ChargeDescription;
                    }
                    if (line.ChargeCode.CodeAttribute == null)
                    {
                        lineOk = false;
                        errorList.Add("Setup error: charge code has no code attribute.");
                    }
                    else if (String.Compare(line.CsvChargeCode, line.ChargeCode.CodeAttribute.Value, true) != 0)
                    {
                        lineOk = false;
                        errorList.Add("No import line charge code for this line.");
                    }

                    if (line.ChargeCode.Type == null)
                    {
                        lineOk = false;
                        errorList.Add("Setup error: internal charge code has no associated type.");
                    }
                    else
                    {
                        // A negative amount with type FEE fails twice: once here and once in the
                        // general negative check below.
                        if (String.Compare(line.ChargeCode.Type.CodeAttribute.Value, "FEE", true) == 0 && line.Amount < 0.00)
                        {
                            lineOk = false;
                            errorList.Add("Charge code type of 'FEE' and negative amount is invalid.");
                        }
                        // Type ME always fails, whatever the amount.
                        if (String.Compare(line.ChargeCode.Type.CodeAttribute.Value, "ME", true) == 0)
                        {
                            lineOk = false;
                            errorList.Add("Charge code type of 'Multiple entry' is invalid.");
                        }
                        if (line.Amount < 0.00)
                        {
                            lineOk = false;
                            errorList.Add("Negative amount is invalid.");
                        }

                        // Active here is the charge code type's flag, while on-hold below is the
                        // charge code's own flag.
                        if (line.ChargeCode.Type.ActiveAttribute == null)
                        {
                            lineOk = false;
                            errorList.Add("Setup error: internal charge code type has no associated active attribute.");
                        }
                        else if (!line.ChargeCode.Type.ActiveAttribute.Value)
                        {
                            lineOk = false;
                            errorList.Add("This Charge code is not active.");
                        }
                        if (line.ChargeCode.OnHold)
                        {
                            lineOk = false;
                            errorList.Add("This Charge code is on hold.");
                        }
                    }
                    // The switch runs even after earlier failures. If
                    // CalculationMethodAttribute.Value is null, reading Code throws and is caught
                    // below.
                    switch (line.ChargeCode.CalculationMethodAttribute.Value.Code)
                    {
                        case C_FIXED_AMOUNT:
                            // A Fixed Amount mismatch adds a message and a blank separator but
                            // leaves lineOk true, so the line stays in the list. For example,
                            // standard 50 with amount 45 is reported but kept, and only the
                            // trailing blank is removed at the end.
                            if (line.ChargeCode.StandardAmount != line.Amount)
                            {
                                errorList.Add("Charge code method is 'Fixed Amount', but the amount in import line is different than the Fixed Amount of " + line.ChargeCode.StandardAmount.ToString() + ".");
                                errorList.Add("");
                            }
                            break;
                        case C_VARIABLE_AMOUNT:
                            // A positive amount becomes the standard amount, so standard 50 with
                            // amount 75 leaves 75. An amount of zero keeps the existing standard
                            // and fails only when that standard is also zero. Negative amounts
                            // were already failed above.
                            if (line.Amount > 0)
                                line.ChargeCode.StandardAmount = line.Amount;
                            else if (line.Amount == 0 && line.ChargeCode.StandardAmount == 0)
                            {
                                lineOk = false;
                                errorList.Add("Charge code method is 'Variable Amount', but it has no standard amount, and no amount specified in import line.");
                            }
                            break;
                        case C_VARIABLE_PERCENTAGE:
                            // The range 0 to 100 is inclusive. Within it the amount becomes the
                            // standard amount, so 15 sets 15, while 120 fails.
                            if (line.Amount < 0 || line.Amount > 100)
                            {
                                lineOk = false;
                                errorList.Add("Error: Calculation method is 'Variable Percentage', and thus amount can't be more than 100%, nor less than 0.");
                            }
                            else
                            {
                                line.ChargeCode.StandardAmount = line.Amount;
                            }
                            break;
                        case C_FIXED_PERCENTAGE:
                            // Fixed Percentage problems are reported but never set lineOk false,
                            // so the line is kept. One blank separator follows when either message
                            // was added.
                            bool errorOccurred = false;
                            if (line.Amount < 0 || line.Amount > 100)
                            {
                                errorList.Add("Error: Calculation method is 'Fixed Percentage', and thus amount can't be more than 100%, nor less than 0.");
                                errorOccurred = true;
                            }
                            int compareCounter = 0;
                            // The amount must equal at least one association percentage exactly.
                            // With associations of 10 and 20, an amount of 15 gives a count of
                            // zero.
                            foreach (ChargeCodeAssociation code in line.ChargeCode.Associations)
                            {
                                if (code.Percentage == line.Amount)
                                {
                                    compareCounter++;
                                }
                            }
                            if (compareCounter == 0)
                            {
                                errorList.Add("This charge code is 'Fixed Percentage', but the amount in the import line is not the same as this charge percentage");
                                errorOccurred = true;
                            }
                            if (errorOccurred)
                                errorList.Add("");
                            break;
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                // A null reached anywhere in the checks ends them at that point; messages added
                // before it stay in the list and the line fails.
                lineOk = false;
                errorList.Add("Mandatory error on import line. Message: " + ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception also fails the line, with its message recorded.
                lineOk = false;
                errorList.Add("Unexpected error on import line. Message: " + ex.Message);
            }

            if (lineOk)
            {
                // This drops the last entry only; for a line that passed with no messages, that
                // entry is its header.
                errorList.RemoveAt(errorList.Count - 1);
            }
            return lineOk;
        }
        #endregion

        #region Saving / Xml Generating BLock --> (xml support methods too)
        /// <summary>
        /// [This method wraps the GeneratePupilReferenceFindXml to assist in checking pupil ref ad generate corresponding xml;) 
        /// in one method] :`)
        /// </summary>
        /// <returns></returns>
        public string GetPupilRefXml()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            // The Hashtable keeps each non-empty pupil reference once. Its default key comparison
            // is case-sensitive, so "P1" and "p1" both go into the XML.
            Hashtable dictionaryPupilRefsChecked = new Hashtable();
            foreach (FeesChargeImportLine line in Value)
            {
                if (line.PupilRef.Length > 0 && !dictionaryPupilRefsChecked.Contains(line.PupilRef))
                {
                    line.GeneratePupilReferenceFindXml(xmlParameter);
                    dictionaryPupilRefsChecked.Add(line.PupilRef, line.PupilRef);
                }
            }
            return xmlParameter.XMLContent(FeesChargeImportLine.GetXmlColumnNamesForFindingPupilReference());
        }

        /// <summary>
        /// [This method wraps the GenerateAdmissionNumberFindXml to assist in checking pupil ref ad generate corresponding xml;) 
        /// in one method] :`)
        /// </summary>
        /// <returns></returns>
        public string GetAdmissionNoXml()
        {
            DatabaseXMLParameter xmlParameter = new DatabaseXMLParameter();
            Hashtable dictionaryAdmissionNumbersChecked = new Hashtable();
            foreach (FeesChargeImportLine line in Value)
            {
                // Admission numbers are collected only from lines with no pupil reference, since
                // lines that have one are covered by GetPupilRefXml. Repeated numbers are written
                // once.
                if (line.AdmissionNumber.Length > 0 && !dictionaryAdmissionNumbersChecked.Contains(line.AdmissionNumber) && line.PupilRef.Length == 0)
                {
                    line.GenerateAdmissionNumberFindXml(xmlParameter);
                    dictionaryAdmissionNumbersChecked.Add(line.AdmissionNumber, line.AdmissionNumber);
                }
            }
            return xmlParameter.XMLContent(FeesChargeImportLine.GetXmlColumnNamesForFindingAdmissionNumber());
        }
        #endregion

        /// <summary>
        /// The backing store for Value is a plain ArrayList.
        /// </summary>
        protected override IList createEmptyList()
        {
            return new ArrayList();
        }
    }
}
