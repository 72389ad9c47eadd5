/*
 * Holds one payer debtor letter as a set of attribute objects, which createAttributes builds
 * before anything reads or writes them; the row constructor then binds only the link id and notes
 * from a DataRow. BuildSaveXML and BuildSaveLogXML write XML from a collection of debtor
 * relationships, one row per relationship, rather than from the letter's own fields. As a
 * document-linked entity the letter reports StudentLetterId as its id and creates new documents
 * linked to a person id. PayerDebtorLetters fills a list with one letter per row of a DataTable.
 */
using System.Collections;
using System.Data;
using SYMETRO.DocManagementEntities;
using SYMETRO.DocManagementProcesses;
using SYMETRO.StudentEntities;
namespace SYMETRO.Entities
{
    /// <summary>
    /// Summary description for PayerDebtorLetter.
    /// </summary>
    public class PayerDebtorLetter : IDocumentLinkedEntity
    {
        #region attributes
        /// <summary>
        /// Backing attributes for the properties below; every one is assigned in createAttributes,
        /// and the properties dereference them with no null check.
        /// </summary>
        private IntegerAttribute studentLetterId;
        private IntegerAttribute pupilPayerLinkId;
        private IntegerAttribute baseGroupId;
        private StringAttribute surname;
        private StringAttribute forename;
        private StringAttribute legalSurname;
        private StringAttribute legalForename;
        private StringAttribute displayName;
        private StringAttribute regGroup;
        private StringAttribute letterName;
        private StringAttribute notes;
        private DateTimeAttribute dateCreated;
        private BoolAttribute attachLetter;
        private BoolAttribute updateCommunication;
        #endregion

        /// <summary>
        /// Filled by Valid; read it after Valid returns false to see what failed.
        /// </summary>
        public ValidationErrors Errors
        {
            get { return errors; }
        }

        #region private properties

        private AttributesCollection attributes = new AttributesCollection();
        private ValidationErrors errors = new ValidationErrors();
        private Documents documents = new Documents();
        #endregion

        #region constructors
        /// <summary>
        /// createAttributes must run first, because Populate binds into the attribute objects and
        /// would otherwise meet null fields.
        /// </summary>
        public PayerDebtorLetter( DataRow row )
        {
            createAttributes();
            Populate( row );
        }

        /// <summary>
        /// Attributes exist but hold no bound data until set through the properties.
        /// </summary>
        public PayerDebtorLetter()
        {
            createAttributes();
        }

        #endregion

        /// <summary>
        /// Returns the attribute object itself, so callers can bind or validate it, whereas
        /// UpdateCommunication reads and writes only its value.
        /// </summary>
        public BoolAttribute UpdateCommunicationAttribute
        {
            get { return updateCommunication; }
        }

        public bool UpdateCommunication
        {
            get { return updateCommunication.Value; }
            set { updateCommunication.Value = value; }
        }

        /// <summary>
        /// Names the columns of the rows GenerateXML appends, position by position, so the two must
        /// change together.
        /// </summary>
        public static string[] GetXMLColumnNames()
        {
            return new[] { "payerPayforLinkId" };
        }

        /// <summary>
        /// Three names matching the three values GenerateSaveXML appends per row, in the same
        /// order.
        /// </summary>
        public static string[] GetXMLColumnNamesForLog()
        {
            return new[] { "payerPayforLinkId", "payerRef", "pupilRef" };
        }

        /// <summary>
        /// Some string attributes get an extra flag and a length besides the domain; others get
        /// only the domain.
        /// </summary>
        private void createAttributes()
        {
            pupilPayerLinkId = new IntegerAttribute( InformationDomainEnum.None );
            notes = new StringAttribute( InformationDomainEnum.None );
            baseGroupId = new IntegerAttribute( InformationDomainEnum.None );
            surname = new StringAttribute( true, 60, InformationDomainEnum.None );
            forename = new StringAttribute( false, 60, InformationDomainEnum.None );
            legalSurname = new StringAttribute( true, 60, InformationDomainEnum.None );
            legalForename = new StringAttribute( true, 60, InformationDomainEnum.None );
            displayName = new StringAttribute( false, 255, InformationDomainEnum.None );
            regGroup = new StringAttribute( InformationDomainEnum.None );
            letterName = new StringAttribute( false, 200, InformationDomainEnum.None );
            studentLetterId = new IntegerAttribute( InformationDomainEnum.None );
            dateCreated = new DateTimeAttribute( InformationDomainEnum.None );
            attachLetter = new BoolAttribute(InformationDomainEnum.None);
            updateCommunication = new BoolAttribute(InformationDomainEnum.None);
        }

        /// <summary>
        /// Only the relationships in fs shape the output: three relationships give three rows, each
        /// with just the payer-payfor link id column.
        /// </summary>
        public string BuildSaveXML(FeesFinancialDebtorRelationships fs)
        {
            var databaseXMLParameter = new DatabaseXMLParameter();
            GenerateXML(databaseXMLParameter, fs);
            return databaseXMLParameter.XMLContent(false, (GetXMLColumnNames()));
        }

        /// <summary>
        /// Same as BuildSaveXML but fills rows through GenerateSaveXML, so each row also carries
        /// the payer and pupil references for logging.
        /// </summary>
        public string BuildSaveLogXML(FeesFinancialDebtorRelationships fs)
        {
            var databaseXMLParameter = new DatabaseXMLParameter();
            GenerateSaveXML(databaseXMLParameter, fs);
            return databaseXMLParameter.XMLContent(false, (GetXMLColumnNamesForLog()));
        }

        public void GenerateXML(DatabaseXMLParameter xmlParameter, FeesFinancialDebtorRelationships fs)
        {

            // An empty fs.Value appends no rows; a null fs throws when Value is read.
            foreach (FeesFinancialDebtorRelationship fsr in fs.Value)
            {
                // Appends the attribute object rather than its raw value; its position must match
                // GetXMLColumnNames.
                object[] values = new object[]
                {
                   fsr.PayerPayForLinkIdAttribute
                };
                xmlParameter.AppendData(values);
            }

        }

        public void GenerateSaveXML(DatabaseXMLParameter xmlParameter, FeesFinancialDebtorRelationships fs)
        {

            foreach (FeesFinancialDebtorRelationship fsr in fs.Value)
            {
                // Order must match GetXMLColumnNamesForLog: link id, payer ref, pupil ref.
                object[] values = new object[]
                {
                   fsr.PayerPayForLinkIdAttribute,
                   fsr.PayerRefAttribute,
                   fsr.PupilRefAttribute
                };
                xmlParameter.AppendData(values);
            }
        }


        /// <summary>
        /// Binds sql to this from a row in a database
        /// </summary>
        /// <param name="row">DataRow object from database</param>
        private void Populate( DataRow row )
        {
            //Validation
            if( row == null )
            {
                // A null row would otherwise fail inside the binding calls.
                throw new System.ArgumentNullException( "row" );
            }
            // Only these two columns are read; the payer_payfor_link_id column goes into
            // pupilPayerLinkId, and every other attribute keeps its starting state.
            SqlBinding.BindAttribute( row, "payer_payfor_link_id", pupilPayerLinkId );
            SqlBinding.BindAttribute( row, "notes", notes );

        }

        #region public Attribute Properties
        /// <summary>
        /// Setters here replace the whole attribute object, so the matching value property
        /// afterwards reads and writes the new object.
        /// </summary>
        public IntegerAttribute StudentLetterIdAttribute
        {
            set { studentLetterId = value; }
            get { return studentLetterId; }
        }

        public IntegerAttribute BaseGroupAttribute
        {
            set { baseGroupId = value; }
            get { return baseGroupId; }
        }

        public StringAttribute LetterNameAttribute
        {
            set { letterName = value; }
            get { return letterName; }
        }

        public StringAttribute NotesAttribute
        {
            set { notes = value; }
            get { return notes; }
        }

        /// <summary>
        /// Read-only; nothing in this class binds a value into these name attributes.
        /// </summary>
        public StringAttribute SurnameAttribute
        {
            get { return surname; }
        }
        public StringAttribute ForenameAttribute
        {
            get { return forename; }
        }
        public StringAttribute LegalSurnameAttribute
        {
            get { return legalSurname; }
        }
        public StringAttribute LegalForenameAttribute
        {
            get { return legalForename; }
        }
        public StringAttribute DisplayNameAttribute
        {
            get { return displayName; }
        }
        public StringAttribute RegGroupAttribute
        {
            get { return regGroup; }
        }

        public DateTimeAttribute DateCreatedAttribute
        {
            set { dateCreated = value; }
            get { return dateCreated; }
        }

        public BoolAttribute AttachLetterAttribute
        {
            set { attachLetter = value; }
            get { return attachLetter; }
        }
        #endregion


        #region public properties
        /// <summary>
        /// Each value property reads or writes the Value of its backing attribute.
        /// </summary>
        public int StudentLetterId
        {
            set { studentLetterId.Value = value; }
            get { return studentLetterId.Value; }
        }
        public int PupilPayerLinkId
        {
            set { pupilPayerLinkId.Value = value; }
            get { return pupilPayerLinkId.Value; }
        }

        public int BaseGroupId
        {
            set { baseGroupId.Value = value; }
            get { return baseGroupId.Value; }
        }

        public string LetterName
        {
            set { letterName.Value = value; }
            get { return letterName.Value; }
        }

        public string Notes
        {
            set { notes.Value = value; }
            get { return notes.Value; }
        }

        public string Surname
        {
            get { return surname.Value; }
        }
        public string Forename
        {
            get { return forename.Value; }
        }
        public string LegalSurname
        {
            get { return legalSurname.Value; }
        }
        public string LegalForename
        {
            get { return legalForename.Value; }
        }
        public string RegGroup
        {
            get { return regGroup.Value; }
        }

        public System.DateTime DateCreated
        {
            set { dateCreated.Value = value; }
            get { return dateCreated.Value; }
        }

        public bool AttachLetter
        {
            set { attachLetter.Value = value; }
            get { return attachLetter.Value; }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Returns whether the object is valid or not.
        /// If false, errors property hold error information.
        /// </summary>
        /// <returns></returns>
        public bool Valid()
        {
            // AbstractAttribute.Valid checks this object and records problems into errors; the
            // object counts as valid only when errors ends up empty.
            AbstractAttribute.Valid(this, errors);
            return errors.Count == 0;
        }
        #endregion

        #region IDocumentLinkedEntity Members

        /// <summary>
        /// Explicit interface member, so the student letter id serves as the entity id only when
        /// the letter is seen as an IDocumentLinkedEntity.
        /// </summary>
        int IDocumentLinkedEntity.ID
        {
            get { return StudentLetterId; }
        }

        public DocumentLinkedEntityType EntityType
        {
            get
            {
                // Looked up by code in the cache on every read; nothing is stored on the letter.
                DocumentLinkedEntityType type = DocManagementCache.DocumentLinkedEntityTypes.GetEntityType("ATTLETTER");
                return type;
            }
        }

        public Documents Documents
        {
            get
            {
                return documents;
            }
        }

        /// <summary>
        /// Links the new document to PupilPayerLinkId as a PERSON entity and to this letter; the
        /// type comes from the cache by code, and the as-cast leaves it null if that item is not a
        /// DocumentType.
        /// </summary>
        public Document CreateNewDocument()
        {

            DocumentLinkedEntity dle = new DocumentLinkedEntity(PupilPayerLinkId, "PERSON");
            DocumentLinkedEntitys dles = new DocumentLinkedEntitys(dle, this);

            Document doc = new Document(dles, InformationDomainEnum.FeesDebtorLetterDocuments);
            doc.DocumentType = DocManagementCache.DocumentTypes.ItemByCode("ATTENDANCE") as DocumentType;
            return doc;
        }

        /// <summary>
        /// Same as the parameterless overload except that the PERSON link uses the given studentId
        /// instead of PupilPayerLinkId.
        /// </summary>
        public Document CreateNewDocument(int studentId)
        {

            DocumentLinkedEntity dle = new DocumentLinkedEntity(studentId, "PERSON");
            DocumentLinkedEntitys dles = new DocumentLinkedEntitys(dle, this);

            Document doc = new Document(dles, InformationDomainEnum.FeesDebtorLetterDocuments);
            doc.DocumentType = DocManagementCache.DocumentTypes.ItemByCode("ATTENDANCE") as DocumentType;
            return doc;
        }

        #endregion

    }

    #region Master/Detail object array
    /// <summary>
    /// List of PayerDebtorLetter objects held in the base list's Value.
    /// </summary>
    public class PayerDebtorLetters : ListAttribute
    {
        #region constructors

        public PayerDebtorLetters()
            : base(InformationDomainEnum.None)
        {
        }

        #endregion

        #region abstract implementations

        /// <summary>
        /// Appends to whatever Value already holds, so calling it twice with the same table adds
        /// each row twice; each row goes through the row constructor.
        /// </summary>
        public void Populate( DataTable data )
        {
            if( data == null )
                throw new System.ArgumentNullException( "data" );
            foreach (DataRow row in data.Rows)
            {
                PayerDebtorLetter l = new Entities.PayerDebtorLetter( row );
                Value.Add( l );
            }
        }

        /// <summary>
        /// Supplies the ArrayList that the base class uses as Value.
        /// </summary>
        protected override IList createEmptyList()
        {
            return new ArrayList();
        }

        #endregion
    }
    #endregion
}
