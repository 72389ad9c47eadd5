/*
 * Holds one role choice, whose options come from LookupCache.GetRoles through an
 * AbstractCollectionReference. Change clearing, validation, change detection and undo all go to
 * the AbstractAttribute helpers for this object. Populate has an empty body, so building from a
 * DataRow leaves the role unset.
 */
using System.Data;
using System.Data.SqlClient;
using SYMETRO.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for FeesPersonBrowse.
	/// </summary>
	public class FeesPersonBrowse : ExtendedAbstractEntity
	{
        private EntityAttribute rolesAttribute = new EntityAttribute(InformationDomainEnum.COMMON, new AbstractCollectionReference(LookupCache.GetRoles));

		/// <summary>
		/// Returns null when the attribute holds no value or a value that is not a Role, because of
		/// the as-cast.
		/// </summary>
		public Role  FeesRole           
        {
            get
            {
                return rolesAttribute.Value as Role;
            }
        }

        public EntityAttribute  RolesAttribute
        {
            get
            {
                return rolesAttribute;
            }
        }
		public FeesPersonBrowse()
		{
		}

        /// <summary>
        /// Calls the overridable Populate, which binds nothing here.
        /// </summary>
        public FeesPersonBrowse (DataRow dataRow)
        {
            Populate(dataRow);
        }

        public override void Populate (DataRow dataRow)
        {
            //used for partial population
        }		

        public override void ClearChangeFlags()
        {
            AbstractAttribute.ClearChangeFlags(this);
        }

        public bool Valid ()
        {
            return AbstractAttribute.Valid(this);
        }

        public override bool Changed()
        {
            return AbstractAttribute.Changed(this);
        }

        public override void UndoChanges()
        {
            AbstractAttribute.UndoChanges(this);
        }

	}
}
