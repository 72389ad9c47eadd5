/*
 * Collection of UDF entities, built with one entity per row of a DataTable; change flags are
 * cleared once every row has been added.
 */
namespace SYMETRO.Entities {
	using System;
	using System.Data;


	public class UDFs : AbstractCollectionBase {
		
		#region IEntity implementation
		public override InformationDomainEnum InformationDomain {
			get {
				return InformationDomainEnum.Fees;
			}
		}
		
		protected override Type MemberEntityType {
			get {
				return typeof (UDF);
			}
		}
		
		public UDFs (DataTable dataTable) {
			Populate (dataTable);
		}
		
		public override void Populate (DataTable dataTable) {
			foreach (DataRow dataRow in dataTable.Rows) {
				List.Add (new UDF (dataRow));
			}
			ClearChangeFlags ();
		}

		#endregion
	}
}
