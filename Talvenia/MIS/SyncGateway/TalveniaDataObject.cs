namespace Talvenia.MIS.SyncGateway {
    using System.Runtime.Serialization;
    using System;
    


    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TalveniaEntity))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.Group))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.ContactDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.Member))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TimetableSubject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TimetableRoom))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TimetablePeriod))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TimetableClass))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TimetableClassStudent))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TimetableClassRoom))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.PostalAddress))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.MemberContactDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.GroupMembership))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TalveniaDinnerMoneyEntity))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.PaymentsReceivedThroughTalvenia))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.MealPurchaseRegisterHistory))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.AccountPaymentsInTheDinnerMoneyTransactionsList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.LatestBalances))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TalveniaDataAboutAMember))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.Sample))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.UnexplainedAbsenceSession))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.BehaviourIncident))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.Achievement))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.PostalAddressPersonDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.MedicalConditionPersonDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.FreeSchoolMealMembership))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.AttendanceSummary))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.MarksheetDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.AcademicYear))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TalveniaDataAboutTimetableClass))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TalveniaEntityLink))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.TimetableClassSupervisor))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.MarksheetSummaryToUpdate))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.MedicalCondition))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Talvenia.MIS.SyncGateway.DataReadFailure))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TalveniaDataObject", Namespace="http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.BaseTypes")]
    [System.SerializableAttribute()]
    public class TalveniaDataObject : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        
        [global::System.ComponentModel.Browsable(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
}
