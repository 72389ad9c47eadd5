using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace LorleNo.WebServices
{
    /// <summary>
    /// Client proxy for the Talvenia server's message web service: inbound replies and message attachments
    /// (document/literal SOAP; a server fault arrives as SoapException).
    /// </summary>
    [WebServiceBinding(Name = "wsMessageHandlingSoap", Namespace = Ns)]
    public class wsMessageHandling : SoapHttpClientProtocol
    {
        /// <summary>
        /// The SOAPAction of each call is this namespace plus the method name, for example Ns +
        /// "GetInboundMessages". It must match the server's namespace exactly.
        /// </summary>
        public const string Ns = wsSCMManagement.Ns;

        public wsMessageHandling(string url)
        {
            Url = url;
        }

        /// <summary>Serialized ResponseCollection of the replies received from start up to end (ISO dates).</summary>
        [SoapDocumentMethod(Ns + "GetInboundMessages", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetInboundMessages(object[] credentials, string startDate, string endDate, int screenType, string regOrYearFilter)
        {
            // With wrapped document/literal, the method's parameter names become the request's
            // element names, so renaming a parameter breaks the call. Invoke returns the reply
            // values in order, and [0] is the return value.
            return (string)Invoke("GetInboundMessages", new object[] { credentials, startDate, endDate, screenType, regOrYearFilter })[0];
        }

        [SoapDocumentMethod(Ns + "GetInboundMessageBody", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetInboundMessageBody(object[] credentials, long inboundMessageID)
        {
            return (string)Invoke("GetInboundMessageBody", new object[] { credentials, inboundMessageID })[0];
        }

        [SoapDocumentMethod(Ns + "SetMessageAsRead", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void SetMessageAsRead(object[] credentials, long inboundMessageID)
        {
            // No reply value is read; a failure reaches the caller only as an exception from
            // Invoke.
            Invoke("SetMessageAsRead", new object[] { credentials, inboundMessageID });
        }

        [SoapDocumentMethod(Ns + "DeleteMessage", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void DeleteMessage(object[] credentials, long inboundMessageID)
        {
            Invoke("DeleteMessage", new object[] { credentials, inboundMessageID });
        }

        [SoapDocumentMethod(Ns + "SetReplyType", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void SetReplyType(object[] credentials, long inboundMessageID, int replyTypeID)
        {
            Invoke("SetReplyType", new object[] { credentials, inboundMessageID, replyTypeID });
        }

        /// <summary>Serialized list of MISIdAndRoleForMessage for the message's recipients.</summary>
        [SoapDocumentMethod(Ns + "GetMISAndRoleForMessage", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public object GetMISAndRoleForMessage(object[] credentials, long messageID)
        {
            // The raw deserialized value is returned uncast; the caller turns it into the list.
            return Invoke("GetMISAndRoleForMessage", new object[] { credentials, messageID })[0];
        }

        [SoapDocumentMethod(Ns + "GetUploadChunkingSize", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int GetUploadChunkingSize()
        {
            // This unboxing cast needs the reply element to deserialize as an int.
            return (int)Invoke("GetUploadChunkingSize", new object[0])[0];
        }

        [SoapDocumentMethod(Ns + "UploadVariableAttachmentsForMessage", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void UploadVariableAttachmentsForMessage(object[] credentials, long messageID, string attachments, bool append, bool moreToCome)
        {
            // The five values are passed through unchanged; append and moreToCome carry no logic
            // on this side.
            Invoke("UploadVariableAttachmentsForMessage", new object[] { credentials, messageID, attachments, append, moreToCome });
        }
    }
}
