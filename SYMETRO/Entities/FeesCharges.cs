namespace SYMETRO.Entities
{
	using System.Collections;
	using SYMETRO.Entities.DocManagementEntities;
	/// <summary>
	/// A collection containing Charge objects.
	/// Object type: FeesCharges
	/// </summary>
	public class FeesCharges : AbstractCollectionBase
	{
		///<summary>Constructs a new instance of a Charges
		/// object.</summary>
		public FeesCharges()
		{
		}
		/// <summary>Overrides InformationDomain</summary>
        public override InformationDomainEnum InformationDomain
		{
			get //override
			{
				return InformationDomainEnum.Database;
			}
		}
		/// <summary>Overrides MemberEntityType</summary>
		protected override System.Type MemberEntityType
		{
			get //override
			{
				return typeof(FeesCharge);
			}
		}
		/// <summary>Overrides Populate</summary>
		/// <param name="dataTable">dataTable</param>
		public override void Populate(System.Data.DataTable dataTable)
		{
			// One charge is added per data row, populated from the row's columns.
			foreach (System.Data.DataRow dataRow in dataTable.Rows)
			{
				FeesCharge charge = new FeesCharge();
				charge.Populate(dataRow);
				this.List.Add(charge);
			}
			// Change flags are cleared so that the newly loaded items are not seen as edits.
			this.ClearChangeFlags();
		}
		/// <summary>Add method, type-checked argument to generic 
		/// List member</summary>
		public int Add(FeesCharge chargeSummary)
		{
			return this.List.Add(chargeSummary);
		}
		/// <summary>Add, skips items already in this collection</summary>
		public void Add(FeesCharges chargeSummarys)
		{
			// Duplicates are found by IndexOf, which uses object equality, so a separate charge
			// with the same values is still added.
			foreach (FeesCharge charge in chargeSummarys.List)
			{
				if ( this.List.IndexOf(charge) < 0 )
				{
					this.List.Add(charge);
				}
			}
		}
		/// <summary>Remove method, type-checked argument to generic 
		/// List member</summary>
		public void Remove(FeesCharge chargeSummary)
		{
            this.List.Remove(chargeSummary);
		}
		/// <summary>Retreive collection as System.Collections.CollectionBase</summary>
		public CollectionBase GetList()
		{
			return this.List as System.Collections.CollectionBase;
		}
		/// <summary>IndexOf method, type-checked argument to generic 
		/// List member</summary>
		public int IndexOf(object obj)
		{
			return this.List.IndexOf(obj);
		}
		/// <summary>Assign the entered object to this collection</summary>
		public void Assign(FeesCharges summarys)
		{
			// Assign adds one new charge for each source item, cloned from it; existing items are
			// kept.
			foreach (FeesCharge orig in summarys)
			{
				FeesCharge newOrig = new FeesCharge();
				orig.CloneTo(newOrig);
				this.Add(newOrig);
			}
		}
		/// <summary>Type-checking indexer</summary>
		public FeesCharge this[int index]
		{
			// An item of another type gives null here instead of throwing.
			get { return this.List[index] as FeesCharge; }
			set { this.List[index] = value; }
		}
	}
}
