namespace Talvenia.MIS.SyncGateway {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ImportSettings", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class ImportSettings : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> AchievementEarliestDateToSyncField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> AssessmentMarksheetsEarliestDateToReadField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> BehaviourEarliestDateToSyncField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DinnerMoneyStatementBatchSizeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DinnerMoneySyncEnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> DinnerMoneySyncPeriodField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool DinnersV1EnabledField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ExcludePreviouslyAdmittedAdmissionGroupsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasCashlessRetailerField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ImportAllAchievementTypesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ImportAllBehaviourTypesField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportDebugOutputField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportEmailsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportFSMField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportFamilyContactsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportMobileNumbersField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportOnlyActiveGroupsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportPreadmissionsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportStaffField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportStaffContactsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportStudentContactsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ImportStudentsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ImportUpdateMarksheetsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MinPriorityToImportField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ReadAchievementBasicField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ReadAchievementDetailField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ReadBehaviourBasicField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ReadBehaviourDetailField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ReadCurricTimetableField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ReadStudentDetailsField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> ReadUnexplainedAbsencesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private PrimeStrategy StrategyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool UseAcademicYearFilterField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> AchievementEarliestDateToSync
        {
            get
            {
                return this.AchievementEarliestDateToSyncField;
            }
            set
            {
                if ((this.AchievementEarliestDateToSyncField.Equals(value) != true))
                {
                    this.AchievementEarliestDateToSyncField = value;
                    this.RaisePropertyChanged("AchievementEarliestDateToSync");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> AssessmentMarksheetsEarliestDateToRead
        {
            get
            {
                return this.AssessmentMarksheetsEarliestDateToReadField;
            }
            set
            {
                if ((this.AssessmentMarksheetsEarliestDateToReadField.Equals(value) != true))
                {
                    this.AssessmentMarksheetsEarliestDateToReadField = value;
                    this.RaisePropertyChanged("AssessmentMarksheetsEarliestDateToRead");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> BehaviourEarliestDateToSync
        {
            get
            {
                return this.BehaviourEarliestDateToSyncField;
            }
            set
            {
                if ((this.BehaviourEarliestDateToSyncField.Equals(value) != true))
                {
                    this.BehaviourEarliestDateToSyncField = value;
                    this.RaisePropertyChanged("BehaviourEarliestDateToSync");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DinnerMoneyStatementBatchSize
        {
            get
            {
                return this.DinnerMoneyStatementBatchSizeField;
            }
            set
            {
                if ((this.DinnerMoneyStatementBatchSizeField.Equals(value) != true))
                {
                    this.DinnerMoneyStatementBatchSizeField = value;
                    this.RaisePropertyChanged("DinnerMoneyStatementBatchSize");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DinnerMoneySyncEnabled
        {
            get
            {
                return this.DinnerMoneySyncEnabledField;
            }
            set
            {
                if ((this.DinnerMoneySyncEnabledField.Equals(value) != true))
                {
                    this.DinnerMoneySyncEnabledField = value;
                    this.RaisePropertyChanged("DinnerMoneySyncEnabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DinnerMoneySyncPeriod
        {
            get
            {
                return this.DinnerMoneySyncPeriodField;
            }
            set
            {
                if ((this.DinnerMoneySyncPeriodField.Equals(value) != true))
                {
                    this.DinnerMoneySyncPeriodField = value;
                    this.RaisePropertyChanged("DinnerMoneySyncPeriod");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DinnersV1Enabled
        {
            get
            {
                return this.DinnersV1EnabledField;
            }
            set
            {
                if ((this.DinnersV1EnabledField.Equals(value) != true))
                {
                    this.DinnersV1EnabledField = value;
                    this.RaisePropertyChanged("DinnersV1Enabled");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ExcludePreviouslyAdmittedAdmissionGroups
        {
            get
            {
                return this.ExcludePreviouslyAdmittedAdmissionGroupsField;
            }
            set
            {
                if ((this.ExcludePreviouslyAdmittedAdmissionGroupsField.Equals(value) != true))
                {
                    this.ExcludePreviouslyAdmittedAdmissionGroupsField = value;
                    this.RaisePropertyChanged("ExcludePreviouslyAdmittedAdmissionGroups");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasCashlessRetailer
        {
            get
            {
                return this.HasCashlessRetailerField;
            }
            set
            {
                if ((this.HasCashlessRetailerField.Equals(value) != true))
                {
                    this.HasCashlessRetailerField = value;
                    this.RaisePropertyChanged("HasCashlessRetailer");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ImportAllAchievementTypes
        {
            get
            {
                return this.ImportAllAchievementTypesField;
            }
            set
            {
                if ((this.ImportAllAchievementTypesField.Equals(value) != true))
                {
                    this.ImportAllAchievementTypesField = value;
                    this.RaisePropertyChanged("ImportAllAchievementTypes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ImportAllBehaviourTypes
        {
            get
            {
                return this.ImportAllBehaviourTypesField;
            }
            set
            {
                if ((this.ImportAllBehaviourTypesField.Equals(value) != true))
                {
                    this.ImportAllBehaviourTypesField = value;
                    this.RaisePropertyChanged("ImportAllBehaviourTypes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportDebugOutput
        {
            get
            {
                return this.ImportDebugOutputField;
            }
            set
            {
                if ((this.ImportDebugOutputField.Equals(value) != true))
                {
                    this.ImportDebugOutputField = value;
                    this.RaisePropertyChanged("ImportDebugOutput");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportEmails
        {
            get
            {
                return this.ImportEmailsField;
            }
            set
            {
                if ((this.ImportEmailsField.Equals(value) != true))
                {
                    this.ImportEmailsField = value;
                    this.RaisePropertyChanged("ImportEmails");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportFSM
        {
            get
            {
                return this.ImportFSMField;
            }
            set
            {
                if ((this.ImportFSMField.Equals(value) != true))
                {
                    this.ImportFSMField = value;
                    this.RaisePropertyChanged("ImportFSM");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportFamilyContacts
        {
            get
            {
                return this.ImportFamilyContactsField;
            }
            set
            {
                if ((this.ImportFamilyContactsField.Equals(value) != true))
                {
                    this.ImportFamilyContactsField = value;
                    this.RaisePropertyChanged("ImportFamilyContacts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportMobileNumbers
        {
            get
            {
                return this.ImportMobileNumbersField;
            }
            set
            {
                if ((this.ImportMobileNumbersField.Equals(value) != true))
                {
                    this.ImportMobileNumbersField = value;
                    this.RaisePropertyChanged("ImportMobileNumbers");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportOnlyActiveGroups
        {
            get
            {
                return this.ImportOnlyActiveGroupsField;
            }
            set
            {
                if ((this.ImportOnlyActiveGroupsField.Equals(value) != true))
                {
                    this.ImportOnlyActiveGroupsField = value;
                    this.RaisePropertyChanged("ImportOnlyActiveGroups");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportPreadmissions
        {
            get
            {
                return this.ImportPreadmissionsField;
            }
            set
            {
                if ((this.ImportPreadmissionsField.Equals(value) != true))
                {
                    this.ImportPreadmissionsField = value;
                    this.RaisePropertyChanged("ImportPreadmissions");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportStaff
        {
            get
            {
                return this.ImportStaffField;
            }
            set
            {
                if ((this.ImportStaffField.Equals(value) != true))
                {
                    this.ImportStaffField = value;
                    this.RaisePropertyChanged("ImportStaff");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportStaffContacts
        {
            get
            {
                return this.ImportStaffContactsField;
            }
            set
            {
                if ((this.ImportStaffContactsField.Equals(value) != true))
                {
                    this.ImportStaffContactsField = value;
                    this.RaisePropertyChanged("ImportStaffContacts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportStudentContacts
        {
            get
            {
                return this.ImportStudentContactsField;
            }
            set
            {
                if ((this.ImportStudentContactsField.Equals(value) != true))
                {
                    this.ImportStudentContactsField = value;
                    this.RaisePropertyChanged("ImportStudentContacts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ImportStudents
        {
            get
            {
                return this.ImportStudentsField;
            }
            set
            {
                if ((this.ImportStudentsField.Equals(value) != true))
                {
                    this.ImportStudentsField = value;
                    this.RaisePropertyChanged("ImportStudents");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ImportUpdateMarksheets
        {
            get
            {
                return this.ImportUpdateMarksheetsField;
            }
            set
            {
                if ((this.ImportUpdateMarksheetsField.Equals(value) != true))
                {
                    this.ImportUpdateMarksheetsField = value;
                    this.RaisePropertyChanged("ImportUpdateMarksheets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinPriorityToImport
        {
            get
            {
                return this.MinPriorityToImportField;
            }
            set
            {
                if ((this.MinPriorityToImportField.Equals(value) != true))
                {
                    this.MinPriorityToImportField = value;
                    this.RaisePropertyChanged("MinPriorityToImport");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ReadAchievementBasic
        {
            get
            {
                return this.ReadAchievementBasicField;
            }
            set
            {
                if ((this.ReadAchievementBasicField.Equals(value) != true))
                {
                    this.ReadAchievementBasicField = value;
                    this.RaisePropertyChanged("ReadAchievementBasic");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ReadAchievementDetail
        {
            get
            {
                return this.ReadAchievementDetailField;
            }
            set
            {
                if ((this.ReadAchievementDetailField.Equals(value) != true))
                {
                    this.ReadAchievementDetailField = value;
                    this.RaisePropertyChanged("ReadAchievementDetail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ReadBehaviourBasic
        {
            get
            {
                return this.ReadBehaviourBasicField;
            }
            set
            {
                if ((this.ReadBehaviourBasicField.Equals(value) != true))
                {
                    this.ReadBehaviourBasicField = value;
                    this.RaisePropertyChanged("ReadBehaviourBasic");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ReadBehaviourDetail
        {
            get
            {
                return this.ReadBehaviourDetailField;
            }
            set
            {
                if ((this.ReadBehaviourDetailField.Equals(value) != true))
                {
                    this.ReadBehaviourDetailField = value;
                    this.RaisePropertyChanged("ReadBehaviourDetail");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ReadCurricTimetable
        {
            get
            {
                return this.ReadCurricTimetableField;
            }
            set
            {
                if ((this.ReadCurricTimetableField.Equals(value) != true))
                {
                    this.ReadCurricTimetableField = value;
                    this.RaisePropertyChanged("ReadCurricTimetable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ReadStudentDetails
        {
            get
            {
                return this.ReadStudentDetailsField;
            }
            set
            {
                if ((this.ReadStudentDetailsField.Equals(value) != true))
                {
                    this.ReadStudentDetailsField = value;
                    this.RaisePropertyChanged("ReadStudentDetails");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ReadUnexplainedAbsences
        {
            get
            {
                return this.ReadUnexplainedAbsencesField;
            }
            set
            {
                if ((this.ReadUnexplainedAbsencesField.Equals(value) != true))
                {
                    this.ReadUnexplainedAbsencesField = value;
                    this.RaisePropertyChanged("ReadUnexplainedAbsences");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PrimeStrategy Strategy
        {
            get
            {
                return this.StrategyField;
            }
            set
            {
                if ((this.StrategyField.Equals(value) != true))
                {
                    this.StrategyField = value;
                    this.RaisePropertyChanged("Strategy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseAcademicYearFilter
        {
            get
            {
                return this.UseAcademicYearFilterField;
            }
            set
            {
                if ((this.UseAcademicYearFilterField.Equals(value) != true))
                {
                    this.UseAcademicYearFilterField = value;
                    this.RaisePropertyChanged("UseAcademicYearFilter");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged1 = this.propertyChanged;
                do {
                    propertyChanged2 = propertyChanged1;
                    System.ComponentModel.PropertyChangedEventHandler propertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged2, value)));
                    propertyChanged1 = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, propertyChanged3, propertyChanged2);
                } while ((propertyChanged1 != propertyChanged2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged1 = this.propertyChanged;
                do {
                    propertyChanged2 = propertyChanged1;
                    System.ComponentModel.PropertyChangedEventHandler propertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged2, value)));
                    propertyChanged1 = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, propertyChanged3, propertyChanged2);
                } while ((propertyChanged1 != propertyChanged2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DatasetToSync", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class DatasetToSync : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int DataSetIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HashField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ImportDatasetIDField;
        
        private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataSetID {
            get {
                return this.DataSetIDField;
            }
            set {
                if ((this.DataSetIDField.Equals(value) != true)) {
                    this.DataSetIDField = value;
                    this.RaisePropertyChanged("DataSetID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Hash {
            get {
                return this.HashField;
            }
            set {
                if ((object.ReferenceEquals(this.HashField, value) != true)) {
                    this.HashField = value;
                    this.RaisePropertyChanged("Hash");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long ImportDatasetID {
            get {
                return this.ImportDatasetIDField;
            }
            set {
                if ((this.ImportDatasetIDField.Equals(value) != true)) {
                    this.ImportDatasetIDField = value;
                    this.RaisePropertyChanged("ImportDatasetID");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged1 = this.propertyChanged;
                do {
                    propertyChanged2 = propertyChanged1;
                    System.ComponentModel.PropertyChangedEventHandler propertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChanged2, value)));
                    propertyChanged1 = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, propertyChanged3, propertyChanged2);
                } while ((propertyChanged1 != propertyChanged2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged2;
                System.ComponentModel.PropertyChangedEventHandler propertyChanged1 = this.propertyChanged;
                do {
                    propertyChanged2 = propertyChanged1;
                    System.ComponentModel.PropertyChangedEventHandler propertyChanged3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChanged2, value)));
                    propertyChanged1 = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, propertyChanged3, propertyChanged2);
                } while ((propertyChanged1 != propertyChanged2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimetableSubject", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Timetable")]
    public class TimetableSubject : TalveniaEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsActiveField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Code {
            get {
                return this.CodeField;
            }
            set {
                if ((object.ReferenceEquals(this.CodeField, value) != true)) {
                    this.CodeField = value;
                    this.RaisePropertyChanged("Code");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsActive {
            get {
                return this.IsActiveField;
            }
            set {
                if ((this.IsActiveField.Equals(value) != true)) {
                    this.IsActiveField = value;
                    this.RaisePropertyChanged("IsActive");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimetableRoom", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Timetable")]
    public class TimetableRoom : TalveniaEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsActiveField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Code {
            get {
                return this.CodeField;
            }
            set {
                if ((object.ReferenceEquals(this.CodeField, value) != true)) {
                    this.CodeField = value;
                    this.RaisePropertyChanged("Code");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsActive {
            get {
                return this.IsActiveField;
            }
            set {
                if ((this.IsActiveField.Equals(value) != true)) {
                    this.IsActiveField = value;
                    this.RaisePropertyChanged("IsActive");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimetablePeriod", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Timetable")]
    public class TimetablePeriod : TalveniaEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PeriodNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PeriodNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime PeriodStartField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PeriodName {
            get {
                return this.PeriodNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PeriodNameField, value) != true)) {
                    this.PeriodNameField = value;
                    this.RaisePropertyChanged("PeriodName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PeriodNumber {
            get {
                return this.PeriodNumberField;
            }
            set {
                if ((this.PeriodNumberField.Equals(value) != true)) {
                    this.PeriodNumberField = value;
                    this.RaisePropertyChanged("PeriodNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime PeriodStart {
            get {
                return this.PeriodStartField;
            }
            set {
                if ((this.PeriodStartField.Equals(value) != true)) {
                    this.PeriodStartField = value;
                    this.RaisePropertyChanged("PeriodStart");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AttendanceSummary", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Attendance")]
    public class AttendanceSummary : TalveniaEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MarksAuthorisedAbsentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MarksEducationalActivityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MarksLateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MarksPresentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MarksUnAuthorisedAbsentField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MarksAuthorisedAbsent {
            get {
                return this.MarksAuthorisedAbsentField;
            }
            set {
                if ((this.MarksAuthorisedAbsentField.Equals(value) != true)) {
                    this.MarksAuthorisedAbsentField = value;
                    this.RaisePropertyChanged("MarksAuthorisedAbsent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MarksEducationalActivity {
            get {
                return this.MarksEducationalActivityField;
            }
            set {
                if ((this.MarksEducationalActivityField.Equals(value) != true)) {
                    this.MarksEducationalActivityField = value;
                    this.RaisePropertyChanged("MarksEducationalActivity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MarksLate {
            get {
                return this.MarksLateField;
            }
            set {
                if ((this.MarksLateField.Equals(value) != true)) {
                    this.MarksLateField = value;
                    this.RaisePropertyChanged("MarksLate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MarksPresent {
            get {
                return this.MarksPresentField;
            }
            set {
                if ((this.MarksPresentField.Equals(value) != true)) {
                    this.MarksPresentField = value;
                    this.RaisePropertyChanged("MarksPresent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MarksUnAuthorisedAbsent {
            get {
                return this.MarksUnAuthorisedAbsentField;
            }
            set {
                if ((this.MarksUnAuthorisedAbsentField.Equals(value) != true)) {
                    this.MarksUnAuthorisedAbsentField = value;
                    this.RaisePropertyChanged("MarksUnAuthorisedAbsent");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Group", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class Group : TalveniaEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GroupNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GroupName {
            get {
                return this.GroupNameField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupNameField, value) != true)) {
                    this.GroupNameField = value;
                    this.RaisePropertyChanged("GroupName");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContactDetail", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class ContactDetail : TalveniaEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EMailAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ForenameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MobileNumberField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SurnameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EMailAddress {
            get {
                return this.EMailAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.EMailAddressField, value) != true)) {
                    this.EMailAddressField = value;
                    this.RaisePropertyChanged("EMailAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Forename {
            get {
                return this.ForenameField;
            }
            set {
                if ((object.ReferenceEquals(this.ForenameField, value) != true)) {
                    this.ForenameField = value;
                    this.RaisePropertyChanged("Forename");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MobileNumber {
            get {
                return this.MobileNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.MobileNumberField, value) != true)) {
                    this.MobileNumberField = value;
                    this.RaisePropertyChanged("MobileNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Surname {
            get {
                return this.SurnameField;
            }
            set {
                if ((object.ReferenceEquals(this.SurnameField, value) != true)) {
                    this.SurnameField = value;
                    this.RaisePropertyChanged("Surname");
                }
            }
        }
    }
}
