/*
 * A list attribute of FeesPerson records backed by an ArrayList. It has one Populate variant per
 * FeesPerson populate method, each adding one new record per row. Change, validity, flag clearing
 * and undo are aggregated over all members. The members also build the save and comparison XML
 * into a single DatabaseXMLParameter. A deletion is usually marked through Status, which IsInList,
 * ItemCount and GetAttendedInterviewSubjectCount all skip, while Remove takes the record out of
 * the list entirely.
 */
using System;
using System.Collections;
using System.Data;
using SYMETRO.Data;
using Cache = SYMETRO.Data.Cache;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for FeesPersons.
	/// </summary>
	public class FeesPersons : ListAttribute, IEntity, IValidateable

	{
		/// <summary>
		/// Supplies the ArrayList that backs Value.
		/// </summary>
		protected override System.Collections.IList createEmptyList()
		{
			return new ArrayList();
		}

		public FeesPersons() : base (InformationDomainEnum.COMMON)
		{
		}

		public FeesPersons (DataRowCollection rows, DataColumnCollection cols) : base (InformationDomainEnum.COMMON)
		{
			Populate (rows, cols);
		}

		/// <summary>
		/// Uses the row constructor, so members added here have both statuses set to Unchanged.
		/// </summary>
		public void Populate (DataRow dataRow, DataColumnCollection dataColumns)
		{
			Add(new FeesPerson (dataRow, dataColumns));
		}

		public void Populate (DataRowCollection dataRows, DataColumnCollection dataColumns)
		{
			for (int i = 0; i < dataRows.Count; i++)
			{
				DataRow dataRow = dataRows[i];
				Add(new FeesPerson (dataRow, dataColumns));
			}
		}

        /// <summary>
        /// This and the next three loops use the default constructor, so each member keeps
        /// previousStatus at Updated. They report Changed until ClearChangeFlags runs.
        /// </summary>
        public void PopulateContacts(DataRowCollection dataRows, DataColumnCollection dataColumns)
        {
            for (int i = 0; i < dataRows.Count; i++)
            {
                DataRow dataRow = dataRows[i];

                FeesPerson feesPerson = new FeesPerson();
                feesPerson.PopulateContacts(dataRow, dataColumns);
                Add(feesPerson);
            }
        }

        public void PopulateApplicants(DataRowCollection dataRows, DataColumnCollection dataColumns)
        {
            for (int i = 0; i < dataRows.Count; i++)
            {
                DataRow dataRow = dataRows[i];

                FeesPerson feesPerson = new FeesPerson();
                feesPerson.PopulateApplicants(dataRow, dataColumns);
                Add(feesPerson);
            }
        }

        public void PopulateIntakeGroupMembers(DataRowCollection dataRows, DataColumnCollection dataColumns)
        {
            for (int i = 0; i < dataRows.Count; i++)
            {
                DataRow dataRow = dataRows[i];

                FeesPerson feesPerson = new FeesPerson();
                feesPerson.PopulateIntakeGroupMembers(dataRow, dataColumns);
                Add(feesPerson);
            }
        }

        public void PopulateForApplication(DataRowCollection dataRows, DataColumnCollection dataColumns)
        {
            for (int i = 0; i < dataRows.Count; i++)
            {
                DataRow dataRow = dataRows[i];

                FeesPerson feesPerson = new FeesPerson();
                feesPerson.PopulateForApplications(dataRow, dataColumns);
                Add(feesPerson);
            }
        }

		/// <summary>
		/// limits functionality to Person objects (i.e. subclasses).
		/// </summary>
		public new void Add(FeesPerson instance) 
		{
			base.Value.Add(instance); 
		}

		/// <summary>
		/// Matches on ID, not reference. Example: if ID 7 is in the list only as Deleted, a new
		/// record with ID 7 is reported as absent.
		/// </summary>
		public bool IsInList(FeesPerson instance) 
		{ 
			foreach (FeesPerson person in Value) 
			{
				if ((person.ID == instance.ID) && person.Status != FeesPerson.MemberSaveStatus.Deleted)  return true;
			}
			return false;
		}

		/// <summary>
		/// limits functionality to Person objects (i.e. subclasses).
		/// </summary>
		public new void Remove(FeesPerson instance) 
		{
			base.Value.Remove(instance); 
		}

        /// <summary>
        /// Short-circuits: once a member reports a change, the remaining members' Changed is not
        /// called.
        /// </summary>
        public new bool Changed()
        {
            bool changed = false;
            foreach (FeesPerson person in this.Value)
            {
                changed = changed || person.Changed();
            }
            return changed;
        }

        /// <summary>
        /// Short-circuits the same way: after the first invalid member, later members are not
        /// validated.
        /// </summary>
        public override bool Valid()
        {
            bool valid = true;
            foreach (FeesPerson person in this.Value)
            {
                valid = valid && person.Valid();
            }
            return valid;
        }

        public new void ClearChangeFlags()
        {
            foreach (FeesPerson member in this.Value)
            {
                member.ClearChangeFlags();
            }
        }

        public override void UndoChanges()
        {
            foreach (FeesPerson member in this.Value)
            {
                member.UndoChanges();
            }
        }

        /// <summary>
        /// Only members whose Status is not Unchanged contribute rows. The column names come from
        /// FeesPerson so that they line up with its three-value rows.
        /// </summary>
        public string GetMembersSaveXMLContent()
        {
            DatabaseXMLParameter xmlParameters = new DatabaseXMLParameter();
            foreach (FeesPerson member in this.Value)
            {
                member.BuildPersonSaveXML(xmlParameters);
            }

            return xmlParameters.XMLContent(FeesPerson.GetSaveXMLColumnNames());
        }

        /// <summary>
        /// Includes every member that is not Deleted, in list order.
        /// </summary>
        public string GetMembersComparisonXML()
        {
            DatabaseXMLParameter xmlParameters = new DatabaseXMLParameter();
            foreach (FeesPerson member in this.Value)
            {
                member.BuildPersonComparisonXML(xmlParameters);
            }

            return xmlParameters.XMLContent(FeesPerson.GetSaveXMLColumnNames());
        }

        /// <summary>
        /// Example: three members with one marked Deleted gives 2.
        /// </summary>
        public Int32 ItemCount()
        {
            int count = 0;
            foreach (FeesPerson feesPerson in Value)
            {
                if (feesPerson.Status != FeesPerson.MemberSaveStatus.Deleted) count++;
            }

            return count;
        }

		/// <summary>
		/// Counts members that are not Deleted and have Selected set, which is bound from the
		/// attended column.
		/// </summary>
		public Int32 GetAttendedInterviewSubjectCount()
		{
			int count = 0;
			foreach (FeesPerson feesPerson in Value)
			{
				if ((feesPerson.Status != FeesPerson.MemberSaveStatus.Deleted)&&(feesPerson.Selected)) count++;
			}

			return count;
		}
	
	}
}
