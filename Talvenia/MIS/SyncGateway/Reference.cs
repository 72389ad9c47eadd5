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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Credentials", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class Credentials : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MemorableDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int SessionIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UsernameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MemorableData {
            get {
                return this.MemorableDataField;
            }
            set {
                if ((object.ReferenceEquals(this.MemorableDataField, value) != true)) {
                    this.MemorableDataField = value;
                    this.RaisePropertyChanged("MemorableData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SessionID {
            get {
                return this.SessionIDField;
            }
            set {
                if ((this.SessionIDField.Equals(value) != true)) {
                    this.SessionIDField = value;
                    this.RaisePropertyChanged("SessionID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Username {
            get {
                return this.UsernameField;
            }
            set {
                if ((object.ReferenceEquals(this.UsernameField, value) != true)) {
                    this.UsernameField = value;
                    this.RaisePropertyChanged("Username");
                }
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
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
    [System.Runtime.Serialization.DataContractAttribute(Name="SyncAction", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class SyncAction : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TalveniaDataObject EntityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SyncActionType TypeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TalveniaDataObject Entity {
            get {
                return this.EntityField;
            }
            set {
                if ((object.ReferenceEquals(this.EntityField, value) != true)) {
                    this.EntityField = value;
                    this.RaisePropertyChanged("Entity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SyncActionType Type {
            get {
                return this.TypeField;
            }
            set {
                if ((this.TypeField.Equals(value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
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
    [System.Runtime.Serialization.DataContractAttribute(Name="TalveniaEntityLink", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.BaseTypes")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MemberContactDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(GroupMembership))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(FreeSchoolMealMembership))]
    public class TalveniaEntityLink : TalveniaDataObject {

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TalveniaDinnerMoneyEntity", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.BaseTypes")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PaymentsReceivedThroughTalvenia))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MealPurchaseRegisterHistory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AccountPaymentsInTheDinnerMoneyTransactionsList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(LatestBalances))]
    public class TalveniaDinnerMoneyEntity : TalveniaDataObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ReferenceField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MisID {
            get {
                return this.MisIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MisIDField, value) != true)) {
                    this.MisIDField = value;
                    this.RaisePropertyChanged("MisID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long Reference {
            get {
                return this.ReferenceField;
            }
            set {
                if ((this.ReferenceField.Equals(value) != true)) {
                    this.ReferenceField = value;
                    this.RaisePropertyChanged("Reference");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TalveniaDataAboutAMember", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.BaseTypes")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UnexplainedAbsenceSession))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(BehaviourIncident))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Achievement))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PostalAddressPersonDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MedicalConditionPersonDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MarksheetDetail))]
    public class TalveniaDataAboutAMember : TalveniaDataObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisPersonIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisRecordIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MisPersonId {
            get {
                return this.MisPersonIdField;
            }
            set {
                if ((object.ReferenceEquals(this.MisPersonIdField, value) != true)) {
                    this.MisPersonIdField = value;
                    this.RaisePropertyChanged("MisPersonId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MisRecordId {
            get {
                return this.MisRecordIdField;
            }
            set {
                if ((object.ReferenceEquals(this.MisRecordIdField, value) != true)) {
                    this.MisRecordIdField = value;
                    this.RaisePropertyChanged("MisRecordId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TalveniaDataAboutTimetableClass", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.BaseTypes")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimetableClass))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimetableClassStudent))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimetableClassSupervisor))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimetableClassRoom))]
    public class TalveniaDataAboutTimetableClass : TalveniaDataObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisGroupIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisPeriodIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisRecordIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MisGroupId {
            get {
                return this.MisGroupIdField;
            }
            set {
                if ((object.ReferenceEquals(this.MisGroupIdField, value) != true)) {
                    this.MisGroupIdField = value;
                    this.RaisePropertyChanged("MisGroupId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MisPeriodId {
            get {
                return this.MisPeriodIdField;
            }
            set {
                if ((object.ReferenceEquals(this.MisPeriodIdField, value) != true)) {
                    this.MisPeriodIdField = value;
                    this.RaisePropertyChanged("MisPeriodId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MisRecordId {
            get {
                return this.MisRecordIdField;
            }
            set {
                if ((object.ReferenceEquals(this.MisRecordIdField, value) != true)) {
                    this.MisRecordIdField = value;
                    this.RaisePropertyChanged("MisRecordId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AcademicYear", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class AcademicYear : TalveniaDataObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EndField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime StartField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime End {
            get {
                return this.EndField;
            }
            set {
                if ((this.EndField.Equals(value) != true)) {
                    this.EndField = value;
                    this.RaisePropertyChanged("End");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Start {
            get {
                return this.StartField;
            }
            set {
                if ((this.StartField.Equals(value) != true)) {
                    this.StartField = value;
                    this.RaisePropertyChanged("Start");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PostalAddress", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class PostalAddress : TalveniaEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ApartmentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountryField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CountyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DistrictField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HouseNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PostcodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SingleLineAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StreetField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TownOrCityField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Apartment {
            get {
                return this.ApartmentField;
            }
            set {
                if ((object.ReferenceEquals(this.ApartmentField, value) != true)) {
                    this.ApartmentField = value;
                    this.RaisePropertyChanged("Apartment");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Country {
            get {
                return this.CountryField;
            }
            set {
                if ((object.ReferenceEquals(this.CountryField, value) != true)) {
                    this.CountryField = value;
                    this.RaisePropertyChanged("Country");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string County {
            get {
                return this.CountyField;
            }
            set {
                if ((object.ReferenceEquals(this.CountyField, value) != true)) {
                    this.CountyField = value;
                    this.RaisePropertyChanged("County");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string District {
            get {
                return this.DistrictField;
            }
            set {
                if ((object.ReferenceEquals(this.DistrictField, value) != true)) {
                    this.DistrictField = value;
                    this.RaisePropertyChanged("District");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HouseName {
            get {
                return this.HouseNameField;
            }
            set {
                if ((object.ReferenceEquals(this.HouseNameField, value) != true)) {
                    this.HouseNameField = value;
                    this.RaisePropertyChanged("HouseName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Postcode {
            get {
                return this.PostcodeField;
            }
            set {
                if ((object.ReferenceEquals(this.PostcodeField, value) != true)) {
                    this.PostcodeField = value;
                    this.RaisePropertyChanged("Postcode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SingleLineAddress {
            get {
                return this.SingleLineAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.SingleLineAddressField, value) != true)) {
                    this.SingleLineAddressField = value;
                    this.RaisePropertyChanged("SingleLineAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Street {
            get {
                return this.StreetField;
            }
            set {
                if ((object.ReferenceEquals(this.StreetField, value) != true)) {
                    this.StreetField = value;
                    this.RaisePropertyChanged("Street");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TownOrCity {
            get {
                return this.TownOrCityField;
            }
            set {
                if ((object.ReferenceEquals(this.TownOrCityField, value) != true)) {
                    this.TownOrCityField = value;
                    this.RaisePropertyChanged("TownOrCity");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MedicalCondition", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class MedicalCondition : TalveniaEntity {
        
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
    [System.Runtime.Serialization.DataContractAttribute(Name="MemberContactDetail", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class MemberContactDetail : TalveniaEntityLink {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ContactDetailMisIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> HasParentalResponsabilityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsNonResidentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsPrimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsSelfField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MemberMisIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<int> PriorityField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ContactDetailMisID {
            get {
                return this.ContactDetailMisIDField;
            }
            set {
                if ((object.ReferenceEquals(this.ContactDetailMisIDField, value) != true)) {
                    this.ContactDetailMisIDField = value;
                    this.RaisePropertyChanged("ContactDetailMisID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> HasParentalResponsability {
            get {
                return this.HasParentalResponsabilityField;
            }
            set {
                if ((this.HasParentalResponsabilityField.Equals(value) != true)) {
                    this.HasParentalResponsabilityField = value;
                    this.RaisePropertyChanged("HasParentalResponsability");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsNonResident {
            get {
                return this.IsNonResidentField;
            }
            set {
                if ((this.IsNonResidentField.Equals(value) != true)) {
                    this.IsNonResidentField = value;
                    this.RaisePropertyChanged("IsNonResident");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPrime {
            get {
                return this.IsPrimeField;
            }
            set {
                if ((this.IsPrimeField.Equals(value) != true)) {
                    this.IsPrimeField = value;
                    this.RaisePropertyChanged("IsPrime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSelf {
            get {
                return this.IsSelfField;
            }
            set {
                if ((this.IsSelfField.Equals(value) != true)) {
                    this.IsSelfField = value;
                    this.RaisePropertyChanged("IsSelf");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MemberMisID {
            get {
                return this.MemberMisIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MemberMisIDField, value) != true)) {
                    this.MemberMisIDField = value;
                    this.RaisePropertyChanged("MemberMisID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> Priority {
            get {
                return this.PriorityField;
            }
            set {
                if ((this.PriorityField.Equals(value) != true)) {
                    this.PriorityField = value;
                    this.RaisePropertyChanged("Priority");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupMembership", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class GroupMembership : TalveniaEntityLink {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GroupMisIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MemberMisIDField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GroupMisID {
            get {
                return this.GroupMisIDField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupMisIDField, value) != true)) {
                    this.GroupMisIDField = value;
                    this.RaisePropertyChanged("GroupMisID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MemberMisID {
            get {
                return this.MemberMisIDField;
            }
            set {
                if ((object.ReferenceEquals(this.MemberMisIDField, value) != true)) {
                    this.MemberMisIDField = value;
                    this.RaisePropertyChanged("MemberMisID");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="FreeSchoolMealMembership", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class FreeSchoolMealMembership : TalveniaEntityLink {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisPersonIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MisPersonId {
            get {
                return this.MisPersonIdField;
            }
            set {
                if ((object.ReferenceEquals(this.MisPersonIdField, value) != true)) {
                    this.MisPersonIdField = value;
                    this.RaisePropertyChanged("MisPersonId");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PostalAddressPersonDetail", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class PostalAddressPersonDetail : TalveniaDataAboutAMember {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AddressTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NotesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AddressType {
            get {
                return this.AddressTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.AddressTypeField, value) != true)) {
                    this.AddressTypeField = value;
                    this.RaisePropertyChanged("AddressType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Notes {
            get {
                return this.NotesField;
            }
            set {
                if ((object.ReferenceEquals(this.NotesField, value) != true)) {
                    this.NotesField = value;
                    this.RaisePropertyChanged("Notes");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MedicalConditionPersonDetail", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class MedicalConditionPersonDetail : TalveniaDataAboutAMember {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> InformationReceivedOnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> InformationReceivedOn {
            get {
                return this.InformationReceivedOnField;
            }
            set {
                if ((this.InformationReceivedOnField.Equals(value) != true)) {
                    this.InformationReceivedOnField = value;
                    this.RaisePropertyChanged("InformationReceivedOn");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="UnexplainedAbsenceSession", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Attendance")]
    public class UnexplainedAbsenceSession : TalveniaDataAboutAMember {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime AbsenceSessionDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SessionAmField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SessionPmField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AbsenceSessionDate {
            get {
                return this.AbsenceSessionDateField;
            }
            set {
                if ((this.AbsenceSessionDateField.Equals(value) != true)) {
                    this.AbsenceSessionDateField = value;
                    this.RaisePropertyChanged("AbsenceSessionDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SessionAm {
            get {
                return this.SessionAmField;
            }
            set {
                if ((this.SessionAmField.Equals(value) != true)) {
                    this.SessionAmField = value;
                    this.RaisePropertyChanged("SessionAm");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SessionPm {
            get {
                return this.SessionPmField;
            }
            set {
                if ((this.SessionPmField.Equals(value) != true)) {
                    this.SessionPmField = value;
                    this.RaisePropertyChanged("SessionPm");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="BehaviourIncident", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class BehaviourIncident : TalveniaDataAboutAMember {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ActionDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActionedByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActivityTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CommentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EventDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LessonInformationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LocationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PointsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RecordedByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime RecordedOnField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RoleField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string StatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TypeOfBullyingField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Action {
            get {
                return this.ActionField;
            }
            set {
                if ((object.ReferenceEquals(this.ActionField, value) != true)) {
                    this.ActionField = value;
                    this.RaisePropertyChanged("Action");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ActionDate {
            get {
                return this.ActionDateField;
            }
            set {
                if ((this.ActionDateField.Equals(value) != true)) {
                    this.ActionDateField = value;
                    this.RaisePropertyChanged("ActionDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActionedBy {
            get {
                return this.ActionedByField;
            }
            set {
                if ((object.ReferenceEquals(this.ActionedByField, value) != true)) {
                    this.ActionedByField = value;
                    this.RaisePropertyChanged("ActionedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActivityType {
            get {
                return this.ActivityTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ActivityTypeField, value) != true)) {
                    this.ActivityTypeField = value;
                    this.RaisePropertyChanged("ActivityType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Comments {
            get {
                return this.CommentsField;
            }
            set {
                if ((object.ReferenceEquals(this.CommentsField, value) != true)) {
                    this.CommentsField = value;
                    this.RaisePropertyChanged("Comments");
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
        public System.DateTime EventDate {
            get {
                return this.EventDateField;
            }
            set {
                if ((this.EventDateField.Equals(value) != true)) {
                    this.EventDateField = value;
                    this.RaisePropertyChanged("EventDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LessonInformation {
            get {
                return this.LessonInformationField;
            }
            set {
                if ((object.ReferenceEquals(this.LessonInformationField, value) != true)) {
                    this.LessonInformationField = value;
                    this.RaisePropertyChanged("LessonInformation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Location {
            get {
                return this.LocationField;
            }
            set {
                if ((object.ReferenceEquals(this.LocationField, value) != true)) {
                    this.LocationField = value;
                    this.RaisePropertyChanged("Location");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Points {
            get {
                return this.PointsField;
            }
            set {
                if ((this.PointsField.Equals(value) != true)) {
                    this.PointsField = value;
                    this.RaisePropertyChanged("Points");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RecordedBy {
            get {
                return this.RecordedByField;
            }
            set {
                if ((object.ReferenceEquals(this.RecordedByField, value) != true)) {
                    this.RecordedByField = value;
                    this.RaisePropertyChanged("RecordedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RecordedOn {
            get {
                return this.RecordedOnField;
            }
            set {
                if ((this.RecordedOnField.Equals(value) != true)) {
                    this.RecordedOnField = value;
                    this.RaisePropertyChanged("RecordedOn");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Role {
            get {
                return this.RoleField;
            }
            set {
                if ((object.ReferenceEquals(this.RoleField, value) != true)) {
                    this.RoleField = value;
                    this.RaisePropertyChanged("Role");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Status {
            get {
                return this.StatusField;
            }
            set {
                if ((object.ReferenceEquals(this.StatusField, value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Time {
            get {
                return this.TimeField;
            }
            set {
                if ((object.ReferenceEquals(this.TimeField, value) != true)) {
                    this.TimeField = value;
                    this.RaisePropertyChanged("Time");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TypeOfBullying {
            get {
                return this.TypeOfBullyingField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeOfBullyingField, value) != true)) {
                    this.TypeOfBullyingField = value;
                    this.RaisePropertyChanged("TypeOfBullying");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Achievement", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class Achievement : TalveniaDataAboutAMember {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActivityTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AwardField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime AwardDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AwardedByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CommentsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EventDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LessonInformationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int PointsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RecordedByField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> RecordedOnField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActivityType {
            get {
                return this.ActivityTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ActivityTypeField, value) != true)) {
                    this.ActivityTypeField = value;
                    this.RaisePropertyChanged("ActivityType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Award {
            get {
                return this.AwardField;
            }
            set {
                if ((object.ReferenceEquals(this.AwardField, value) != true)) {
                    this.AwardField = value;
                    this.RaisePropertyChanged("Award");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AwardDate {
            get {
                return this.AwardDateField;
            }
            set {
                if ((this.AwardDateField.Equals(value) != true)) {
                    this.AwardDateField = value;
                    this.RaisePropertyChanged("AwardDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AwardedBy {
            get {
                return this.AwardedByField;
            }
            set {
                if ((object.ReferenceEquals(this.AwardedByField, value) != true)) {
                    this.AwardedByField = value;
                    this.RaisePropertyChanged("AwardedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Comments {
            get {
                return this.CommentsField;
            }
            set {
                if ((object.ReferenceEquals(this.CommentsField, value) != true)) {
                    this.CommentsField = value;
                    this.RaisePropertyChanged("Comments");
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
        public System.DateTime EventDate {
            get {
                return this.EventDateField;
            }
            set {
                if ((this.EventDateField.Equals(value) != true)) {
                    this.EventDateField = value;
                    this.RaisePropertyChanged("EventDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LessonInformation {
            get {
                return this.LessonInformationField;
            }
            set {
                if ((object.ReferenceEquals(this.LessonInformationField, value) != true)) {
                    this.LessonInformationField = value;
                    this.RaisePropertyChanged("LessonInformation");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Points {
            get {
                return this.PointsField;
            }
            set {
                if ((this.PointsField.Equals(value) != true)) {
                    this.PointsField = value;
                    this.RaisePropertyChanged("Points");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RecordedBy {
            get {
                return this.RecordedByField;
            }
            set {
                if ((object.ReferenceEquals(this.RecordedByField, value) != true)) {
                    this.RecordedByField = value;
                    this.RaisePropertyChanged("RecordedBy");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> RecordedOn {
            get {
                return this.RecordedOnField;
            }
            set {
                if ((this.RecordedOnField.Equals(value) != true)) {
                    this.RecordedOnField = value;
                    this.RaisePropertyChanged("RecordedOn");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MarksheetDetail", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class MarksheetDetail : TalveniaDataAboutAMember {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AspectMarkField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AspectNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AspectTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CalculatedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ColumnTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime EntryDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool GradeChangedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MarksheetIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ResultDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TemplateColumnNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int TemplateColumnOrderField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TemplateFilterField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AspectMark {
            get {
                return this.AspectMarkField;
            }
            set {
                if ((object.ReferenceEquals(this.AspectMarkField, value) != true)) {
                    this.AspectMarkField = value;
                    this.RaisePropertyChanged("AspectMark");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AspectName {
            get {
                return this.AspectNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AspectNameField, value) != true)) {
                    this.AspectNameField = value;
                    this.RaisePropertyChanged("AspectName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AspectType {
            get {
                return this.AspectTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.AspectTypeField, value) != true)) {
                    this.AspectTypeField = value;
                    this.RaisePropertyChanged("AspectType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Calculated {
            get {
                return this.CalculatedField;
            }
            set {
                if ((this.CalculatedField.Equals(value) != true)) {
                    this.CalculatedField = value;
                    this.RaisePropertyChanged("Calculated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ColumnType {
            get {
                return this.ColumnTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ColumnTypeField, value) != true)) {
                    this.ColumnTypeField = value;
                    this.RaisePropertyChanged("ColumnType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EntryDate {
            get {
                return this.EntryDateField;
            }
            set {
                if ((this.EntryDateField.Equals(value) != true)) {
                    this.EntryDateField = value;
                    this.RaisePropertyChanged("EntryDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GradeChanged {
            get {
                return this.GradeChangedField;
            }
            set {
                if ((this.GradeChangedField.Equals(value) != true)) {
                    this.GradeChangedField = value;
                    this.RaisePropertyChanged("GradeChanged");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MarksheetId {
            get {
                return this.MarksheetIdField;
            }
            set {
                if ((this.MarksheetIdField.Equals(value) != true)) {
                    this.MarksheetIdField = value;
                    this.RaisePropertyChanged("MarksheetId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ResultDate {
            get {
                return this.ResultDateField;
            }
            set {
                if ((this.ResultDateField.Equals(value) != true)) {
                    this.ResultDateField = value;
                    this.RaisePropertyChanged("ResultDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TemplateColumnName {
            get {
                return this.TemplateColumnNameField;
            }
            set {
                if ((object.ReferenceEquals(this.TemplateColumnNameField, value) != true)) {
                    this.TemplateColumnNameField = value;
                    this.RaisePropertyChanged("TemplateColumnName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TemplateColumnOrder {
            get {
                return this.TemplateColumnOrderField;
            }
            set {
                if ((this.TemplateColumnOrderField.Equals(value) != true)) {
                    this.TemplateColumnOrderField = value;
                    this.RaisePropertyChanged("TemplateColumnOrder");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TemplateFilter {
            get {
                return this.TemplateFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.TemplateFilterField, value) != true)) {
                    this.TemplateFilterField = value;
                    this.RaisePropertyChanged("TemplateFilter");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimetableClass", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Timetable")]
    public class TimetableClass : TalveniaDataAboutTimetableClass {

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimetableClassStudent", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Timetable")]
    public class TimetableClassStudent : TalveniaDataAboutTimetableClass {

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimetableClassSupervisor", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Timetable")]
    public class TimetableClassSupervisor : TalveniaDataAboutTimetableClass {

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimetableClassRoom", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.Timetable")]
    public class TimetableClassRoom : TalveniaDataAboutTimetableClass {

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PaymentsReceivedThroughTalvenia", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class PaymentsReceivedThroughTalvenia : TalveniaDinnerMoneyEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal TransactionAmountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TransactionDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool WriteSuccessField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal TransactionAmount {
            get {
                return this.TransactionAmountField;
            }
            set {
                if ((this.TransactionAmountField.Equals(value) != true)) {
                    this.TransactionAmountField = value;
                    this.RaisePropertyChanged("TransactionAmount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TransactionDate {
            get {
                return this.TransactionDateField;
            }
            set {
                if ((this.TransactionDateField.Equals(value) != true)) {
                    this.TransactionDateField = value;
                    this.RaisePropertyChanged("TransactionDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool WriteSuccess {
            get {
                return this.WriteSuccessField;
            }
            set {
                if ((this.WriteSuccessField.Equals(value) != true)) {
                    this.WriteSuccessField = value;
                    this.RaisePropertyChanged("WriteSuccess");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AccountPaymentsInTheDinnerMoneyTransactionsList", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class AccountPaymentsInTheDinnerMoneyTransactionsList : TalveniaDinnerMoneyEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal BalanceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal TransactionAmountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime TransactionDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TransactionDescriptionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Balance {
            get {
                return this.BalanceField;
            }
            set {
                if ((this.BalanceField.Equals(value) != true)) {
                    this.BalanceField = value;
                    this.RaisePropertyChanged("Balance");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal TransactionAmount {
            get {
                return this.TransactionAmountField;
            }
            set {
                if ((this.TransactionAmountField.Equals(value) != true)) {
                    this.TransactionAmountField = value;
                    this.RaisePropertyChanged("TransactionAmount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TransactionDate {
            get {
                return this.TransactionDateField;
            }
            set {
                if ((this.TransactionDateField.Equals(value) != true)) {
                    this.TransactionDateField = value;
                    this.RaisePropertyChanged("TransactionDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TransactionDescription {
            get {
                return this.TransactionDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.TransactionDescriptionField, value) != true)) {
                    this.TransactionDescriptionField = value;
                    this.RaisePropertyChanged("TransactionDescription");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MealPurchaseRegisterHistory", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class MealPurchaseRegisterHistory : TalveniaDinnerMoneyEntity {

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LatestBalances", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class LatestBalances : TalveniaDinnerMoneyEntity {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal BalanceField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Balance {
            get {
                return this.BalanceField;
            }
            set {
                if ((this.BalanceField.Equals(value) != true)) {
                    this.BalanceField = value;
                    this.RaisePropertyChanged("Balance");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="Sample", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.DataSampler")]
    public class Sample : TalveniaDataObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MisDataAreaEnum DataAreaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsDataPresentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SampleMisIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SampleYearGroupField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MisDataAreaEnum DataArea {
            get {
                return this.DataAreaField;
            }
            set {
                if ((this.DataAreaField.Equals(value) != true)) {
                    this.DataAreaField = value;
                    this.RaisePropertyChanged("DataArea");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDataPresent {
            get {
                return this.IsDataPresentField;
            }
            set {
                if ((this.IsDataPresentField.Equals(value) != true)) {
                    this.IsDataPresentField = value;
                    this.RaisePropertyChanged("IsDataPresent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SampleMisID {
            get {
                return this.SampleMisIDField;
            }
            set {
                if ((object.ReferenceEquals(this.SampleMisIDField, value) != true)) {
                    this.SampleMisIDField = value;
                    this.RaisePropertyChanged("SampleMisID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SampleYearGroup {
            get {
                return this.SampleYearGroupField;
            }
            set {
                if ((object.ReferenceEquals(this.SampleYearGroupField, value) != true)) {
                    this.SampleYearGroupField = value;
                    this.RaisePropertyChanged("SampleYearGroup");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MarksheetSummaryToUpdate", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class MarksheetSummaryToUpdate : TalveniaDataObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AssessmentMarksheetMISIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MarksheetDescriptionField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssessmentMarksheetMISID {
            get {
                return this.AssessmentMarksheetMISIDField;
            }
            set {
                if ((object.ReferenceEquals(this.AssessmentMarksheetMISIDField, value) != true)) {
                    this.AssessmentMarksheetMISIDField = value;
                    this.RaisePropertyChanged("AssessmentMarksheetMISID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MarksheetDescription {
            get {
                return this.MarksheetDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.MarksheetDescriptionField, value) != true)) {
                    this.MarksheetDescriptionField = value;
                    this.RaisePropertyChanged("MarksheetDescription");
                }
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DataReadFailure", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class DataReadFailure : TalveniaDataObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ImportStatistics", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class ImportStatistics : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActionsToTakeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> FinishedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImportAreaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ShouldImportField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> StartField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SuccessField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan TimeTakenForSYMETRODataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan TimeTakenForTalveniaDataField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActionsToTake {
            get {
                return this.ActionsToTakeField;
            }
            set {
                if ((object.ReferenceEquals(this.ActionsToTakeField, value) != true)) {
                    this.ActionsToTakeField = value;
                    this.RaisePropertyChanged("ActionsToTake");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> Finished {
            get {
                return this.FinishedField;
            }
            set {
                if ((this.FinishedField.Equals(value) != true)) {
                    this.FinishedField = value;
                    this.RaisePropertyChanged("Finished");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImportArea {
            get {
                return this.ImportAreaField;
            }
            set {
                if ((object.ReferenceEquals(this.ImportAreaField, value) != true)) {
                    this.ImportAreaField = value;
                    this.RaisePropertyChanged("ImportArea");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShouldImport {
            get {
                return this.ShouldImportField;
            }
            set {
                if ((this.ShouldImportField.Equals(value) != true)) {
                    this.ShouldImportField = value;
                    this.RaisePropertyChanged("ShouldImport");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> Start {
            get {
                return this.StartField;
            }
            set {
                if ((this.StartField.Equals(value) != true)) {
                    this.StartField = value;
                    this.RaisePropertyChanged("Start");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Success {
            get {
                return this.SuccessField;
            }
            set {
                if ((this.SuccessField.Equals(value) != true)) {
                    this.SuccessField = value;
                    this.RaisePropertyChanged("Success");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan TimeTakenForSYMETROData {
            get {
                return this.TimeTakenForSYMETRODataField;
            }
            set {
                if ((this.TimeTakenForSYMETRODataField.Equals(value) != true)) {
                    this.TimeTakenForSYMETRODataField = value;
                    this.RaisePropertyChanged("TimeTakenForSYMETROData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan TimeTakenForTalveniaData {
            get {
                return this.TimeTakenForTalveniaDataField;
            }
            set {
                if ((this.TimeTakenForTalveniaDataField.Equals(value) != true)) {
                    this.TimeTakenForTalveniaDataField = value;
                    this.RaisePropertyChanged("TimeTakenForTalveniaData");
                }
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ImportFailureLogFile", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class ImportFailureLogFile : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DesktopVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ErrorMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ErrorTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] FileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FilenameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DesktopVersion {
            get {
                return this.DesktopVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.DesktopVersionField, value) != true)) {
                    this.DesktopVersionField = value;
                    this.RaisePropertyChanged("DesktopVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorMessage {
            get {
                return this.ErrorMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.ErrorMessageField, value) != true)) {
                    this.ErrorMessageField = value;
                    this.RaisePropertyChanged("ErrorMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ErrorTime {
            get {
                return this.ErrorTimeField;
            }
            set {
                if ((this.ErrorTimeField.Equals(value) != true)) {
                    this.ErrorTimeField = value;
                    this.RaisePropertyChanged("ErrorTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] File {
            get {
                return this.FileField;
            }
            set {
                if ((object.ReferenceEquals(this.FileField, value) != true)) {
                    this.FileField = value;
                    this.RaisePropertyChanged("File");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Filename {
            get {
                return this.FilenameField;
            }
            set {
                if ((object.ReferenceEquals(this.FilenameField, value) != true)) {
                    this.FilenameField = value;
                    this.RaisePropertyChanged("Filename");
                }
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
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
    [System.Runtime.Serialization.DataContractAttribute(Name="Licence", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class Licence : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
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
    [System.Runtime.Serialization.DataContractAttribute(Name="OptedOutMember", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class OptedOutMember : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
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
    [System.Runtime.Serialization.DataContractAttribute(Name="BehaviourTypeToSync", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class BehaviourTypeToSync : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BehaviourCodeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BehaviourCode {
            get {
                return this.BehaviourCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.BehaviourCodeField, value) != true)) {
                    this.BehaviourCodeField = value;
                    this.RaisePropertyChanged("BehaviourCode");
                }
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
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
    [System.Runtime.Serialization.DataContractAttribute(Name="AchievementTypeToSync", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities")]
    public class AchievementTypeToSync : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AchievementCodeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AchievementCode {
            get {
                return this.AchievementCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.AchievementCodeField, value) != true)) {
                    this.AchievementCodeField = value;
                    this.RaisePropertyChanged("AchievementCode");
                }
            }
        }
        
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                this.propertyChanged += value;
            }
            remove {
                this.propertyChanged -= value;
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.propertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
