/*
 * Holds one user defined field's ID, name, display name and area, each read from a DataRow column.
 * The DataRow constructor fills all four at once through Populate, and the properties read and
 * write the attribute objects underneath.
 */
namespace SYMETRO.Entities {
    using System.Data;

    /// <summary>
    /// User defined field entity.
    /// </summary>
    public class UDF : ExtendedAbstractEntity {

        private IntegerAttribute UDFId = new IntegerAttribute(InformationDomainEnum.Fees);
        private StringAttribute UDFName = new StringAttribute(InformationDomainEnum.Fees);
        private StringAttribute UDFDisplayName = new StringAttribute(InformationDomainEnum.Fees);
        private StringAttribute UDFArea = new StringAttribute(InformationDomainEnum.Fees);

        #region Properties
        public int UdfId { get { return UDFId.Value; } set { UDFId.Value = value; } }
        public string UdfName { get { return UDFName.Value; } set { UDFName.Value = value; } }
        public string UdfDisplayName { get { return UDFDisplayName.Value; } set { UDFDisplayName.Value = value; } }
        public string UdfArea { get { return UDFArea.Value; } set { UDFArea.Value = value; } }
        #endregion

        public UDF(DataRow dataRow) {
            Populate(dataRow);
        }
 
        #region IEntity implementation
        /// <summary>
        /// Each SqlBinding.BindAttribute call fills one attribute from its column: udf_id,
        /// udf_name, udf_display_name and udf_area.
        /// </summary>
        public override void Populate(DataRow dataRow) {
            SqlBinding.BindAttribute(dataRow, "udf_id", UDFId);
            SqlBinding.BindAttribute(dataRow, "udf_name", UDFName);
            SqlBinding.BindAttribute(dataRow, "udf_display_name", UDFDisplayName);
            SqlBinding.BindAttribute(dataRow, "udf_area", UDFArea);
        }
        #endregion
    }
}
