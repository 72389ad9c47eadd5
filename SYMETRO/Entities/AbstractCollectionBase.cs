using System;
using System.Collections;
using System.Data;
using System.Xml;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Represents an entity type-safe custom collection.
	/// </summary>
	public abstract class AbstractCollectionBase : CollectionBase
	{
		#region Constructors
		/// <summary>
		/// Constructor for <see cref="AbstractCollectionBase"/>
		/// </summary>
		public AbstractCollectionBase() : base()
		{
		}
		#endregion

		#region Abstract Methods
		public abstract InformationDomainEnum InformationDomain
		{
			get;
		}
			
		protected abstract Type MemberEntityType
		{
			get;
		}
        #endregion

		#region Populate

		/// <summary>
		/// Populates the collection from a  DataTable
		/// </summary>
		/// <param name="dataTable">DataTable containing the requied data</param>
		public abstract void Populate(DataTable dataTable);
		#endregion

		#region Validation
		/// <summary>
		/// Recurses into all members of the collection to test their validity.
		/// </summary>
		/// <param name="validationErrors">A Parent ValidationErrors object which will be populated with any ValidationError within the list members.</param>
		public virtual void ValidationErrors(ValidationErrors validationErrors)
		{
			foreach(AbstractEntity member in this.List)
			{
				member.ValidationErrors(validationErrors);
			}
		}

		/// <summary>
		/// Builds a fresh error list each call and reports only whether any member failed.
		/// </summary>
		public bool Valid()
		{
			ValidationErrors validationErrors = new ValidationErrors();
			ValidationErrors(validationErrors);
			return (validationErrors.Count == 0);
		}
		#endregion

		#region ClearChangeFlags
		/// <summary>
		/// Iterates the collection to to clear the change flags of its members.
		/// <see cref="Attribute.ClearChangeFlags"/>
		/// </summary>
		public virtual void ClearChangeFlags()
		{
			foreach(AbstractEntity member in this.List)
			{
				member.ClearChangeFlags();
			}
		}
        #endregion

		#region UndoChanges
		/// <summary>
		/// Method to undo any changes since the last load or save.
		/// <seealso cref="Attribute.UndoChanges"/>
		/// </summary >
		public virtual void UndoChanges()
		{
			// Removing by index shifts the later items down, so i does not advance after a removal
			// and maxId shrinks to match.
			int i = 0;
			int maxId = List.Count -1;

			while (i <=maxId )
			{
				if (((ExtendedAbstractEntity)List[i]).State == enumEntityState.New)
				{
					List.RemoveAt(i);
					maxId--;
				}
				else
				{
					i++;
				}

			}

			// New entities are removed first, so only loaded members are asked to undo.
			foreach(AbstractEntity member in this.List)
			{
				member.UndoChanges();
			}


		}
        #endregion
        #region Changed
        /// <summary>
        /// Test whether any data here has changed
        /// </summary>
        /// <returns></returns>
        public virtual bool Changed()
        {
            bool changed = false;
            // Stops at the first entity that has changed or is marked Deleted by jumping i past
            // the end.
            for (int i = 0; i < List.Count; i++)
            {
                ExtendedAbstractEntity anExtendedEntity = (ExtendedAbstractEntity)List[i];
                changed = anExtendedEntity.Changed();
                if (!changed)
                {
                    changed = (anExtendedEntity.State == enumEntityState.Deleted);
                }
                if (changed)
                    i = List.Count;
            }
            return changed;
        }

        #endregion

		#region Other Methods

		/// <summary>
		/// Runs on every insert and set, so adding a member of the wrong type throws rather than
		/// storing it.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);

			if (!MemberEntityType.IsInstanceOfType(value))
			{
				string message = "Collection only supports objects of type " + MemberEntityType.Name;
				throw new Exception(message);
			}
		}

		protected int GetNextUniqueTemporaryID()
		{
			return IDFactory.GetID();
		}
		#endregion

		#region GenerateXml

		/// <summary>
		/// Generates a set of XML elements using the passed in XmlWriter 
		/// for each member of the collection.
		/// </summary>
		/// <param name="xmlWriter">An XmlWriter containing an opened tag.</param>
		/// <remarks>
		/// The caller must ensure that there is a valid XmlWriter object passed to the method.
		/// <p> The caller must also ensure that the opening element tag is written out: <c>xmlWriter.WriteStartElement("xxxxx");</c></p>
		/// <p> This method will then output all of the member Entity as an XML set of attributes you are subsequently required to close it.</p>
		/// </remarks>
	    public virtual void GenerateXml(XmlTextWriter xmlWriter)
		{
			// Writes its own wrapping element named after the collection type, so the caller does
			// not open or close one.
			xmlWriter.WriteStartElement(this.GetType().Name);

			foreach(ExtendedAbstractEntity member in this.List)
			{
				member.GenerateXml(xmlWriter);
			}
			xmlWriter.WriteEndElement();
		}
		#endregion

        public virtual void CloneTo(AbstractCollectionBase cloneTo)
        {
            // The target is emptied first; each member is deep cloned through its own Clone, so
            // target and source share no entities.
            cloneTo.Clear();
            foreach (object source in this.List)
            {
                ExtendedAbstractEntity assignTo = ((ExtendedAbstractEntity)source).Clone();
                cloneTo.List.Add(assignTo);
            }
        }
    }
}
