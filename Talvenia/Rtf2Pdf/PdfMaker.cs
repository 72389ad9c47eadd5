using System;
using System.Text;
using System.IO;
using System.Data;
using CalvoTia.RP;
using Talvenia.General;
using System.ComponentModel;

namespace Talvenia.Rtf2Pdf
{
    public class PdfMaker
    {
        private string inFile;
        private string tempDoc;
        private string outFile;
        public string dbugString = "";
        private DataSet wildcardDS = new DataSet();
        private Rpn rpn;

        /// <summary>
        /// The default constructor
        /// </summary>
        public PdfMaker()
        {
            Rpn.RpsSetLicenseKey("XXXXX-XXXXX-XXXXX");
            rpn = new Rpn();
        }

        /// <summary>
        /// Can be used to do conversion in one home
        /// </summary>
        /// <param name="InFile">The file name of the RTF to convert to PDF</param>
        /// <param name="OutFile">The file name of the output PDF</param>
        /// <param name="WildcardFile">The name of the XML file containing the reference and values to plug into the wildcard fields</param>
        public PdfMaker(string InFile, string OutFile, string WildcardFile)
        {
            Rpn.RpsSetLicenseKey("XXXXX-XXXXX-XXXXX");
            rpn = new Rpn();
            RTFTemplate = InFile;
            PDFOutFile = OutFile;
            if (WildcardFile != "")
            {
                try
                {
                    // A missing or unreadable XML file is only logged, leaving the data set
                    // without a "wildcards" table.
                    WildcardDataset.ReadXml(WildcardFile);
                }
                catch (Exception e)
                {
                    ErrorHandling.fWriteErrorLog(e.ToString(),null);
                }
            }
        }

        // This is like the above but uses the dataset method for wildcards
        public PdfMaker(string InFile, string OutFile, DataSet WildcardDS)
        {
            Rpn.RpsSetLicenseKey("XXXXX-XXXXX-XXXXX");
            rpn = new Rpn();
            RTFTemplate = InFile;
            PDFOutFile = OutFile;
            WildcardDataset = WildcardDS;
        }

        public string RTFTemplate
        {
            get
            {
                return inFile;
            }
            set
            {
                inFile = value;
            }
        }

        public string PDFOutFile
        {
            get
            {
                return outFile;
            }
            set
            {
                outFile = value;
                // The temporary filled RTF always sits beside the PDF, e.g. "order.pdf" gives
                // "order.pdf.tmp", so setting the output path also moves the temp file.
                tempDoc = value + ".tmp";
            }
        }

        public DataSet WildcardDataset
        {
            get
            {
                return wildcardDS;
            }
            set
            {
                wildcardDS = value;
            }
        }

        /// <summary>
        /// This method opens the RTF file, does a wildcard find and replace on information in the DataSet and outputs a modified RTF file for conversion to PDF.
        /// The PDF is then created
        /// </summary>
        /// <returns>The name of the PDF file created.</returns>
        public string CreatePDFFromTemplate()
        {
            return CreatePDFFromTemplate(false);
        }

        /// <summary>
        /// This method opens the RTF file, does a wildcard find and replace on information in the DataSet and outputs a modified RTF file for conversion to PDF.
        /// The PDF is then created
        /// </summary>
        /// <returns>The name of the PDF file created.</returns>
        public string CreatePDFFromTemplate(bool openFileWhenCompleted)
        {
            bool successful = false;
            StreamReader r = File.OpenText(RTFTemplate);
            // Encoding.Default writes with the system ANSI code page, which keeps the RTF's
            // single-byte characters as read.
            StreamWriter w = new StreamWriter(tempDoc,false,Encoding.Default);

            string[ , ] wildCards = DataSet2Array(wildcardDS);
            string nl;
            while((nl = r.ReadLine()) != null){
                // Lines without a "$" are copied unchanged, so every placeholder is expected to
                // contain "$"; a placeholder split across two RTF lines is never matched.
                if(nl.IndexOf("$") >= 0){
                    // wildCards.Length counts both columns, so Length/2 is the row count; e.g. 3
                    // wildcards give Length 6 and 3 iterations.
                    for(int i = 0; i < wildCards.Length/2; i++){
                        // Replacements run in table order on the already-replaced line, so a value
                        // that contains another wildcard's reference is replaced again by a later
                        // row.
                        nl = nl.Replace(wildCards[i, 0], wildCards[i, 1]);
                    }
                }
                w.WriteLine(nl);
            }
            r.Close();
            w.Close();

            rpn.RpsSetPaperSize(System.Drawing.Printing.PaperKind.A4, 200, 200);

            if (File.Exists(PDFOutFile))
            {
                // Clears read-only and similar attributes so the converter can overwrite an
                // existing PDF.
                File.SetAttributes(PDFOutFile, FileAttributes.Normal);
            }

            if (File.Exists(tempDoc))
            {
                File.SetAttributes(tempDoc, FileAttributes.Normal);
            }

            successful = rpn.RpsConvertFile(tempDoc, PDFOutFile);

            // The temporary RTF is deleted whether or not the conversion succeeded.
            if (File.Exists(tempDoc))
            {
                File.Delete(tempDoc);
            }

            try
            {
                if (successful)
                {
                    if (openFileWhenCompleted)
                    {
                        // Opens the PDF with the shell's associated program; a Win32Exception here
                        // means no program is registered for PDF files.
                        System.Diagnostics.Process.Start(PDFOutFile);
                    }
                }
            }
            catch (Win32Exception)
            {
                MessageBox.ShowSimpleAlertBox("Unfortunately, Talvenia cannot locate a PDF reader to open the printable order form. Please install a PDF reader and try again.");
            }

            // The output path is returned even when the conversion failed, so callers cannot use
            // it alone to tell that a PDF exists.
            return PDFOutFile;
        }

        private string[ , ] DataSet2Array(DataSet aDataSet)
        {
            // Reads a table named "wildcards" with columns "wildcard" and "value"; with no such
            // table (no wildcard file given or read) or no rows the array is empty and the text
            // is copied unchanged.
            DataTable table = aDataSet.Tables["wildcards"];
            if (table == null) return new string[0, 2];
            string[ , ] wildCards = new string[table.Rows.Count, 2];
            // Wild cards is a two column table with the first column containing references 
            // (what will be replaced) and the second column containing values (what will be inserted)

            int loopCount = 0;
            foreach(DataRow row in table.Rows){
                wildCards[loopCount, 0] = row["wildcard"].ToString();
                wildCards[loopCount, 1] = row["value"].ToString();
                loopCount++;
            }
            return wildCards;
        }

        public string FileToStr(string file)
        {
            return rpn.RpsFileToStr(file);
        }
    }
}
