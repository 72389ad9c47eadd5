/*
 * Wraps one application row as an entity whose reference, status and application status are held
 * in change-tracked attributes, and which can also hold the application's registration deposits
 * and associated contacts. The three-table Populate binds the row, then filters the deposit and
 * contact tables by this application's ID, wires the contacts attribute's valid-values callback,
 * and clears change flags so a freshly loaded entity counts as unchanged. The reference field
 * doubles as Description, Code and ToString, which lets the entity serve as a code/description
 * item in lists such as ApplicationIds.
 */
using System;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for ApplicationId.
	/// </summary>
	public class ApplicationId : IIDEntity, IIDCodeDescriptionEntity
	{
		/// <summary>
		/// Exposes the contacts attribute whose valid values come from getAssociatedContacts; it
		/// gets that callback only after the three-table Populate has run, not after the single-row
		/// constructor.
		/// </summary>
		public EntityAttribute AssociatedPersonsAttribute
		{
			get
			{
				return associatedContactsForApplication;
			}
		}

		private IntegerAttribute applicationId = new IntegerAttribute(InformationDomainEnum.FES);
        private StringAttribute applicationReference = new StringAttribute(0, 120, InformationDomainEnum.FES);
        private StringAttribute applicationStatus = new StringAttribute(0,120, InformationDomainEnum.Unspecified);
        private StringAttribute status = new StringAttribute(0,100, InformationDomainEnum.Unspecified);
		private FeesRegistrationDeposits feesRegistrationDeposits = new FeesRegistrationDeposits();
		private FeesPersons associatedContactsWithApplication = new FeesPersons();
		private EntityAttribute associatedContactsForApplication = new EntityAttribute(InformationDomainEnum.Unspecified);

		#region Constructors
		public ApplicationId() : base()
		{
		}
		
		public ApplicationId(DataRow row, DataTable table, DataTable contacts) 
			: this()
		{
			Populate(row, table, contacts);
		}

		public ApplicationId(DataRow row)
			: this()
		{
			Populate(row);
		}
		#endregion

		#region Populate
		
		public void Populate(DataRow dataRow, DataTable registraionDetails, DataTable associatedContact)
		{
            SqlBinding.BindAttribute(dataRow, "application_id", applicationId);
            SqlBinding.BindAttribute(dataRow, "application_reference", applicationReference);
            SqlBinding.BindAttribute(dataRow, "status", status);
            SqlBinding.BindAttribute(dataRow, "application_status", applicationStatus);
			// Filters by the ID bound just above, so it must follow the application_id binding;
			// for ID 42 the expression is application_id = '42'.
			feesRegistrationDeposits.Populate(registraionDetails.Select("application_id = '" + applicationId.Value.ToString() + "'"));
            // Each contact row for this application is passed in turn, along with the table's
            // columns.
            foreach (DataRow oRow in associatedContact.Select("application_id = '" + applicationId.Value.ToString() + "'"))
            {
                associatedContactsWithApplication.Populate(oRow, associatedContact.Columns);
            }
			// A callback is stored rather than a list, so the valid values are rebuilt from the
			// current contacts each time they are asked for.
			associatedContactsForApplication.ValidValuesDelegate =  new AbstractCollectionReference(getAssociatedContacts);
			// Runs last so the bindings above don't leave the newly loaded entity flagged as
			// changed.
			ClearChangeFlags();
		}

		/// <summary>
		/// Copies each FeesPerson from the contacts collection into a new AbstractCollection on
		/// every call.
		/// </summary>
		private AbstractCollection getAssociatedContacts()
		{
			AbstractCollection associatedContactsWithApplications = new AbstractCollection();
			foreach (FeesPerson person in associatedContactsWithApplication.Value)
			{
				associatedContactsWithApplications.Add(person);
			}
			return associatedContactsWithApplications;
		}

        /// <summary>
        /// Binds only the four scalar columns, as Populate(DataRow) does; deposits, contacts and
        /// the contacts callback are left untouched.
        /// </summary>
        public void Populate(DataRow dataRow, DataColumnCollection dataColumns)
        {
            SqlBinding.BindAttribute(dataRow, "application_id", applicationId);
            SqlBinding.BindAttribute(dataRow, "application_reference", applicationReference);
            SqlBinding.BindAttribute(dataRow, "status", status);
            SqlBinding.BindAttribute(dataRow, "application_status", applicationStatus);
            ClearChangeFlags();
        }

        public void Populate(DataRow dataRow)
        {
            SqlBinding.BindAttribute(dataRow, "application_id", applicationId);
            SqlBinding.BindAttribute(dataRow, "application_reference", applicationReference);
            SqlBinding.BindAttribute(dataRow, "status", status);
            SqlBinding.BindAttribute(dataRow, "application_status", applicationStatus);
            ClearChangeFlags();
        }
		#endregion

		#region ClearChangeFlags
		/// <summary>
		/// Used to inform the entity that its data has been persisted. This informs the entity
		/// that it as no changes and can therefore not be saved.
		/// </summary>
		public void ClearChangeFlags()
		{
			AbstractAttribute.ClearChangeFlags(this);
		}
		#endregion
		#region Valid
		public bool Valid()
		{
			return AbstractAttribute.Valid(this);
		}
		#endregion

		#region ToString()
		/// <summary>
		/// Override of the default ToString() object method to return the Description as a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.Description;
		}
		#endregion

		#region undoChanges
		public void UndoChanges()
		{
			AbstractAttribute.UndoChanges(this);
		}
		#endregion
 
		#region Changed
		/// <summary>
		/// The deposits are checked separately from this entity's own attributes; the || stops at
		/// the first true.
		/// </summary>
		public bool Changed()
		{
			return AbstractAttribute.Changed(this) || AbstractAttribute.Changed(RegistrationDeposits);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Description, Code and ToString all read and write the same applicationReference
		/// attribute.
		/// </summary>
		public string Description
		{
			get { return applicationReference.Value; }
			set { applicationReference.Value = value; }
		}

        public string ApplicationStatus
        {
            get { return applicationStatus.Value; }
        }

        public string Status
        {
            get { return status.Value; }
        }

		public int ID
		{
			get { return applicationId.Value; }
			set { applicationId.Value = value; }
		}
        #endregion
		public FeesRegistrationDeposits RegistrationDeposits
		{
			get { return this.feesRegistrationDeposits; }
		}
		#region Observer Pattern

        public IntegerAttribute ApplicationIdAttribute
        {
            get { return applicationId; }
         }
       
        public StringAttribute ApplicationReferenceAttribute
        {
            get { return applicationReference; }
         }
        
        public StringAttribute StatusAttribute
        {
            get { return status; }
         }
        
        public StringAttribute ApplicationStatusAttribute
        {
            get { return applicationStatus; }
        }

		#endregion

		#region IIDCodeDescriptionEntity Members

		/// <summary>
		/// Explicit interface implementation: read-only through IIDCodeDescriptionEntity, while the
		/// public ID also has a setter.
		/// </summary>
		int IIDCodeDescriptionEntity.ID
		{
			get
			{
				return this.ID;
			}
		}

		public string Code
		{
			get
			{
				return this.Description;
			}
			set
			{
				this.Description = value;
			}
		}

		#endregion
	}
}
