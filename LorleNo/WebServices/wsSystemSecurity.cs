using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using Talvenia.DesktopSecurity;

namespace LorleNo.WebServices
{
    /// <summary>
    /// Client proxy for the Talvenia server's security web service: the accounts the sign-in screen checks through
    /// Talvenia.DesktopSecurity's LoginService, sessions and integration tokens (document/literal SOAP; a server fault arrives as SoapException).
    /// </summary>
    [WebServiceBinding(Name = "wsSystemSecuritySoap", Namespace = Ns)]
    public class wsSystemSecurity : SoapHttpClientProtocol
    {
        public const string Ns = wsSCMManagement.Ns;

        public wsSystemSecurity(string url)
        {
            Url = url;
        }

        /// <summary>The stored identity (hashes, salts, failed attempts) of a user, or null when there is none.</summary>
        [SoapDocumentMethod(Ns + "GetTalveniaIdentity", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public TalveniaIdentity GetTalveniaIdentity(string username)
        {
            return (TalveniaIdentity)Invoke("GetTalveniaIdentity", new object[] { username })[0];
        }

        /// <summary>Stores the new total of failed sign-in attempts.</summary>
        [SoapDocumentMethod(Ns + "AddTalveniaIdentityLoginAttempt", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void AddTalveniaIdentityLoginAttempt(string username, int loginAttempt)
        {
            Invoke("AddTalveniaIdentityLoginAttempt", new object[] { username, loginAttempt });
        }

        /// <summary>Opens a session for a signed-in user and returns its id; the server checks the credentials again.</summary>
        [SoapDocumentMethod(Ns + "SignIn", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int SignIn(string username, string password, string memorableData)
        {
            return (int)Invoke("SignIn", new object[] { username, password, memorableData })[0];
        }

        /// <summary>The signed-in user's role and school; an unknown session is a fault.</summary>
        [SoapDocumentMethod(Ns + "GetUserDetails", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UserDetails GetUserDetails(object[] credentials)
        {
            return (UserDetails)Invoke("GetUserDetails", new object[] { credentials })[0];
        }

        /// <summary>Serialized IntegrationToken for a web application.</summary>
        [SoapDocumentMethod(Ns + "GetSimpleIntegrationToken", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetSimpleIntegrationToken(object[] credentials, string application)
        {
            return (string)Invoke("GetSimpleIntegrationToken", new object[] { credentials, application })[0];
        }
    }

    /// <summary>What the server tells the program about the signed-in user.</summary>
    public class UserDetails
    {
        public int UserRole { get; set; }
        public int SchoolLADDCSFCode { get; set; }
    }
}
