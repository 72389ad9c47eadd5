using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.LicenceService
{
    /// <summary>
    /// Stands in for SYMETRO's licence (annual entitlement "keygen") web service that 002
    /// AnnualEntitlementServiceRequest.AEKeyGet calls. It always refuses: every request gets 403 Forbidden and no
    /// entitlement. It listens on the address a setting gives it (on this machine; port 0 takes a free port) and
    /// keeps the path and headers of each request it refused.
    /// </summary>
    public sealed class RefusingLicenceService : IDisposable
    {
        public class Request
        {
            public string Path;
            public NameValueCollection Headers;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Request> refused = new List<Request>();

        public Uri Address { get; private set; }

        public RefusingLicenceService(string address)
        {
            var uri = new UriBuilder(address);
            if (uri.Port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                uri.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Address = uri.Uri;
            listener.Prefixes.Add(Address.ToString());
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public Request[] Refused
        {
            get { lock (refused) return refused.ToArray(); }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                lock (refused)
                {
                    refused.Add(new Request { Path = context.Request.Url.AbsolutePath, Headers = context.Request.Headers });
                }
                byte[] body = Encoding.UTF8.GetBytes("No entitlement.");
                context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
