/*
 * Extends Document with a selection flag and a file size in kilobytes, and writes the attachment
 * name of selected documents into an XML database parameter. SizeOfFile stays zero until it is set
 * or CalculateSize runs.
 */
using System;
using System.Data;
using SYMETRO.Data;

namespace SYMETRO.Entities
{
	/// <summary>
	/// Summary description for FeesDocument.
	/// </summary>
	public class FeesDocument : Document
	{
		
		private bool selected;
		/// <summary>
		/// Holds kilobytes rounded up when filled by CalculateSize.
		/// </summary>
		private double size;
		#region Fees Identification Methods

		public double SizeOfFile
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}


		public bool Selected
		{
			get
			{
				return selected;
			}
			set
			{
				selected = value;
			}
		}
		#endregion		

		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public FeesDocument()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="r"></param>
		public FeesDocument(DataRow r) : base( r )
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="links"></param>
		/// <param name="dom"></param>
		public FeesDocument(DocumentLinkedEntitys links, InformationDomainEnum dom) : base(links, dom)
		{
		}

        public FeesDocument(Document doc)
        {
            // Copies the given document's state through Assign, after the base default constructor
            // has run.
            this.Assign(doc);
        }

        #endregion

        #region Size calculation

        /// <summary>
        /// Computes the size of the document with the name LocalFilename
        /// </summary>
        public void CalculateSize()
        {
            // An empty name skips the calculation and keeps the previous size; a non-empty name
            // must name an existing file, since FileInfo.Length throws otherwise.
            if (LocalFilename != "")
            {
                System.IO.FileInfo finfo = new System.IO.FileInfo(LocalFilename);
                double size = Convert.ToDouble(finfo.Length);
                // Example: 1500 bytes gives 1.46, which is rounded up to 2; a 0-byte file gives 0.
                double size2 = size / 1024;
                this.SizeOfFile = System.Math.Ceiling(size2);
            }
        }
        #endregion

        #region XML Parameter Stuff

     
        /// <summary>
        /// Lists the one column that matches the single value appended per document.
        /// </summary>
        static readonly private string[] selectedDocumentsparamNames =
        {
        	    "attachment_name"
        };

        public void WriteXMLSelectedDocumentsSaveParameter(DatabaseXMLParameter parm)
        {
            // A document without an attachment name adds no row to the parameter.
            if (AttachmentName != "")
            {
                parm.AppendData(new object[] { AttachmentName });
            }
        }

        /// <summary>
        /// Returns the shared static array itself, so any change a caller makes to it is seen by
        /// every later caller.
        /// </summary>
        public static string[] GetXMLSelectedDocumentsColumnNames()
        {
            return selectedDocumentsparamNames;
        }
        #endregion

	}
}
