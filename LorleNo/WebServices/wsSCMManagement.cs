using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace LorleNo.WebServices
{
    /// <summary>
    /// Client proxy for the Talvenia server's school management web service (document/literal SOAP; a server fault
    /// arrives as SoapException). The first argument of each call is the session credential as an object[].
    /// </summary>
    [WebServiceBinding(Name = "wsSCMManagementSoap", Namespace = Ns)]
    public class wsSCMManagement : SoapHttpClientProtocol
    {
        public const string Ns = "http://talvenia.example/webservices/";

        public wsSCMManagement(string url)
        {
            Url = url;
        }

        /// <summary>Uploads a chunk of serialized school members; returns [modified, added, leavers].</summary>
        [SoapDocumentMethod(Ns + "f0050Replacement", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public object[] f0050Replacement(object[] credentials, string members, bool removeLeavers, bool isLast)
        {
            return (object[])Invoke("f0050Replacement", new object[] { credentials, members, removeLeavers, isLast })[0];
        }

        /// <summary>Uploads a chunk of serialized groups.</summary>
        [SoapDocumentMethod(Ns + "f0060", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void f0060(object[] credentials, string groups, bool isLast)
        {
            Invoke("f0060", new object[] { credentials, groups, isLast });
        }

        /// <summary>Serialized DataTable of the school's groups and their members (UserVariables.dvFullListGroupsMembers).</summary>
        [SoapDocumentMethod(Ns + "GetGroupsAndMembers", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetGroupsAndMembers(object[] credentials)
        {
            return (string)Invoke("GetGroupsAndMembers", new object[] { credentials })[0];
        }

        /// <summary>Reports a serialized ContactDetailsDataIssue.</summary>
        [SoapDocumentMethod(Ns + "f0068", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void f0068(object[] credentials, string dataIssue)
        {
            Invoke("f0068", new object[] { credentials, dataIssue });
        }

        [SoapDocumentMethod(Ns + "GetReportingSettings", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetReportingSettings(object[] credentials)
        {
            return (string)Invoke("GetReportingSettings", new object[] { credentials })[0];
        }

        [SoapDocumentMethod(Ns + "WriteReportingSettings", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void WriteReportingSettings(object[] credentials, string settings)
        {
            Invoke("WriteReportingSettings", new object[] { credentials, settings });
        }

        [SoapDocumentMethod(Ns + "DisableOnlineReporting", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void DisableOnlineReporting(object[] credentials)
        {
            Invoke("DisableOnlineReporting", new object[] { credentials });
        }
    }
}
