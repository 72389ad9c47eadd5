using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;

namespace TalveniaServer
{
    /// <summary>
    /// Stands in for the Talvenia server (the maker's web services, which can't be had): one HTTP listener on
    /// 127.0.0.1 serving every [SoapService] class of this assembly at /&lt;name&gt;.asmx, plus every IServerPart
    /// (e.g. a WCF ServiceHost), all on one Store loaded from the seed file.
    /// A test hosts it in-process with Start(port) and Stop().
    /// </summary>
    public static class Server
    {
        private static HttpListener listener;
        private static Thread listenerThread;
        private static readonly List<IServerPart> parts = new List<IServerPart>();

        public static Store Store { get; private set; }

        /// <summary>http://127.0.0.1:port/</summary>
        public static string BaseAddress { get; private set; }

        public static int Main(string[] args)
        {
            int port = int.Parse(ConfigurationManager.AppSettings["Port"]);
            Start(port, ConfigurationManager.AppSettings["SeedFile"]);
            Console.WriteLine("Talvenia server stand-in listening on " + BaseAddress + " (Ctrl+C to stop)");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Loads the seed file (default: seed.xml beside this assembly) and starts listening.</summary>
        public static void Start(int port, string seedFile = null)
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            Store = Store.Load(Path.Combine(directory, seedFile ?? "seed.xml"));
            BaseAddress = "http://127.0.0.1:" + port + "/";

            SoapDispatcher dispatcher = new SoapDispatcher(Store);
            listener = new HttpListener();
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            HttpListener running = listener;
            listenerThread = new Thread(() =>
            {
                while (running.IsListening)
                {
                    HttpListenerContext context;
                    try { context = running.GetContext(); }
                    catch (Exception) { break; }
                    lock (Store) dispatcher.Handle(context);
                }
            }) { IsBackground = true, Name = "TalveniaServer" };
            listenerThread.Start();

            foreach (Type type in typeof(Server).Assembly.GetTypes().Where(t => typeof(IServerPart).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface))
            {
                IServerPart part = (IServerPart)Activator.CreateInstance(type);
                part.Start(Store, port);
                parts.Add(part);
            }
        }

        public static void Stop()
        {
            foreach (IServerPart part in parts) part.Stop();
            parts.Clear();
            if (listener != null) listener.Close();
            listener = null;
        }
    }

    /// <summary>
    /// Something else the server runs beside the SOAP services (e.g. a WCF ServiceHost); Server.Start creates and starts
    /// every class of this assembly that implements it, Server.Stop stops them.
    /// </summary>
    public interface IServerPart
    {
        /// <param name="port">the SOAP services' port; a part listening on its own address takes it from its own setting</param>
        void Start(Store store, int port);
        void Stop();
    }
}
