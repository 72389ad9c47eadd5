using System.IO;
using System.Xml;

namespace Talvenia.FileHandling
{
    /// <summary>
    /// Reads and writes the appSettings section (add key/value) of an application settings file
    /// such as Talvenia.config or GeneralSettings.config. A missing file reads as empty; Save creates it.
    /// </summary>
    public class AppSettingsManager
    {
        private readonly string filePath;
        private readonly XmlDocument document = new XmlDocument();

        public AppSettingsManager(string directory, string fileName)
        {
            filePath = Path.Combine(directory, fileName);
            if (File.Exists(filePath))
                document.Load(filePath);
            else
                document.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings /></configuration>");
        }

        private XmlElement AppSettings
        {
            get
            {
                XmlElement appSettings = (XmlElement)document.SelectSingleNode("/configuration/appSettings");
                if (appSettings == null)
                {
                    // A loaded file that has no appSettings section gets one in memory. It is kept
                    // only if Save is called.
                    XmlElement configuration = document.DocumentElement ?? (XmlElement)document.AppendChild(document.CreateElement("configuration"));
                    appSettings = (XmlElement)configuration.AppendChild(document.CreateElement("appSettings"));
                }
                return appSettings;
            }
        }

        private XmlElement Find(string key)
        {
            foreach (XmlNode node in AppSettings.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                // Keys match case-sensitively. If a key is listed twice, the first entry wins.
                if (element != null && element.Name == "add" && element.GetAttribute("key") == key)
                    return element;
            }
            return null;
        }

        /// <summary>
        /// The key's value, or an empty string when the key is absent.
        /// </summary>
        public string GetValue(string key)
        {
            XmlElement element = Find(key);
            // An absent key and a key with an empty value both give an empty string. KeyExists
            // tells them apart.
            return element == null ? string.Empty : element.GetAttribute("value");
        }

        public bool KeyExists(string key)
        {
            return Find(key) != null;
        }

        public void AddValue(string key, string value)
        {
            // The key is not checked for first. Adding a key that already exists leaves two
            // entries, and reads see the first one.
            XmlElement element = document.CreateElement("add");
            element.SetAttribute("key", key);
            element.SetAttribute("value", value);
            AppSettings.AppendChild(element);
        }

        public void Remove(string key)
        {
            XmlElement element = Find(key);
            if (element != null)
                element.ParentNode.RemoveChild(element);
        }

        public void Save()
        {
            // GetFullPath lets a bare file name work: GetDirectoryName of "Talvenia.config" alone
            // is empty, and CreateDirectory fails on an empty path.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            document.Save(filePath);
        }
    }
}
