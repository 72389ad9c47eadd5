using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using PermissionsEntities;
using BasePlugins;
using UDFEntities;
using DBAdapterComponent;
using Cache;
using XMLServices;

namespace SYMETRO.Entities
{
    /// <summary>
    /// One row of an imported charges CSV, later matched to a pupil and a charge code.
    /// </summary>
    public class FeesChargeImportLine : ExtendedAbstractEntity
    {
        /// <summary>
        /// Each array lists alternative header names for one field. The first header present in the
        /// table is used.
        /// </summary>
        readonly string[] C_CSV_PAYER_REF = { "payer", "PayerReference" };		/// co-ordinates to what maybe in the CSV file under column name of 'payer'.
        readonly string[] C_CSV_PUPIL_REF = { "pupil", "PupilReference" };		/// co-ordinates to what maybe in the CSV file under column name of 'pupil'.
        readonly string[] C_CSV_CHARGE_CODE = { "chgcode", "ChargeCode" };		/// co-ordinates to what maybe in the CSV file under column name of 'chgcode'.
        readonly string[] C_CSV_DESCRIPTION = { "descrptn", "Description" };	/// co-ordinates to what maybe in the CSV file under column name of 'descrptn'.
        readonly string[] C_CSV_DATE = { "date", "Date" };						/// co-ordinates to what maybe in the CSV file under column name of 'date'.
        readonly string[] C_CSV_AMT = { "amt", "Amount" };						/// co-ordinates to what maybe in the CSV file under column name of 'amt'.
        readonly string[] C_CSV_ADNO = { "admission Number", "AdmissionNumber" };	/// co-ordinates to what maybe in the CSV file under column name of 'admission Number'.

        private DateAttribute chargeDate = new DateAttribute();
        /// <summary>
        /// Description may be up to 30 characters, the references up to 20, the charge code 1 to 6
        /// and the admission number up to 6.
        /// </summary>
        private StringAttribute chargeDescription = new StringAttribute(0, 30);
        private StringAttribute payerRef = new StringAttribute(0, 20);
        private StringAttribute pupilRef = new StringAttribute(0, 20);
        private IntegerAttribute personId = new IntegerAttribute();
        private StringAttribute csvChargeCode = new StringAttribute(1, 6);
        private DoubleAttribute amount = new DoubleAttribute();
        private StringAttribute admissionNumber = new StringAttribute(0, 6);

        private FeesChargeableStudent chargeableStudent;
        private ChargeCode chargeCode;
        public FeesChargeableStudent ChargeableStudent { get { return chargeableStudent; } set { chargeableStudent = value; } }
        public ChargeCode ChargeCode { get { return chargeCode; } set { chargeCode = value; } }

        public string PupilRef { get { return pupilRef.Value; } }
        public DateTime ChargeDate { get { return chargeDate.Value; } }
        public string ChargeDescription { get { return chargeDescription.Value; } }
        public string PayerRef { get { return payerRef.Value; } }
        public int PersonId { get { return personId.Value; } }
        public double Amount { get { return amount.Value; } set { amount.Value = value; } }
        public string CsvChargeCode { get { return csvChargeCode.Value; } }
        public string AdmissionNumber { get { return admissionNumber.Value; } }

        /// For checking the pupil ref is set in the csv file, 
        /// so system knows to lookup pupils by pupil ref or by admission no.
        public StringAttribute PupilRefAttribute { get { return pupilRef; } }

        public DoubleAttribute AmountAttribute { get { return amount; } }
        public StringAttribute CsvChargeCodeAttribute { get { return csvChargeCode; } }


        /// <summary>
        /// The constructor only populates. InitialiseAttributes is not run here, so nothing is made
        /// read-only.
        /// </summary>
        public FeesChargeImportLine(DataRow dataRow)
            : base()
        {
            Populate(dataRow);
        }

        public void InitialiseAttributes()
        {
            pupilRef.ReadOnly = true;
            personId.ReadOnly = true;
            csvChargeCode.ReadOnly = true;
            payerRef.ReadOnly = true;
            chargeDescription.ReadOnly = true;
            chargeDate.ReadOnly = true;
        }

        public override void Populate(DataRow dataRow)
        {
            SqlBinding.BindAttribute(dataRow, findColumnName(dataRow, C_CSV_PUPIL_REF), pupilRef);
            SqlBinding.BindAttribute(dataRow, findColumnName(dataRow, C_CSV_PAYER_REF), payerRef);
            SqlBinding.BindAttribute(dataRow, findColumnName(dataRow, C_CSV_CHARGE_CODE), csvChargeCode);
            // Amount is bound only when the column exists and the cell is non-empty. Otherwise it
            // keeps its default.
            if ( findColumnName(dataRow,C_CSV_AMT).Length > 0 && dataRow[ findColumnName(dataRow,C_CSV_AMT) ].ToString().Length > 0 )
                SqlBinding.BindAttribute(dataRow, findColumnName(dataRow, C_CSV_AMT), amount);

            // A blank or missing date cell is overwritten in the source row with the current time
            // before binding.
            if (findColumnName(dataRow, C_CSV_DATE) != String.Empty)
            {
                if (dataRow[findColumnName(dataRow, C_CSV_DATE)] == null || dataRow[findColumnName(dataRow, C_CSV_DATE)].ToString().Trim().Length <= 0)
                    dataRow[findColumnName(dataRow, C_CSV_DATE)] = DateTime.Now;
            }
            SqlBinding.BindAttribute(dataRow, findColumnName(dataRow, C_CSV_DATE), chargeDate);
            SqlBinding.BindAttribute(dataRow, findColumnName(dataRow, C_CSV_DESCRIPTION), chargeDescription);
            SqlBinding.BindAttribute(dataRow, findColumnName(dataRow, C_CSV_ADNO), admissionNumber);

            // Clears the change flags so that values just loaded count as unchanged.
            AbstractAttribute.ClearChangeFlags(this);
        }

        /// <summary>
        /// Returns the first matching header, or an empty string when none of the alternatives
        /// exists.
        /// </summary>
        private string findColumnName(DataRow row, string[] columnNames)
        {
            string columnUsed = string.Empty;
            foreach (string name in columnNames)
            {
                if (row.Table.Columns[name] != null)
                {
                    columnUsed = name;
                    break;
                }
            }
            return columnUsed;
        }

        /// <summary>
        /// Comma-joined field values, used as the heading for this line's errors.
        /// </summary>
        public string GetCsvParameters()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(payerRef);
            builder.Append(", ");
            builder.Append(pupilRef);
            builder.Append(", ");
            builder.Append(csvChargeCode);
            builder.Append(", ");
            builder.Append(chargeDescription);
            builder.Append(", ");
            builder.Append(chargeDate.ToString());
            builder.Append(", ");
            builder.Append(amount.ToString());
            builder.Append(", ");
            builder.Append(admissionNumber);
            return builder.ToString();
        }

        /// <summary>
        /// Returns null when no payer ref is given, when there is no student or payer list, or when
        /// nothing matches. Matching ignores case.
        /// </summary>
        public FinancialRelationshipSummary GetSinglePayerRelationship()
        {
            FinancialRelationshipSummary result = null;
            if (PayerRef.Length > 0 && ChargeableStudent != null && ChargeableStudent.Payers != null)
            {
                // only check payers relationships when a specific one has been specified.
                // if nothing is specified then use the pupil's default setting.
                foreach (FinancialRelationshipSummary payer in ChargeableStudent.Payers)
                {
                    if (String.Compare(PayerRef, payer.PayerRef, true) == 0)
                    {
                        result = payer;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// [Generates xml for the xml paramater]
        /// </summary>
        /// <param name="xmlParameter"></param>
        public void GeneratePupilReferenceFindXml(DatabaseXMLParameter xmlParameter)
        {
            xmlParameter.AppendData(pupilRef);
        }

        /// <summary>
        /// [Generates xml for the xml parameter here]
        /// </summary>
        /// <param name="xmlParameter"></param>
        public void GenerateAdmissionNumberFindXml(DatabaseXMLParameter xmlParameter)
        {
            xmlParameter.AppendData(admissionNumber);
        }

        public static string[] GetXmlColumnNamesForFindingPupilReference()
        {
            return new string[] { "pupilRef" };
        }

        public static string[] GetXmlColumnNamesForFindingAdmissionNumber()
        {
            return new string[] { "admissionNumber" };
        }
    }
}
