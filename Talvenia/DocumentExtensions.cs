/*
 * Converts between the two .NET XML object models and from raw text, writes strings to disk, and
 * renders objects as CSV through reflection. The conversions stream through XmlReader instances
 * rather than going back through text, and each reader is disposed before the result is returned.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Talvenia
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// Converts Linq XDocument to XML Document
        /// </summary>
        /// <param name="xDocument">The x document.</param>
        /// <returns></returns>
        public static XmlDocument ToXmlDocument(this XDocument xDocument)
        {
            var xmlDocument = new XmlDocument();
            using (var xmlReader = xDocument.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }
            return xmlDocument;
        }

        /// <summary>
        /// Converts XML document to XDocument
        /// </summary>
        /// <param name="xmlDocument">The XML document.</param>
        /// <returns></returns>
        public static XDocument ToXDocument(this XmlDocument xmlDocument)
        {
            using (var nodeReader = new XmlNodeReader(xmlDocument))
            {
                // Skips any leading declaration, comments or whitespace so that loading starts at
                // the root element.
                nodeReader.MoveToContent();
                return XDocument.Load(nodeReader);
            }
        }


        public static void ToFile(this string Value, string Path)
        {
            // This StreamWriter constructor replaces an existing file and writes UTF-8.
            using (StreamWriter writer = new StreamWriter(Path))
            {
                writer.Write(Value);
            }
        }


        /// <summary>
        /// Converts a list of objects to CSV text.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string ToCsv<T>(this System.Collections.Generic.IEnumerable<T> list)
        {
            StringBuilder csvString = new StringBuilder();
            // Items are grouped by runtime type, and each group gets its own header line of
            // upper-cased property names; a property named ExtensionData is left out.
            foreach (var entityType in list.Select(l => l.GetType()).Distinct())
            {
                var properties = entityType.GetProperties();
                foreach (var prop in properties.Where(p => p.Name != "ExtensionData"))
                {
                    csvString.Append(prop.Name.ToUpper() + ",");
                }
                csvString.Append(Environment.NewLine);

                foreach (var item in list.Where(t => t.GetType() == entityType))
                {
                    foreach (var prop in properties.Where(p => p.Name != "ExtensionData"))
                    {
                        // Each value becomes a quoted formula, so "a,b" turns into ="a b", because
                        // commas become spaces; a null becomes an empty string, and every row ends
                        // with a trailing comma.
                        string value = "=\"" + Convert.ToString(item.GetType().GetProperty(prop.Name).GetValue(item, null)).Replace(',', ' ') + "\",";
                        csvString.Append(value);
                    }
                    csvString.Append(Environment.NewLine);
                }
            }
            return csvString.ToString();
        }
        /// <summary>
        /// Converts string to Xml Format
        /// </summary>
        /// <param name="Xml">The XML.</param>
        /// <returns></returns>
        public static XDocument ToXDocument(this String Xml)
        {
            // Turning off character checking lets text that holds characters outside the XML range
            // load instead of failing.
            var options = new XmlReaderSettings { CheckCharacters = false };
            using (var stringReader = new StringReader(Xml))
            using (var reader = XmlReader.Create(stringReader, options))
            {
                return XDocument.Load(reader);
            }
        }

    }
}
