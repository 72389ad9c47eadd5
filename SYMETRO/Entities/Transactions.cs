/*
 * Collection of Transaction objects, filled either from every row of a DataTable or from a single
 * DataRow, and searched by linear scans on batch id or payer transaction id. It writes itself as
 * XML in three ways: a Rows element of per-transaction children, a full XmlSerializer round trip
 * with the declaration stripped, or a Transactions root element stamped with the date and current
 * user.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SYMETRO.Entities
{
    [Serializable]
    public class Transactions : AbstractCollectionBase
    {

        #region constructors
        public Transactions()
        {
        }

        #endregion

        #region public properties

        public override InformationDomainEnum InformationDomain
        {
            get { return InformationDomainEnum.None; }
        }
        #endregion

        protected override Type MemberEntityType
        {
            get
            {
                return typeof( Transaction );
            }
        }

        /// <summary>
        /// Each row gets a new Transaction populated with the flag false; the single-row overload
        /// below differs only in passing true.
        /// </summary>
        public override void Populate( DataTable dataTable )
        {
            foreach (DataRow row in dataTable.Rows)
            {
                Transaction t = new Transaction();
                t.Populate(row, false);
                Add(t);
            }

        }

        public void Populate( DataRow drow )
        {
            Transaction t = new Transaction();
            t.Populate(drow, true);
            Add(t);
        }

        /// <summary>
        /// Children appear in list order under a Rows element named TransactionsData.
        /// </summary>
        public System.Xml.XmlElement ToXml( System.Xml.XmlDocument document )
        {
            XmlElement rowsElement = document.CreateElement( "Rows" );
            rowsElement.SetAttribute( "Name", "TransactionsData" );

            foreach( Transaction t in this )
            {
                rowsElement.AppendChild( t.ToXml( document ) );
            }
            return rowsElement;
        }

        public void Add(Transaction transaction)
        {
            List.Add(transaction);
        }

        public void Remove( Transaction transaction )
        {
            List.Remove( transaction );
        }

        /// <summary>
        /// The as-cast yields null if the inner list is not a CollectionBase.
        /// </summary>
        public CollectionBase GetList()
        {
            return List as CollectionBase;
        }

        /// <summary>
        /// Returns on the first match; an empty collection gives false.
        /// </summary>
        public bool ContainsBatchId(int batchId)
        {
            foreach (Transaction t in this)
            {
                if (t.BatchId == batchId)
                    return true;
            }
            return false;
        }

        public bool ContainsTransaction(int transactionId)
        {
            foreach (Transaction t in this)
            {
                if (t.PayerTransactionId == transactionId)
                    return true;
            }
            return false;
        }

        public int IndexOf(object obj)
        {
            return List.IndexOf(obj);
        }

        public Transaction this[int index]
        {
            get { return List[index] as Transaction; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Any exception in serializing or loading is swallowed and the empty XmlDocument is
        /// returned, so callers cannot tell failure from an empty result.
        /// </summary>
        public XmlDocument ObjectToXml()
        {
            MemoryStream stream = null;
            TextWriter writer = null;
            XmlDocument xmlResult = new XmlDocument();
            string xmlString = "";

            try
            {
                stream = new MemoryStream();
                writer = new StreamWriter(stream, System.Text.Encoding.Unicode);

                Type objectType = this.GetType();
                XmlSerializer serializer = new XmlSerializer(objectType);

                serializer.Serialize(writer, this);

                int count = (int)stream.Length;
                byte[] arr = new byte[count];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(arr, 0, count);

                xmlString = System.Text.Encoding.Unicode.GetString(arr);
                // index is where "?>" starts; removing index + 2 characters drops the declaration
                // and anything before it, such as a leading byte-order mark. If "?>" begins at 38,
                // the first 40 characters go. If "?>" is absent, IndexOf gives -1, Substring
                // throws, and the catch returns the empty document.
                int index = xmlString.Substring(0, xmlString.IndexOf("?>")).Length;
                xmlString = xmlString.Remove(0, index + 2);

                xmlResult.LoadXml(xmlString);
                return xmlResult;
            }
            catch
            {
                return xmlResult;
            }
            finally
            {
                // Runs on success and failure alike, closing whichever of the two was created.
                if (stream != null) 
                    stream.Close();
                if (writer != null) 
                    writer.Close();
            }
        }

        /// <summary>
        /// Appends the root element to document, so the document must not already have a root, or
        /// XmlDocument throws; the creation date uses the current culture's short date format.
        /// </summary>
        public System.Xml.XmlDocument ToXml(System.Xml.XmlDocument document, bool forTransfer)
        {
            XmlElement rowsElement = document.CreateElement("Transactions");
            rowsElement.SetAttribute("schemaversion", "1.0");
            rowsElement.SetAttribute("creationdate", System.DateTime.Today.ToShortDateString());
            rowsElement.SetAttribute("user", Cache.CurrentUser.ShortName);

            foreach (Transaction t in this)
            {
                rowsElement.AppendChild(t.ToXml(document, true));
            }
            document.AppendChild(rowsElement);

            return document;
        }

    } // Transactions

}
