/*
 * Editable charge code record whose attributes are bound from a data row, with type and
 * calculation method resolved as entities through collections supplied by FeesCache. Populate
 * fills the attributes from database columns, and GenerateXML and GetXMLColumnNames together
 * produce the save payload. Assign and Clear copy or blank the record for the IAssignable
 * contract. On-hold status drives Active; it is not written to the save XML, copied by Assign or
 * reset by Clear.
 */
using System;
using System.Data;
using Cache;
using PluginExtensions;
using SYMETRO.Entities;

namespace SYMETRO.Entities
{
    public class FeesChargeCodeSummary : ExtendedAbstractEntity, IAssignable, IIDCodeDescriptionEntity, IIDCodeDescriptionInactiveEntity, IIDEntity
    {
        private IntegerAttribute chargeCodeID = new IntegerAttribute();
        /// <summary>
        /// The Code property upper-cases on both set and get, so a lower-case value bound straight
        /// into this attribute still reads as upper case.
        /// </summary>
        private StringAttribute code = new StringAttribute(1, 6);
        private StringAttribute description = new StringAttribute(1, 30);
        /// <summary>
        /// Type and calculation method hold entities rather than IDs. The references are given
        /// FeesCache methods, so the lists these entities come from are supplied by the cache.
        /// </summary>
        private EntityAttribute type = new EntityAttribute(new AbstractCollectionReference(FeesCache.GetChargeCodeTypes));
        private EntityAttribute calculationMethod = new EntityAttribute(new AbstractCollectionReference(FeesCache.GetChargeCalculationMethods));
        private BoolAttribute onHold = new BoolAttribute();

        private StringAttribute descriptionArabic = new StringAttribute(1, 30);

        public int ChargeCodeID
        {
            get { return chargeCodeID.Value; }
        }

        public string Code
        {
            get { return code.Value.ToUpper(); }
            set { code.Value = value.ToUpper(); }
        }

        public string Description
        {
            get { return description.Value; }
            set { description.Value = value; }
        }

        public FeesChargeCodeType Type
        {
            get { return type.Value as FeesChargeCodeType; }
        }

        public FeesChargeCalculationMethod CalculationMethod
        {
            get { return calculationMethod.Value as FeesChargeCalculationMethod; }
        }

        public bool OnHold
        {
            get { return onHold.Value; }
            set { onHold.Value = value; }
        }

        public bool Active
        {
            // Active is derived rather than stored: a charge code on hold is inactive.
            get { return !OnHold; }
        }

        public string DescriptionArabic
        {
            get { return descriptionArabic.Value; }
            set { descriptionArabic.Value = value; }
        }


        public IntegerAttribute ChargeCodeIDAttribute
        {
            get
            {
                return chargeCodeID;
            }
        }

        public StringAttribute CodeAttribute
        {
            get
            {
                return code;
            }
        }

        public StringAttribute DescriptionAttribute
        {
            get
            {
                return description;
            }
        }

        public EntityAttribute TypeAttribute
        {
            get
            {
                return type;
            }
        }

        public EntityAttribute CalculationMethodAttribute
        {
            get
            {
                return calculationMethod;
            }
        }

        public BoolAttribute OnHoldAttribute
        {
            get
            {
                return onHold;
            }
        }

        public StringAttribute DescriptionArabicAttribute
        {
            get
            {
                return descriptionArabic;
            }
        }


        public FeesChargeCodeSummary() : base()
        {
            initialiseAttributes();
        }

        /// <summary>
        /// Flags set here apply only to objects made with the parameterless constructor; the
        /// DataRow constructor calls Populate without calling this.
        /// </summary>
        public virtual void initialiseAttributes()
        {
            ChargeCodeIDAttribute.ReadOnly = true;
            CodeAttribute.Required = true;
            DescriptionAttribute.Required = true;
            CalculationMethodAttribute.Required = true;
            TypeAttribute.Required = true;
            OnHoldAttribute.Value = false;

            DescriptionArabicAttribute.Required = true;
        }

        public FeesChargeCodeSummary(DataRow dataRow)
            : base()
        {
            Populate(dataRow);
        }

        public override void Populate(DataRow dataRow)
        {
            SqlBinding.BindAttribute(dataRow, "charge_code_id", chargeCodeID);
            SqlBinding.BindAttribute(dataRow, "code", CodeAttribute);
            SqlBinding.BindAttribute(dataRow, "description", DescriptionAttribute);
            SqlBinding.BindAttribute(dataRow, "charge_code_type_id", type);
            SqlBinding.BindAttribute(dataRow, "charge_code_calc_method_id", calculationMethod);
            SqlBinding.BindAttribute(dataRow, "on_hold", OnHoldAttribute);

            SqlBinding.BindAttribute(dataRow, "description_arabic", DescriptionArabicAttribute);
        }

        /// <summary>
        /// Searches FeesCache.ChargeCodes, not this object, and returns the Interim flag of the
        /// first code whose ID matches. It returns false when the cache is not initialised or no
        /// code has that ID, so false cannot tell a missing code from a non-interim one.
        /// </summary>
        public bool GetInterimValueByID(int chargeCodeID)
        {
            if (!FeesCache.Initialised)
                return false;

            foreach (ChargeCode code in FeesCache.ChargeCodes)
            {
                if (code.ID == chargeCodeID)
                {
                    return code.Interim;
                }
            }
            return false;
        }

        #region IIDCodeDescriptionEntity Members

        public int ID
        {
            get { return chargeCodeID.Value; }
            set { chargeCodeID.Value = value; }
        }

        #endregion

        public override string ToString()
        {
            // Returns the description attribute's string form rather than the code.
            return description.ToString();
        }

        #region Save Support
        public void GenerateXML(DatabaseXMLParameter xmlParameter)
        {
            // The six attributes are passed in the same order as the six names from
            // GetXMLColumnNames, and on-hold is not among them. Change both lists together when
            // adding a saved field.
            xmlParameter.AppendData(
            ChargeCodeIDAttribute,
            CodeAttribute,
            DescriptionAttribute,
            TypeAttribute,
            CalculationMethodAttribute,

            DescriptionArabicAttribute);
        }

        public static string[] GetXMLColumnNames()
        {
            return new string[] { "chargeCodeID", "code", "description", "type", "calculationMethod", "descriptionArabic" };
        }
        #endregion

        #region IAssignable Members

        public virtual void Assign(IAssignable source)
        {

            // The source must be a FeesChargeCodeSummary; anything else makes sourceMe null, and
            // the first read throws NullReferenceException. OnHold is not copied.
            FeesChargeCodeSummary sourceMe = source as FeesChargeCodeSummary;
            chargeCodeID.Value = sourceMe.ID;
            CodeAttribute.Value = sourceMe.Code;
            description.Value = sourceMe.Description;
            TypeAttribute.Value = sourceMe.TypeAttribute.Value;
            CalculationMethodAttribute.Value = sourceMe.CalculationMethodAttribute.Value;
            descriptionArabic.Value = sourceMe.DescriptionArabicAttribute.Value;
        }

        public virtual void Clear()
        {
            // The ID is set to zero before being flagged null; on-hold keeps its value.
            ChargeCodeIDAttribute.Value = 0;
            ChargeCodeIDAttribute.IsNull = true;
            CodeAttribute.IsNull = true;
            DescriptionAttribute.IsNull = true;
            TypeAttribute.IsNull = true;
            CalculationMethodAttribute.IsNull = true;
            DescriptionArabicAttribute.IsNull = true;
        }

        #endregion
    }
}
