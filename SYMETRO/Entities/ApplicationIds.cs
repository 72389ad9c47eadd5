/*
 * Holds a list of ApplicationId entities loaded from a table, one per row, and offers them through
 * an EntityAttribute whose valid values are a deduplicated list headed by a None entry with ID -1.
 * Each Populate replaces the existing contents and then installs the valid-values callback.
 */
using System;
using System.Collections;
using System.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for ApplicationIds.
	/// </summary>
	public class ApplicationIds : ListAttribute
	{
		private EntityAttribute Applications = new EntityAttribute(InformationDomainEnum.Unspecified);
		#region Constructors
		public ApplicationIds() : base(InformationDomainEnum.Unspecified)
		{
		}
		#endregion

		public EntityAttribute ApplicationAttribute
		{
			get
			{
				return Applications;
			}
		}
		public  void Populate(DataTable applicationTable, DataTable registrationDepositTable, DataTable associatedContacts)
		{
			//clear any existing data
			Value.Clear();
			// copy the new data in
			foreach (DataRow row in applicationTable.Rows)
			{
				// Each entity selects its own deposit and contact rows from the shared tables by
				// its ID.
				ApplicationId applicationId = new ApplicationId(row, registrationDepositTable, associatedContacts);
				Add(applicationId);
			}
			getAllApplications();
		}

        public void Populate(DataTable applicationTable)
        {
            //clear any existing data
            Value.Clear();
            // copy the new data in
            foreach (DataRow row in applicationTable.Rows)
            {
                ApplicationId applicationId = new ApplicationId(row);
                Add(applicationId);
            }
            getAllApplications();
        }

		private void getAllApplications()
		{
			this.Applications.ValidValuesDelegate = new AbstractCollectionReference(getCollectionOfApplication);
		}

		/// <summary>
		/// Rebuilt on each call; the ID check runs against the collection just created.
		/// Applications whose Description (the reference) matches one already added are skipped, so
		/// for references A, B, A only the first A and then B follow None.
		/// </summary>
		private AbstractCollection getCollectionOfApplication()
		{
			ApplicationId noneApplication = new ApplicationId();
			noneApplication.Code = "None";
			noneApplication.ID = -1;
			noneApplication.Description = "None";
			AbstractCollection applications = new AbstractCollection();
			if (!applications.ExistsID(noneApplication.ID))
			{
				applications.Add(noneApplication);
			}
			foreach(ApplicationId application in Value)
			{
				if (!applications.ExistsDescription(application.Description))
				{
					applications.Add(application);
				}
			}
			return applications;
		}

		protected override System.Collections.IList createEmptyList()
		{
			return new ArrayList();
		}

		public  void Add(ApplicationId application)
		{
			this.Value.Add(application);
		}
	}
}
