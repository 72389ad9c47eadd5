/*
 * Extends a person summary with fee-related details: relation, a selected (attended) flag, pre-ad
 * group, intake group, application id and application date. Each is held as a typed attribute, so
 * the AbstractAttribute helpers can track changes, validate and clear flags for them. Each
 * Populate variant binds its own set of columns from a DataRow and marks the record Unchanged;
 * FeesPersons calls one of them for each row. Status records the save action pending for the
 * person, and previousStatus holds its value at the last flag clear, so Changed can spot a status
 * change on its own. The two Build…XML methods each append one three-value row to a shared
 * DatabaseXMLParameter, in the column order from GetSaveXMLColumnNames.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SYMETRO.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for FeesPerson.
	/// </summary>
	[Serializable]
	public class FeesPerson : PersonSummary, IValidateable, IIDCodeDescriptionEntity
	{
        /// <summary>
        /// These numeric values are written as save_status in the save and comparison XML, so
        /// renumbering them changes what is sent. Unchanged is -1, so the default value 0 of an
        /// uninitialised field is Updated.
        /// </summary>
        public enum MemberSaveStatus
        {
            Unchanged = -1,
            Updated = 0,
            New = 1,
            Deleted = 2
        }

        /// <summary>
        /// A plain field rather than an attribute, so Changed compares it with previousStatus
        /// itself instead of relying on attribute tracking.
        /// </summary>
        public MemberSaveStatus Status;
        /// <summary>
        /// Set to Status by the row constructor and by ClearChangeFlags. The default constructor
        /// leaves it at 0 (Updated), so a record filled by a Populate… method reports Changed as
        /// true until ClearChangeFlags runs.
        /// </summary>
        protected MemberSaveStatus previousStatus;
        /// <summary>
        /// Built with bounds 0 and 100; preAdGroup below uses 0 and 10.
        /// </summary>
        protected StringAttribute relation = new StringAttribute(0, 100, InformationDomainEnum.COMMON);
        protected BoolAttribute selected = new BoolAttribute(InformationDomainEnum.COMMON);
        protected StringAttribute preAdGroup = new StringAttribute(0, 10, InformationDomainEnum.COMMON);
        protected IntegerAttribute intakeGroupID = new IntegerAttribute(InformationDomainEnum.COMMON);
        protected IntegerAttribute applicationID = new IntegerAttribute(InformationDomainEnum.COMMON);
        protected DateAttribute dateOfApplication = new DateAttribute(InformationDomainEnum.COMMON);

		/// <summary>
		/// The …Attribute properties hand out the attribute objects themselves for binding and
		/// validation. The plain properties further down read and write only their Value.
		/// </summary>
		public StringAttribute RelationAttribute
		{
			get 
			{
				return relation;
			}
		}

		public BoolAttribute SelectedAttribute
		{
			get 
			{
				return selected;
			}
		}

		public StringAttribute PreAdGroupAttribute
		{
			get 
			{
				return preAdGroup;
			}
		}

		public IntegerAttribute IntakeGroupIDAttribute
		{
			get 
			{
				return intakeGroupID;
			}
		}

		public IntegerAttribute ApplicationIDAttribute
		{
			get 
			{
				return applicationID;
			}
		}

		public DateAttribute DateOfApplicationAttribute
		{
			get 
			{
				return dateOfApplication;
			}
		}

        public string Relation
        {
            get
            {
                return relation.Value;
            }
            set
            {
                relation.Value = value;
            }
        }

        public bool Selected
        {
            get
            {
                return selected.Value;
            }
            set
            {
                selected.Value = value;
            }
        }

        public string PreAdGroup
        {
            get
            {
                return preAdGroup.Value;
            }
            set
            {
                preAdGroup.Value = value;
            }
        }
		public int IntakeGroupID
		{
			get 
			{
				return intakeGroupID.Value;
			}
			set 
			{
				intakeGroupID.Value = value;
			}
		}

		public int ApplicationID
		{
			get 
			{
				return applicationID.Value;
			}
			set 
			{
				applicationID.Value = value;
			}
		}

		/// <summary>
		/// Read-only here; it changes only through DateOfApplicationAttribute, the default
		/// constructor or PopulateForApplications.
		/// </summary>
		public DateTime DateOfApplication
		{
			get 
			{
				return dateOfApplication.Value;
			}
		}

		/// <summary>
		/// Stamps the current date and time as the application date. PopulateForApplications later
		/// overwrites it from application_date.
		/// </summary>
		public FeesPerson()
		{
            DateOfApplicationAttribute.Value = Convert.ToDateTime(DateTime.Now);
        }

        /// <summary>
        /// Both statuses start as Unchanged, so the new record reports no status change and
        /// BuildPersonSaveXML skips it until Status is set.
        /// </summary>
        public FeesPerson(DataRow dataRow, DataColumnCollection dataColumns)
        {
            doPopulate(dataRow, dataColumns);
            Status = MemberSaveStatus.Unchanged;
            previousStatus = MemberSaveStatus.Unchanged;
        }

        /// <summary>
        /// Binds only the core PersonSummary columns, including aggregate_role, and leaves Status
        /// as it is.
        /// </summary>
        public void doPopulate(DataRow dataRow, DataColumnCollection dataColumns)
        {
            SqlBinding.BindAttribute(dataRow, "person_id", personID);
            SqlBinding.BindAttribute(dataRow, "surname", surname);
            SqlBinding.BindAttribute(dataRow, "forename", forename);
            SqlBinding.BindAttribute(dataRow, "midname", middleName);
            SqlBinding.BindAttribute(dataRow, "chosen_forename", chosenName);
            SqlBinding.BindAttribute(dataRow, "legal_surname", legalSurname);
            SqlBinding.BindAttribute(dataRow, "title_id", title);
            SqlBinding.BindAttribute(dataRow, "gender", gender);
            SqlBinding.BindAttribute(dataRow, "aggregate_role", role);
        }

        /// <summary>
        /// Adds relation_description and attended to the core columns. The attended column is
        /// stored in the selected flag.
        /// </summary>
        public void PopulateContacts(DataRow dataRow, DataColumnCollection dataColumns)
        {
            SqlBinding.BindAttribute(dataRow, "person_id", personID);
            SqlBinding.BindAttribute(dataRow, "surname", surname);
            SqlBinding.BindAttribute(dataRow, "forename", forename);
            SqlBinding.BindAttribute(dataRow, "midname", middleName);
            SqlBinding.BindAttribute(dataRow, "chosen_forename", chosenName);
            SqlBinding.BindAttribute(dataRow, "legal_surname", legalSurname);
            SqlBinding.BindAttribute(dataRow, "title_id", title);
            SqlBinding.BindAttribute(dataRow, "gender", gender);
            SqlBinding.BindAttribute(dataRow, "aggregate_role", role);
            SqlBinding.BindAttribute(dataRow, "relation_description", relation);
            SqlBinding.BindAttribute(dataRow, "attended", selected);
            Status = MemberSaveStatus.Unchanged;
        }

        /// <summary>
        /// Unlike the contacts variant, it does not bind aggregate_role. It adds attended,
        /// intake_group_id and application_id.
        /// </summary>
        public void PopulateApplicants(DataRow dataRow, DataColumnCollection dataColumns)
        {
            SqlBinding.BindAttribute(dataRow, "person_id", personID);
            SqlBinding.BindAttribute(dataRow, "surname", surname);
            SqlBinding.BindAttribute(dataRow, "forename", forename);
            SqlBinding.BindAttribute(dataRow, "midname", middleName);
            SqlBinding.BindAttribute(dataRow, "chosen_forename", chosenName);
            SqlBinding.BindAttribute(dataRow, "legal_surname", legalSurname);
            SqlBinding.BindAttribute(dataRow, "title_id", title);
            SqlBinding.BindAttribute(dataRow, "gender", gender);
            SqlBinding.BindAttribute(dataRow, "attended", selected);
            SqlBinding.BindAttribute(dataRow, "intake_group_id", intakeGroupID);
            SqlBinding.BindAttribute(dataRow, "application_id", applicationID);
            Status = MemberSaveStatus.Unchanged;
        }

             /// <summary>
             /// Binds pa_group into preAdGroup on top of the core columns.
             /// </summary>
             public void PopulateIntakeGroupMembers(DataRow dataRow, DataColumnCollection dataColumns)
        {
            SqlBinding.BindAttribute(dataRow, "person_id", personID);
            SqlBinding.BindAttribute(dataRow, "surname", surname);
            SqlBinding.BindAttribute(dataRow, "forename", forename);
            SqlBinding.BindAttribute(dataRow, "midname", middleName);
            SqlBinding.BindAttribute(dataRow, "chosen_forename", chosenName);
            SqlBinding.BindAttribute(dataRow, "legal_surname", legalSurname);
            SqlBinding.BindAttribute(dataRow, "title_id", title);
            SqlBinding.BindAttribute(dataRow, "gender", gender);
            SqlBinding.BindAttribute(dataRow, "pa_group", preAdGroup);
            Status = MemberSaveStatus.Unchanged;
        }

        /// <summary>
        /// Reads the intake from column intake_id, not intake_group_id as PopulateApplicants does,
        /// into the same intakeGroupID attribute.
        /// </summary>
        public void PopulateForApplications(DataRow dataRow, DataColumnCollection dataColumns)
        {
            SqlBinding.BindAttribute(dataRow, "person_id", personID);
            SqlBinding.BindAttribute(dataRow, "surname", surname);
            SqlBinding.BindAttribute(dataRow, "forename", forename);
            SqlBinding.BindAttribute(dataRow, "midname", middleName);
            SqlBinding.BindAttribute(dataRow, "chosen_forename", chosenName);
            SqlBinding.BindAttribute(dataRow, "legal_surname", legalSurname);
            SqlBinding.BindAttribute(dataRow, "title_id", title);
            SqlBinding.BindAttribute(dataRow, "gender", gender);
            SqlBinding.BindAttribute(dataRow, "intake_id", intakeGroupID);
            SqlBinding.BindAttribute(dataRow, "application_id", applicationID);
            SqlBinding.BindAttribute(dataRow, "application_date", dateOfApplication);
            Status = MemberSaveStatus.Unchanged;
        }

        /// <summary>
        /// The cast throws InvalidCastException unless the argument is a FeesPerson. Values are
        /// copied into this object's own attributes, and Status and previousStatus are left
        /// untouched.
        /// </summary>
        public override void Assign(PersonSummary personSummary)
        {
            base.Assign(personSummary); 
            FeesPerson groupPerson = (FeesPerson)personSummary;

            this.relation.Value = groupPerson.relation.Value;
            this.selected.Value = groupPerson.selected.Value;
            this.preAdGroup.Value = groupPerson.preAdGroup.Value;
            this.intakeGroupID.Value = groupPerson.intakeGroupID.Value;
            this.applicationID.Value = groupPerson.applicationID.Value;
            this.dateOfApplication.Value = groupPerson.dateOfApplication.Value;
        }

        /// <summary>
        /// Emits a row only for New, Updated or Deleted records. Example: a new, selected person
        /// with ID 42 appends {42, 1, "T"}.
        /// </summary>
        public void BuildPersonSaveXML(DatabaseXMLParameter xmlParameter)
        {
            if (Status == MemberSaveStatus.Unchanged)
                return;
            object[] XMLContent = new object[] {null, null, null};
            if (Status != MemberSaveStatus.Unchanged){
                XMLContent[0] = ID;
                XMLContent[1] = (int) Status;
                XMLContent[2] = Selected ? "T" : "F";}
            xmlParameter.AppendData(XMLContent);
        }
        /// <summary>
        /// Here Deleted records are skipped instead, so Unchanged ones are included with status -1
        /// and the rows list everyone still present.
        /// </summary>
        public void BuildPersonComparisonXML(DatabaseXMLParameter xmlParameter)
        {
            if (Status == MemberSaveStatus.Deleted)
                return;
            object[] XMLContent = new object[] {null, null, null};
            if (Status != MemberSaveStatus.Deleted){
                XMLContent[0] = ID;
                XMLContent[1] = (int) Status;
                XMLContent[2] = Selected ? "T" : "F";}
            xmlParameter.AppendData(XMLContent);
        }

        /// <summary>
        /// Order must match the three array slots filled by both Build…XML methods.
        /// </summary>
        public static string[] GetSaveXMLColumnNames()
        {
            return new string[]{"person_id", "save_status", "selected"};
        }
        /// <summary>
        /// Once this runs, previousStatus equals Status, so Changed afterwards reports only
        /// attribute edits and later status changes.
        /// </summary>
        public override void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
            base.ClearChangeFlags();
            previousStatus = Status;
        }

        /// <summary>
        /// Both this class's attributes and the base checks must pass.
        /// </summary>
        public override bool Valid()
        {
            bool validationPasses = AbstractAttribute.Valid(this);
            return validationPasses&&base.Valid();
        }

        /// <summary>
        /// Returns true if any attribute of this object changed or if Status differs from its value
        /// at the last flag clear. base.Changed is not consulted.
        /// </summary>
        public override bool Changed()
        {
            bool saveStatusChanged = false;
            if (previousStatus != Status)
                saveStatusChanged = true;

            return AbstractAttribute.Changed(this) || saveStatusChanged;
        }


        #region IIDCodeDescriptionEntity Members

        /// <summary>
        /// The value is the base ChosenFullName, and assignments are ignored.
        /// </summary>
        public string Description
        {
            get
            {
                return base.ChosenFullName;
            }
            set{}
        }

        /// <summary>
        /// ID is the bound person_id. Code is its decimal text, so 42 gives "42".
        /// </summary>
        public Int32 ID
        {
            get
            {
                return personID.Value;
            }
        }

        public string Code
        {
            get
            {
                return ID.ToString();
            }
        }

        #endregion

    }
}
