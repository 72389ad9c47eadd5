using System;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Reflection;
using System.Web.Services.Protocols;
using LorleNo;
using Xunit;

namespace Talvenia.Tests
{
    /// <summary>
    /// Hosts the Talvenia server stand-in in the test process, fresh from its seed file, on a free loopback port.
    /// Tests that use it join the "Server" collection, so they run one after another.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public ServerFixture()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            TalveniaServer.Server.Start(Port);
        }

        public int Port { get; private set; }

        public string Url(string service)
        {
            return TalveniaServer.Server.BaseAddress + service + ".asmx";
        }

        /// <summary>The program's UserVariables from its shipped Talvenia.config, its web services moved to this port.</summary>
        public UserVariables CreateUserVariables()
        {
            UserVariables userVariables = new UserVariables();
            foreach (PropertyInfo property in typeof(UserVariables).GetProperties().Where(p => typeof(SoapHttpClientProtocol).IsAssignableFrom(p.PropertyType)))
            {
                SoapHttpClientProtocol service = (SoapHttpClientProtocol)property.GetValue(userVariables);
                service.Url = new UriBuilder(service.Url) { Port = Port }.Uri.ToString();
            }
            return userVariables;
        }

        /// <summary>Back to the seed data between tests.</summary>
        public void Reset()
        {
            TalveniaServer.Server.Stop();
            TalveniaServer.Server.Start(Port);
        }

        public void Dispose()
        {
            TalveniaServer.Server.Stop();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
