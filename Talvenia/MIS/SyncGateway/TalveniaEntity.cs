namespace Talvenia.MIS.SyncGateway
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "TalveniaEntity", Namespace = "http://schemas.datacontract.org/2004/07/Talvenia.Web.Entities.BaseTypes")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimetableSubject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimetableRoom))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(TimetablePeriod))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(AttendanceSummary))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Group))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ContactDetail))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Member))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PostalAddress))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MedicalCondition))]
    [System.SerializableAttribute()]
    public class TalveniaEntity : TalveniaDataObject
    {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MisIDField;

        /// <remarks/>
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
    }
}
