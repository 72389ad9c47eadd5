// Stands in for SYMETRO's plug-in host contract (BravoNix.Entities.LoginCredential).
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace BravoNix.Entities
{
    /// <summary>
    /// A user's Talvenia sign-in as the host hands it to a plug-in; the plug-in adds the session id,
    /// its version and this machine's name and address before sending it to the web service.
    /// </summary>
    [Serializable]
    public class LoginCredential
    {
        public string UserName;
        public string Password;
        public string MemorableData;
        public int SessionID;
        public string Version;
        public string HostName;
        public string IPAddress;

        public LoginCredential(string userName, string password, string memorableData)
        {
            UserName = userName;
            Password = password;
            MemorableData = memorableData;
        }

        public void PopulateHostAndIP()
        {
            HostName = Dns.GetHostName();
            IPAddress address = Dns.GetHostAddresses(HostName).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            IPAddress = address == null ? string.Empty : address.ToString();
        }

        /// <summary>
        /// The order the web service reads: user, password, memorable data, session id, version, host, IP.
        /// </summary>
        public object[] ToObjectArray()
        {
            return new object[] { UserName, Password, MemorableData, SessionID, Version, HostName, IPAddress };
        }
    }
}
