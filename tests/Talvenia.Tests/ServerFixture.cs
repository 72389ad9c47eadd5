using System;
using System.Net;
using System.Net.Sockets;
using LorleNo.WebServices;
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
