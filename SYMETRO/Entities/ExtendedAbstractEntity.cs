using System;
using System.Data;
using System.Reflection;
using System.Xml;
using SYMETRO.XMLServices;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for ExtendedAbstractEntity.
	/// </summary>
	public abstract class ExtendedAbstractEntity : AbstractEntity
	{
		public ExtendedAbstractEntity()
		{
			this.m_state = enumEntityState.New;
		}
		#region State Tracking
		/// <summary>
		/// New and Deleted are kept as set; any other state is worked out again from Changed() each
		/// time State is read.
		/// </summary>
		private enumEntityState m_state;

		public enumEntityState State
		{
			get
			{
				//Re-evaluate the state unless it is Deleted or New.
				if(!(this.m_state == enumEntityState.Deleted || this.m_state == enumEntityState.New))
				{
					this.m_state = (this.Changed()?enumEntityState.Changed:enumEntityState.Unchanged);
				}
				return this.m_state;
			}
		}

		public bool IsDeleted
		{
			get
			{
				return (this.State == enumEntityState.Deleted);
			}
		}

		public void SetDeleted()
		{
			this.m_state = enumEntityState.Deleted;
		}

		public void SetPersisted()
		{
			this.m_state = enumEntityState.Unchanged;
		}
		#endregion

		#region GenerateXml

		/// <summary>
		/// Generates an XML element for this entity using the passed in XmlWriter.
		/// </summary>
		/// <param name="xmlWriter">An XmlWriter containing an opened tag.</param>
		/// <remarks>
		/// <para>The caller must ensure that there is a valid XmlWriter object passed to the method.</para>
		/// <para>No closing tag is sent for the XML - this is the responsibility of the caller.
		/// This allows the construction of composite XML objects from Entities.</para>
		/// </remarks>
		public virtual void GenerateXml(XmlTextWriter xmlWriter)
		{
			ConstructXmlElement(xmlWriter, this.GetType().Name);
		}

		/// <summary>
		/// Generates an XML element for this entity using the passed in XmlWriter.
		/// Also allows passing in of element name
		/// </summary>
		/// <param name="xmlWriter">An XmlWriter containing an opened tag.</param>
		/// <param name="elementTag">An override to the default element name.</param>
		/// <remarks>
		/// <para>The caller must ensure that there is a valid XmlWriter object passed to the method.</para>
		/// <para>No closing tag is sent for the XML - this is the responsibility of the caller.
		/// This allows the construction of composite XML objects from Entities.</para>
		/// </remarks>
		public virtual void GenerateXml(XmlTextWriter xmlWriter, string elementTag)
		{
			ConstructXmlElement(xmlWriter, elementTag);
		}

		/// <summary>
		/// This method will create the actual XML element from the properties of this entity.
		/// </summary>
		/// <param name="xmlWriter">The XmlTextWriter used to construct the element in.</param>
		/// <param name="elementTag">The named to use as the Element Tag. (needed if there are child entities).</param>
		private void ConstructXmlElement(XmlTextWriter xmlWriter, string elementTag)
		{
			Type objectType = this.GetType();
			PropertyInfo[] properties = objectType.GetProperties();
			// The element is opened and closed here, so the caller is not left to close it.
			xmlWriter.WriteStartElement(elementTag);
			this.SetXmlContents(xmlWriter, properties);
			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Receives a set of PropertyInfo objects containing all the properties of this entity. The set is then enumerated
		/// with GetXmlDatabaseParam method called for all Attribute-based properties. All other properties are ignored.
		/// </summary>
		/// <param name="xmlWriter">The XmlTextWriter to use for output.</param>
		/// <param name="properties">An enumerated list of PropertyInfo objects.</param>
		protected virtual void SetXmlContents(XmlTextWriter xmlWriter, PropertyInfo[] properties)
		{
			Type attributeType = typeof(AbstractAttribute);

			foreach(PropertyInfo property in properties)
			{
				if(property.PropertyType.IsSubclassOf(attributeType))
				{
					this.SetXmlContent(xmlWriter, property);
				}
			}
			// The State attribute is written after the property attributes and holds the enum as
			// an integer.
			xmlWriter.WriteAttributeString("State", ((int)this.State).ToString());
		}

		/// <summary>
		/// Generates an XML attribute for the passed in property.
		/// </summary>
		/// <param name="xmlWriter">The XmlTextWriter to write out to.</param>
		/// <param name="property">The PropertyInfo object to use to generate the XML attribute.</param>
		protected virtual void SetXmlContent(XmlTextWriter xmlWriter, PropertyInfo property)
		{
			object attribute = property.GetValue(this, null);
			// A null property writes no XML attribute.
			if(attribute != null)  // "null" will not have any QueryParameter, so ignore it.
			{
				//Get the SQL-based string value for the property.
				string sqlParamString = XmlDatabaseParameter(attribute);

				if(sqlParamString != null)
				{
					xmlWriter.WriteAttributeString(property.Name, sqlParamString);
				}
			}
		}

		/// <summary>
		/// Generates a SQL-based string representing a the value of the attribute.
		/// </summary>
		/// <param name="attribute">The attribute to be xml'ed.</param>
		/// <returns>A string containing the SQL-based string of the passed in attribute.</returns>
		private string XmlDatabaseParameter(object attribute)
		{
			return XmlSupport.XmlDatabaseParameter(attribute);
		}
        #endregion

        #region UndoChanges
        /// <summary>
        /// UndoChanges in the base, then update the state of this entity
        /// </summary>
        public override void UndoChanges()
        {
            // An entity marked Deleted goes back to Unchanged; a New one stays New.
            base.UndoChanges();
            if (this.State == enumEntityState.Deleted)
            {
                SetPersisted();
            }
        }
		#endregion

		#region Clone
		/// <summary>
		/// This method clones an object by calling the overloaded Clone(ParentType) method passing in the 
		/// object's typeof parameter so that all the attributes are cloned.
		/// </summary>
		/// <param name="assignTo">The entity to assign the clone to.</param>
		public virtual void CloneTo(ExtendedAbstractEntity assignTo)
		{
			this.CloneTo(assignTo, this.GetType(), true);
		}

		/// <summary>
		/// Clones an entity allowing the clone to go to intermediate type level.
		/// </summary>
		/// <param name="assignTo">The entity to assign the clone to.</param>
		/// <param name="cloneAtTypeLevel">This allows for a derived class to specify a base class level
		/// to clone to.</param>
		public virtual void CloneTo(ExtendedAbstractEntity assignTo, Type cloneAtTypeLevel)
		{
			CloneTo(assignTo, cloneAtTypeLevel, true);
		}

		/// <summary>
		/// Overload for cloning an entity. This overload allows for a derived class to specify a base class level
		/// to clone to.
		/// </summary>
		/// <param name="assignTo">The entity to assign the clone to.</param>
		/// <param name="cloneAtTypeLevel">This allows for a derived class to specify a base class level
		/// to clone to.</param>
		/// <param name="bCloneState">Clone the State of the entity?</param>
		public virtual void CloneTo(ExtendedAbstractEntity assignTo, Type cloneAtTypeLevel, bool bCloneState)
		{
			//Get the properties of the Type into a PropertyInfo array.
			PropertyInfo[] properties = cloneAtTypeLevel.GetProperties();

			//Walk the array of PropertyInfo, for each PropertyInfo, check if its an Attribute type.
			foreach(PropertyInfo property in properties)
			{
				// If its a simple [Attribute] type, cast it into an Attribute and use the cloning mechanism.
				if(property.PropertyType.IsSubclassOf(typeof(AbstractAttribute)) || property.PropertyType == (typeof(AbstractAttribute)))
				{
					object objetThisAttribute = property.GetValue(assignTo, null);
					object objetThatAttribute = property.GetValue(this, null);

					// The type tests run in order, so a subclass that derives from an earlier type
					// is handled by that earlier branch.
					if (objetThatAttribute is IntegerAttribute)
					{
						IntegerAttribute thisAttribute = (IntegerAttribute)objetThatAttribute;
						IntegerAttribute thatAttribute = (IntegerAttribute)objetThisAttribute;
						thatAttribute.Assign(thisAttribute);
					}
					else if (objetThatAttribute is BoolAttribute)
					{
						BoolAttribute thisAttribute = (BoolAttribute)objetThatAttribute;
						BoolAttribute thatAttribute = (BoolAttribute)objetThisAttribute;
						thatAttribute.Assign(thisAttribute);
					}
					else if (objetThatAttribute is DateAttribute)
					{
						DateAttribute thisAttribute = (DateAttribute)objetThatAttribute;
						DateAttribute thatAttribute = (DateAttribute)objetThisAttribute;
						thatAttribute.Assign(thisAttribute);
						// Assign alone might not carry a null value across, so a null date is set
						// on the target explicitly.
						if (thisAttribute.IsNull)
						{
							thatAttribute.FromString(null);
						}
					}
					else if (objetThatAttribute is DateTimeAttribute)
					{
						DateTimeAttribute thisAttribute = (DateTimeAttribute)objetThatAttribute;
						DateTimeAttribute thatAttribute = (DateTimeAttribute)objetThisAttribute;
						thatAttribute.Assign(thisAttribute);
						if (thisAttribute.IsNull)
						{
							thatAttribute.FromString(null);
						}
					}
					else if (objetThatAttribute is DoubleAttribute)
					{
						DoubleAttribute thisAttribute = (DoubleAttribute)objetThatAttribute;
						DoubleAttribute thatAttribute = (DoubleAttribute)objetThisAttribute;
						thatAttribute.Assign(thisAttribute);
					}
					else if (objetThatAttribute is EntityAttribute)
					{
						EntityAttribute thisAttribute = (EntityAttribute)objetThatAttribute;
						EntityAttribute thatAttribute = (EntityAttribute)objetThisAttribute;
						thatAttribute.Assign(thisAttribute);
						// The valid values delegate is shared, not copied, so the clone draws its
						// choices from the source's delegate.
						thatAttribute.ValidValuesDelegate = thisAttribute.ValidValuesDelegate;
					}
					else if (objetThatAttribute is StringAttribute)
					{
						StringAttribute thisAttribute = (StringAttribute)objetThatAttribute;
						StringAttribute thatAttribute = (StringAttribute)objetThisAttribute;
						thatAttribute.Assign(thisAttribute);
					}
				}
				// if its derived from [Collection], then simulate a copy constructor for collections
				else if (property.PropertyType.IsSubclassOf(typeof(AbstractCollectionBase)))
				{
					object objetThisCollection = property.GetValue(assignTo, null);
					object objetThatCollection = property.GetValue(this, null);
					AbstractCollectionBase thisCollection = (AbstractCollectionBase) objetThisCollection;
					AbstractCollectionBase thatCollection = (AbstractCollectionBase) objetThatCollection;
					thatCollection.CloneTo(thisCollection);
				}
			}
			if(bCloneState)
			{
				// m_state is copied directly, bypassing the re-evaluation done in State.
				assignTo.m_state = this.m_state;
			}
		}
		
        /// <summary>
        /// Clone this entity, returning a reference to teh clone
        /// </summary>
        /// <returns>a reference to the clone</returns>
        public virtual ExtendedAbstractEntity Clone()
        {
            // Needs a public parameterless constructor on the runtime type.
            ExtendedAbstractEntity returnData = (ExtendedAbstractEntity)Activator.CreateInstance(this.GetType());
            this.CloneTo(returnData);
            return returnData;
        }
		#endregion
	}
}
