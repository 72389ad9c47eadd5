using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TalveniaServer
{
    /// <summary>
    /// Part of the Talvenia server stand-in: reads a document/literal SOAP 1.1 request, calls the operation of the
    /// [SoapService] class named by the path, and writes its result with the same XmlSerializer member mappings that
    /// the client's SoapHttpClientProtocol proxies use.
    /// </summary>
    public class SoapDispatcher
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        public const string ServiceNs = "http://talvenia.example/webservices/";

        private readonly Store store;
        private readonly Dictionary<string, Type> services;
        private readonly Dictionary<MethodInfo, XmlSerializer[]> serializers = new Dictionary<MethodInfo, XmlSerializer[]>();

        public SoapDispatcher(Store store)
        {
            this.store = store;
            services = typeof(SoapDispatcher).Assembly.GetTypes()
                .Where(t => t.GetCustomAttribute<SoapServiceAttribute>() != null)
                .ToDictionary(t => "/" + t.GetCustomAttribute<SoapServiceAttribute>().Name.ToLowerInvariant() + ".asmx", t => t);
        }

        public void Handle(HttpListenerContext context)
        {
            try
            {
                Type serviceType;
                if (!services.TryGetValue(context.Request.Url.AbsolutePath.ToLowerInvariant(), out serviceType))
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                XmlReader reader = XmlReader.Create(context.Request.InputStream, new XmlReaderSettings { IgnoreWhitespace = true });
                reader.ReadToFollowing("Body", SoapNs);
                reader.Read();
                string operation = reader.LocalName;
                MethodInfo method = serviceType.GetMethod(operation, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (method == null)
                {
                    WriteFault(context, "Client", "Unknown operation " + operation);
                    return;
                }
                XmlSerializer[] pair = GetSerializers(method);
                object[] arguments = (object[])pair[0].Deserialize(reader);

                SoapService service = (SoapService)Activator.CreateInstance(serviceType);
                service.Store = store;
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length > 0 && parameters[0].ParameterType == typeof(object[]) && method.GetCustomAttribute<NoSessionAttribute>() == null)
                {
                    service.Session = store.FindSession((object[])arguments[0]);
                    if (service.Session == null)
                    {
                        WriteFault(context, "Client", "Your session is not valid or has expired. Please sign in again.");
                        return;
                    }
                }

                object result;
                try
                {
                    result = method.Invoke(service, arguments);
                }
                catch (TargetInvocationException ex)
                {
                    WriteFault(context, "Server", ex.InnerException.Message);
                    return;
                }

                List<object> values = new List<object>();
                if (method.ReturnType != typeof(void)) values.Add(result);
                for (int i = 0; i < parameters.Length; i++)
                    if (parameters[i].ParameterType.IsByRef) values.Add(arguments[i]);
                WriteEnvelope(context, 200, writer => pair[1].Serialize(writer, values.ToArray()));
            }
            catch (Exception ex)
            {
                WriteFault(context, "Server", ex.Message);
            }
            finally
            {
                context.Response.Close();
            }
        }

        private XmlSerializer[] GetSerializers(MethodInfo method)
        {
            XmlSerializer[] pair;
            if (serializers.TryGetValue(method, out pair)) return pair;
            ParameterInfo[] parameters = method.GetParameters();
            List<XmlReflectionMember> inputs = parameters.Where(p => !p.IsOut).Select(p => Member(p.Name, p.ParameterType)).ToList();
            List<XmlReflectionMember> outputs = new List<XmlReflectionMember>();
            if (method.ReturnType != typeof(void)) outputs.Add(Member(method.Name + "Result", method.ReturnType));
            outputs.AddRange(parameters.Where(p => p.ParameterType.IsByRef).Select(p => Member(p.Name, p.ParameterType)));
            XmlReflectionImporter importer = new XmlReflectionImporter();
            XmlMembersMapping request = importer.ImportMembersMapping(method.Name, ServiceNs, inputs.ToArray(), true);
            XmlMembersMapping response = importer.ImportMembersMapping(method.Name + "Response", ServiceNs, outputs.ToArray(), true);
            pair = XmlSerializer.FromMappings(new XmlMapping[] { request, response });
            serializers[method] = pair;
            return pair;
        }

        private static XmlReflectionMember Member(string name, Type type)
        {
            return new XmlReflectionMember { MemberName = name, MemberType = type.IsByRef ? type.GetElementType() : type };
        }

        private static void WriteFault(HttpListenerContext context, string code, string message)
        {
            WriteEnvelope(context, 500, writer =>
            {
                writer.WriteStartElement("soap", "Fault", SoapNs);
                writer.WriteElementString("faultcode", "soap:" + code);
                writer.WriteElementString("faultstring", message);
                writer.WriteElementString("detail", "");
                writer.WriteEndElement();
            });
        }

        private static void WriteEnvelope(HttpListenerContext context, int status, Action<XmlWriter> writeBody)
        {
            MemoryStream buffer = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(buffer, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("soap", "Envelope", SoapNs);
                writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                writer.WriteStartElement("soap", "Body", SoapNs);
                writeBody(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = buffer.Length;
            context.Response.OutputStream.Write(buffer.ToArray(), 0, (int)buffer.Length);
        }
    }
}
