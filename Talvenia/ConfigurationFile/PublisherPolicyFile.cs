using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Xml;
using Talvenia.Security;

namespace Talvenia.ConfigurationFile
{
    /// <summary>
    /// The application configuration file of a host program (e.g. SYMETRO's Pulsar.Exe.Config) with a
    /// runtime binding for each named assembly (dependentAssembly: assemblyIdentity + codeBase), so the
    /// host loads those assemblies from the Talvenia application folder. The rest of an existing file
    /// is kept.
    /// </summary>
    public class PublisherPolicyFile
    {
        private const string AssemblyBindingNamespace = "urn:schemas-microsoft-com:asm.v1";

        private readonly string configurationFile;
        private readonly string applicationPath;
        private XmlDocument document;
        private string lastError;

        /// <param name="executable">the host program, e.g. ...\Pulsar.Exe; its file is executable + ".Config"</param>
        /// <param name="applicationPath">the folder that holds the assemblies to bind</param>
        public PublisherPolicyFile(string executable, string applicationPath)
        {
            configurationFile = executable + ".Config";
            this.applicationPath = applicationPath;
        }

        /// <summary>
        /// Builds the file's new content in memory; false (nothing built) when the file on disk or an
        /// assembly cannot be read.
        /// </summary>
        public bool CreateBindings(StringCollection assemblyNames)
        {
            document = null;
            try
            {
                XmlDocument newDocument = new XmlDocument();
                if (File.Exists(configurationFile))
                    newDocument.Load(configurationFile);
                else
                    newDocument.LoadXml("<configuration />");

                XmlElement runtime = Child(newDocument.DocumentElement, "runtime", string.Empty);
                XmlElement assemblyBinding = Child(runtime, "assemblyBinding", AssemblyBindingNamespace);

                foreach (string assemblyFileName in assemblyNames)
                {
                    string assemblyFile = Path.Combine(applicationPath, assemblyFileName);
                    AssemblyName assemblyName = AssemblyName.GetAssemblyName(assemblyFile);

                    XmlElement dependentAssembly = newDocument.CreateElement("dependentAssembly", AssemblyBindingNamespace);
                    XmlElement identity = (XmlElement)dependentAssembly.AppendChild(newDocument.CreateElement("assemblyIdentity", AssemblyBindingNamespace));
                    identity.SetAttribute("name", assemblyName.Name);
                    byte[] token = assemblyName.GetPublicKeyToken();
                    if (token != null && token.Length > 0)
                        identity.SetAttribute("publicKeyToken", BitConverter.ToString(token).Replace("-", string.Empty).ToLowerInvariant());
                    identity.SetAttribute("culture", string.IsNullOrEmpty(assemblyName.CultureName) ? "neutral" : assemblyName.CultureName);
                    XmlElement codeBase = (XmlElement)dependentAssembly.AppendChild(newDocument.CreateElement("codeBase", AssemblyBindingNamespace));
                    codeBase.SetAttribute("version", assemblyName.Version.ToString());
                    codeBase.SetAttribute("href", new Uri(Path.GetFullPath(assemblyFile)).AbsoluteUri);

                    XmlElement existing = FindBinding(assemblyBinding, assemblyName.Name);
                    if (existing != null)
                        assemblyBinding.ReplaceChild(dependentAssembly, existing);
                    else
                        assemblyBinding.AppendChild(dependentAssembly);
                }

                document = newDocument;
                return true;
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is UnauthorizedAccessException || ex is XmlException || ex is BadImageFormatException || ex is ArgumentException))
                    throw;
                lastError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// True when the built content equals the given file's content.
        /// </summary>
        public bool IsSame(XmlDocument other)
        {
            return document != null && other != null && other.DocumentElement != null && document.DocumentElement.OuterXml == other.DocumentElement.OuterXml;
        }

        /// <summary>
        /// Builds the bindings and writes the file; false, with the reason added to validationErrors, when
        /// either fails.
        /// </summary>
        public bool WriteFile(StringCollection assemblyNames, ref ValidationErrors validationErrors)
        {
            if (!CreateBindings(assemblyNames))
            {
                validationErrors.Add(new ValidationError("The assembly bindings for " + configurationFile + " could not be made: " + lastError));
                return false;
            }
            try
            {
                document.Save(configurationFile);
                return true;
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is UnauthorizedAccessException))
                    throw;
                validationErrors.Add(new ValidationError(configurationFile + " could not be written: " + ex.Message));
                return false;
            }
        }

        private static XmlElement Child(XmlElement parent, string name, string namespaceUri)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == name && node.NamespaceURI == namespaceUri)
                    return (XmlElement)node;
            }
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name, namespaceUri));
        }

        private static XmlElement FindBinding(XmlElement assemblyBinding, string assemblyName)
        {
            foreach (XmlNode node in assemblyBinding.ChildNodes)
            {
                XmlElement identity = node is XmlElement ? (XmlElement)((XmlElement)node)["assemblyIdentity", AssemblyBindingNamespace] : null;
                if (identity != null && identity.GetAttribute("name") == assemblyName)
                    return (XmlElement)node;
            }
            return null;
        }
    }
}
