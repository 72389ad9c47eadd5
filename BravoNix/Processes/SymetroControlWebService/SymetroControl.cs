using System.Web.Services;
using System.Web.Services.Protocols;
using BravoNix.Entities;
using Talvenia.Messages;

namespace BravoNix.Processes.SymetroControlWebService
{
    /// <summary>
    /// Client proxy of the Talvenia centre's SymetroControl web service: the operations BravoNixProcess
    /// calls. The first argument of each is the caller's LoginCredential.ToObjectArray().
    /// </summary>
    [WebServiceBinding(Name = "SymetroControlSoap", Namespace = SymetroControl.Ns)]
    public class SymetroControl : SoapHttpClientProtocol
    {
        /// <summary>
        /// The SOAP action names and the request and response namespaces below are all built from
        /// this constant, so it must match the namespace the service publishes.
        /// </summary>
        public const string Ns = LorleNo.WebServices.wsSCMManagement.Ns;

        /// <summary>
        /// Url is the only setting made here; timeouts, credentials and proxy keep the
        /// SoapHttpClientProtocol defaults unless the caller sets them.
        /// </summary>
        public SymetroControl(string url)
        {
            Url = url;
        }

        /// <summary>
        /// Returns a SYMETROConnectionResultEnum value; sessionID receives the new session's id.
        /// </summary>
        [SoapDocumentMethod(Ns + "LoginAndCreateSession", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public int LoginAndCreateSession(object[] credential, ref int sessionID)
        {
            // Invoke returns the return value at index 0, then each ref parameter in declaration
            // order, so results[1] is the updated sessionID.
            object[] results = Invoke("LoginAndCreateSession", new object[] { credential, sessionID });
            sessionID = (int)results[1];
            return (int)results[0];
        }

        [SoapDocumentMethod(Ns + "CheckSessionID", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public SessionCheckResultEnum CheckSessionID(object[] credential)
        {
            // No ref parameters, so only index 0 comes back.
            return (SessionCheckResultEnum)Invoke("CheckSessionID", new object[] { credential })[0];
        }

        [SoapDocumentMethod(Ns + "GetTargetsUserCanCreate", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public object[] GetTargetsUserCanCreate(object[] credential, object[] recipients, Devices devices, ref int numberOfDoctorCompanions, ref int numberOfContacts, ref int numberOfStaffMembers)
        {
            // results[1..3] hold the three ref counts in the order they are declared; reordering
            // the parameters breaks this mapping.
            object[] results = Invoke("GetTargetsUserCanCreate", new object[] { credential, recipients, devices, numberOfDoctorCompanions, numberOfContacts, numberOfStaffMembers });
            numberOfDoctorCompanions = (int)results[1];
            numberOfContacts = (int)results[2];
            numberOfStaffMembers = (int)results[3];
            return (object[])results[0];
        }

        [SoapDocumentMethod(Ns + "insertStandardMessage", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool insertStandardMessage(object[] credential, Targets targets, object[] recipients, Devices devices, string messageSubject, ref string friendlyErrorMessage)
        {
            // friendlyErrorMessage is the only ref parameter, so it arrives at results[1].
            object[] results = Invoke("insertStandardMessage", new object[] { credential, targets, recipients, devices, messageSubject, friendlyErrorMessage });
            friendlyErrorMessage = (string)results[1];
            return (bool)results[0];
        }

        [SoapDocumentMethod(Ns + "InsertHTMLMessageAsAlert", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public bool InsertHTMLMessageAsAlert(object[] credential, object[] htmlBinarys, Targets targets, object[] recipients, string html, bool alert, string messageSubject, ref string friendlyErrorMessage)
        {
            // Same layout as insertStandardMessage: index 0 is the success flag, index 1 the
            // message.
            object[] results = Invoke("InsertHTMLMessageAsAlert", new object[] { credential, htmlBinarys, targets, recipients, html, alert, messageSubject, friendlyErrorMessage });
            friendlyErrorMessage = (string)results[1];
            return (bool)results[0];
        }
    }

    /// <summary>
    /// The service's answer to CheckSessionID (its copy of Talvenia.InternalEntities.SessionCheckResultEnum).
    /// </summary>
    public enum SessionCheckResultEnum
    {
        /// <summary>
        /// Members are serialized by name, so each name must match the service's member exactly;
        /// their order sets only the local integer values.
        /// </summary>
        SuccessValidSession,
        FailureSessionExpired
    }
}
