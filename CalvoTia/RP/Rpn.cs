/*
 * Converts RTF text, read from a file or passed as a string, into PDF. It loads the text into a
 * Tern instance, renders each page as a metafile and draws those pages into a Pdn document.
 * Settings made through the properties and the RpsSet... methods are stored on the Rpn instance
 * and copied onto the Tern and Pdn objects only inside DoPdf, so they must be set before a
 * conversion call. Each public conversion first passes the evaluation gate in DrawEval and
 * CheckEval, whose state is static and shared by all instances. Errors go through PrintError,
 * which either shows a message box or records the message for RpsGetLastMessage, depending on
 * RpsFlags and InServer.
 */
using CalvoTia.PD;
using CalvoTia.TE;
using System;
using System.Windows.Forms;

namespace CalvoTia.RP
{
    /// <summary>
    /// Holds per-instance conversion settings and last-message state, while evaluation and license
    /// state live in static fields shared by every instance in the process.
    /// </summary>
    public class Rpn
    {
        /// <summary>
        /// Sets the defaults: empty passwords, zero permission flags, bookmarks and hyperlinks on,
        /// font embedding and exact placement off. None of the page overrides are armed, so
        /// SetPaper leaves the document's own layout alone until an RpsSet... call is made. Author,
        /// Title and the other header strings stay null.
        /// </summary>
        public Rpn()
        {
            PropProducer = "Northwind Software, Inc.";
            PropMacCompatible = false;
            PropOwnerPassword = "";
            PropUserPassword = "";
            PropPermFlags = 0;
            PropBookmark = true;
            PropHyperlink = true;
            PropEmbedFonts = false;
            PropExactTextPlacement = false;
            PaperSet = OrientSet = MarginSet = BrdrSet = false;
            InServer = false;
            WebDir = "";
        }

        /// <summary>
        /// Bits for RpsSetFlags; RPFLAG_RETURN_MSG_ID makes PrintError and DrawEval record messages
        /// instead of showing dialogs.
        /// </summary>
        public const int RPFLAG_RETURN_MSG_ID = 0x00000001;
        public const int RPFLAG_FIRST_MSG_ONLY = 0x00000002;

        /// <summary>
        /// Values for PermFlags, which DoPdf passes to Pdn unchanged; the three do not overlap, so
        /// they combine with |, e.g. PERM_PRINT | PERM_COPY gives 0x14, and PERM_MOD alone spans
        /// two bits (0x08 and 0x20).
        /// </summary>
        public const int PERM_PRINT = 0x0000004;
        public const int PERM_MOD = 0x0000028;
        public const int PERM_COPY = 0x0000010;

        //   Border types
        //
        public const int BRDRTYPE_SINGLE = 0;
        public const int BRDRTYPE_DBL = 1;
        public const int BRDRTYPE_TRIPLE = 2;
        public const int BRDRTYPE_SHADOW = 3;
        public const int BRDRTYPE_THICK_THIN = 4;
        public const int BRDRTYPE_THICK_THIN_THICK = 5;
        public const int BRDRTYPE_THIN_THICK = 6;
        public const int BRDRTYPE_THIN_THICK_THIN = 7;
        public const int BRDRTYPE_NONE = 8;
        /// <summary>
        /// BRDRTYPE_LAST equals BRDRTYPE_NONE, so the defined types run from 0 through 8;
        /// RpsSetPageBorder stores its type argument without checking it against this range.
        /// </summary>
        public const int BRDRTYPE_LAST = 8;

        //   Message IDs
        //
        public const int MSG_FILE_NOT_FOUND = 1;
        /// <summary>
        /// These IDs are recorded in RpsLastMsg by PrintError and DrawEval; RpsResetLastMessage
        /// sets it back to 0, which none of them use, so 0 means no message since the reset.
        /// </summary>
        public const int MSG_NO_EDITOR_INSTANCE = 2;
        public const int MSG_READ_ERROR = 3;
        public const int MSG_WRITE_ERROR = 4;
        public const int MSG_MEMORY_LOCK = 5;
        public const int MSG_NO_FILE_SIGNATURE = 6;
        public const int MSG_BAD_RTF_FILE = 7;
        public const int MSG_BAD_HTML_FILE = 8;
        public const int MSG_EXPIRED = 9;
        public const int MSG_CONVERSION = 10;
        public const int MSG_OTHER = 99;

        //------------------------------------------------
        //  Properties
        //------------------------------------------------
        [System.ComponentModel.Category("Document Header"),
         System.ComponentModel.Description("Author")]
        public String Author
        {
            // The header strings are held in the Prop... fields and copied to the Pdn object by
            // DoPdf when a conversion runs, so a change affects only conversions started after it.
            get { return PropAuthor; }
            set { PropAuthor = value; }
        }
        [System.ComponentModel.Category("Document Header"),
         System.ComponentModel.Description("Title")]
        public String Title
        {
            get { return PropTitle; }
            set { PropTitle = value; }
        }
        [System.ComponentModel.Category("Document Header"),
         System.ComponentModel.Description("Producer")]
        public String Producer
        {
            get { return PropProducer; }
            set { PropProducer = value; }
        }
        [System.ComponentModel.Category("Document Header"),
         System.ComponentModel.Description("Subject")]
        public String Subject
        {
            get { return PropSubject; }
            set { PropSubject = value; }
        }
        [System.ComponentModel.Category("Document Header"),
         System.ComponentModel.Description("Keywords")]
        public String Keywords
        {
            get { return PropKeywords; }
            set { PropKeywords = value; }
        }
        [System.ComponentModel.Category("Document Header"),
         System.ComponentModel.Description("Creation Date")]
        public String CreDate
        {
            // Passed to Pdn as a string with no parsing or format check in this class.
            get { return PropCreDate; }
            set { PropCreDate = value; }
        }
        [System.ComponentModel.Category("Document Header"),
         System.ComponentModel.Description("Modification Date")]
        public String ModDate
        {
            get { return PropModDate; }
            set { PropModDate = value; }
        }
        [System.ComponentModel.Category("Security"),
         System.ComponentModel.Description("Permission flags")]
        public Int32 PermFlags
        {
            // A combination of PERM_... bits; 0, the constructor default, is passed through as is.
            get { return PropPermFlags; }
            set { PropPermFlags = value; }
        }
        [System.ComponentModel.Category("Security"),
         System.ComponentModel.Description("Permission flags")]
        public String UserPassword
        {
            // Both passwords default to empty strings and are handed to Pdn together with
            // PermFlags in DoPdf.
            get { return PropUserPassword; }
            set { PropUserPassword = value; }
        }
        [System.ComponentModel.Category("Security"),
         System.ComponentModel.Description("Permission flags")]
        public String OwnerPassword
        {
            get { return PropOwnerPassword; }
            set { PropOwnerPassword = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Compress text in PDF file")]
        public Boolean CompressText
        {
            // Not set by the constructor, so it starts false.
            get { return PropCompressText; }
            set { PropCompressText = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Embed Fonts")]
        public Boolean EmbedFonts
        {
            get { return PropEmbedFonts; }
            set { PropEmbedFonts = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Exact text placement")]
        public bool ExactTextPlacement
        {
            get { return PropExactTextPlacement; }
            set { PropExactTextPlacement = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Create bookmarks")]
        public Boolean Bookmark
        {
            get { return PropBookmark; }
            set { PropBookmark = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Create hyperlinks")]
        public Boolean Hyperlink
        {
            get { return PropHyperlink; }
            set { PropHyperlink = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Produce Mac compatible PDF File.")]
        public Boolean MacCompatible
        {
            get { return PropMacCompatible; }
            set { PropMacCompatible = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Control to be hosted inside IE")]
        public bool InWebPage
        {
            // Backed by the static InIE, so setting it on any instance changes it for all
            // instances. When true, CheckEval neither reads the key file nor touches the registry,
            // and reports evaluation mode unless a matching key was supplied.
            get { return InIE; }
            set { InIE = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Control to be hosted in a server app")]
        public bool InWebServer
        {
            // When true, PrintError and DrawEval record messages instead of opening message boxes;
            // InitConversion sets Tern's own InServer to true regardless of this value.
            get { return InServer; }
            set { InServer = value; }
        }
        [System.ComponentModel.Category("Operating Mode"),
         System.ComponentModel.Description("Web folder where the html pictures should be saved")]
        public String WebFolder
        {
            // Handed to Tern through TerSetWebFolder inside InitConversion, so it must be set
            // before a conversion call.
            get { return WebDir; }
            set { WebDir = value; }
        }

        //----------------------------------------------------------
        //----------------------------------------------------------
        public bool RpsConvertFile(String InFile, String OutFile)
        {
            // Returns true only when the PDF was written to OutFile; every failure path returns
            // the false that PrintError yields, after that call has recorded or shown the message.
            bool FileCreated = false;

            // DrawEval returns false only once the evaluation has expired, and it shows or records
            // its own notice, so this path adds no message of its own.
            if (!DrawEval())
                return false;

            if (!System.IO.File.Exists(InFile))
                return PrintError(MSG_FILE_NOT_FOUND, "Input File Not Found!", "RpsConvertFile");
            String sign;
            // The first five characters must match the RTF signature; a file shorter than five
            // characters fails here rather than at the signature comparison.
            if (!ReadFileSignature(InFile, out sign))
                return PrintError(MSG_NO_FILE_SIGNATURE, "Error reading file signature", null);
            String OutPdf;
            Tern tern;
            Pdn pdn;
            // InitConversion builds a fresh Tern and Pdn for each call and always returns true.
            if (!InitConversion(out tern, out pdn))
                return false;
            if (sign == "{\\rtf")
            {
                if (!tern.ReadTerFile(InFile))
                    return PrintError(MSG_READ_ERROR, "Error reading input file", null);
                // FileCreated is set before DoPdf, but a DoPdf failure returns through PrintError,
                // so true comes back only after DoPdf succeeds.
                FileCreated = true;
                if (!DoPdf(tern, pdn, OutFile, out OutPdf))
                    return PrintError(MSG_CONVERSION, "File conversion error", null);
                tern.Dispose();
            }
            else
                return PrintError(MSG_BAD_RTF_FILE, "Input file is not an RTF file", null);

            return FileCreated;
        }

        /// <summary>
        /// Returns the PDF content as a string, or null on any failure. Passing an empty OutFile
        /// makes DoPdf end the document with the PdcEndDoc overload that hands the output back in
        /// OutPdf.
        /// </summary>
        public String RpsConvertBuffer(String InData)
        {
            String sign, OutPdf = null;
            if (!DrawEval())
                return null;

            // A string shorter than five characters becomes the whole signature, which cannot
            // equal the five-character RTF signature, so it is rejected as not RTF; e.g. "{\rt"
            // fails the comparison.
            if (InData.Length < 5)
                sign = InData;
            else
                sign = InData.Substring(0, 5);

            Tern tern;
            Pdn pdn;
            if (!InitConversion(out tern, out pdn))
                return null;
            if (sign == "{\\rtf")
            {
                if (!tern.SetTerBuffer(InData, ""))
                {
                    PrintError(MSG_READ_ERROR, "Error reading input file", null);
                    return null;
                }
                if (!DoPdf(tern, pdn, "", out OutPdf))
                {
                    PrintError(MSG_CONVERSION, "File conversion error", null);
                    return null;
                }
                tern.Dispose();
            }
            else
            {
                PrintError(MSG_BAD_RTF_FILE, "Input string is not an RTF string", null);
                return null;
            }

            return OutPdf;
        }

        /// <summary>
        /// Stores the border values and arms BrdrSet; nothing reaches the document until SetPaper
        /// runs inside DoPdf. The values stay armed for every later conversion by this instance,
        /// because no method here clears the ...Set flags.
        /// </summary>
        public bool RpsSetPageBorder(int type, int width, int space, System.Drawing.Color color)
        {
            BrdrSet = true;
            BrdrType = type;
            BrdrWidth = width;
            BrdrSpace = space;
            BrdrColor = color;
            return true;
        }
        /// <summary>
        /// Follows the same deferred pattern as RpsSetPageBorder; SetPaper later passes kind, width
        /// and height to TerSetSectPageSize with a section argument of -1.
        /// </summary>
        public bool RpsSetPaperSize(System.Drawing.Printing.PaperKind kind, int width, int height)
        {
            PaperSet = true;
            PprKind = kind;
            PaperWidth = width;
            PaperHeight = height;
            return true;
        }
        /// <summary>
        /// Deferred like the other page setters; SetPaper applies it after the paper size and
        /// before the margins.
        /// </summary>
        public bool RpsSetPaperOrient(bool IsPortrait)
        {
            OrientSet = true;
            PaperIsPortrait = IsPortrait;
            return true;
        }
        /// <summary>
        /// Keeps only the low 8 bits of each UTF-16 char, giving one byte per char. Chars at or
        /// below U+00FF convert without loss (U+00E9 becomes 0xE9), while U+20AC would become 0xAC.
        /// Returns null for null and an empty array for an empty string.
        /// </summary>
        public byte[] RpsStrToBytes(String str)
        {
            byte[] bytes;
            int ni, nc;

            if (str == null)
                return null;

            nc = str.Length;
            bytes = new byte[nc];
            for (ni = 0; ni < nc; ni++)
                bytes[ni] = (byte)str[ni];

            return bytes;
        }
        /// <summary>
        /// Uses the same one-byte-per-char conversion as RpsStrToBytes and creates or overwrites
        /// the file. Returns false if opening or writing throws, with no message recorded.
        /// </summary>
        public bool RpsWriteToFile(String file, String PdfString)
        {
            bool ret = false;
            byte[] bytes;
            int ni, nc;

            nc = PdfString.Length;
            bytes = new byte[nc];
            for (ni = 0; ni < nc; ni++)
                bytes[ni] = (byte)PdfString[ni];

            System.IO.FileStream OutStream = null;
            System.IO.BinaryWriter BW = null;
            try
            {
                OutStream = new System.IO.FileStream(file, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                if ((BW = new System.IO.BinaryWriter(OutStream)) != null)
                {
                    BW.Write(bytes);
                    BW.Close();
                    ret = true;
                }
            }
            catch (Exception)
            {
            }


            return ret;
        }
        /// <summary>
        /// Deferred like the other page setters; the four values are passed to TerSetMargin in
        /// left, right, top, bottom order.
        /// </summary>
        public bool RpsSetPageMargin(int left, int right, int top, int bot)
        {
            MarginSet = true;
            MargLeft = left;
            MargRight = right;
            MargTop = top;
            MargBot = bot;
            return true;
        }
        /// <summary>
        /// Applies only the settings whose ...Set flag is armed, in the order size, orientation,
        /// margins, border, and always returns true.
        /// </summary>
        internal bool SetPaper(Tern tern)
        {
            if (PaperSet)
                tern.TerSetSectPageSize(-1, PprKind, PaperWidth, PaperHeight, false);
            if (OrientSet)
                tern.TerSetSectOrient(PaperIsPortrait, false);
            if (MarginSet)
                tern.TerSetMargin(MargLeft, MargRight, MargTop, MargBot, false);
            if (BrdrSet)
                tern.TerSetSectBorder(-1, BrdrType, BrdrWidth, BrdrSpace, BrdrColor, false);

            return true;
        }
        /// <summary>
        /// SetPaper is called before the page count is first read and before PdcStartDoc, so every
        /// page is rendered with the overrides in place.
        /// </summary>
        internal bool DoPdf(Tern tern, Pdn pdn, String OutFile, out String OutPdf)
        {
            int npg, ni;
            bool ret = false;

            SetPaper(tern);
            OutPdf = "";
            // Every header, mode and security setting is copied onto pdn here, once per
            // conversion.
            pdn.Author = PropAuthor;
            pdn.Title = PropTitle;
            pdn.Producer = PropProducer;
            pdn.Subject = PropSubject;
            pdn.Keywords = PropKeywords;
            pdn.CreDate = PropCreDate;
            pdn.ModDate = PropModDate;
            pdn.CompressText = PropCompressText;
            pdn.EmbedFonts = PropEmbedFonts;
            pdn.ExactTextPlacement = PropExactTextPlacement;
            pdn.Bookmark = PropBookmark;
            pdn.Hyperlink = PropHyperlink;
            pdn.MacCompatible = PropMacCompatible;
            pdn.PermFlags = PropPermFlags;
            pdn.UserPassword = PropUserPassword;
            pdn.OwnerPassword = PropOwnerPassword;
            pdn.InWebServer = InServer;

            // npg is re-read from TerGetParam(5) after every page rather than fixed up front, so
            // the loop runs on if that count grows while pages are rendered and stops sooner if it
            // shrinks.
            npg = tern.TerGetParam(5);
            pdn.PdcStartDoc(OutFile);
            // Print preview is switched on only around the page loop and switched off again before
            // the document is finished.
            tern.TerSetPrintPreview(true);
            for (ni = 0; ni < npg; ni++, npg = tern.TerGetParam(5))
            {
                // Each page is started with the xs and ys that Tern reports for that page index,
                // so the pages need not share one size.
                tern.TerGetPageOrientEx(ni, out int xs, out int ys);
                pdn.PdcStartPage(xs, ys);
                pdn.PdcDrawMetafile(tern.TerPageMetafilePdf(ni), 300, 300);
                pdn.PdcEndPage();
            }
            tern.TerSetPrintPreview(false);
            // A non-empty OutFile sends the PDF to that file and leaves OutPdf empty; an empty one
            // selects the PdcEndDoc overload that returns the content in OutPdf, which is how
            // RpsConvertBuffer gets its result.
            if (OutFile.Length > 0)
                ret = pdn.PdcEndDoc();
            else
                ret = pdn.PdcEndDoc(out OutPdf);
            // Clears Tern's modified state once output is done.
            tern.TerSetModify(false);
            return ret;
        }
        //----------------------------------------------------------
        public int RpsGetLastMessage(out String message, out String DebugMsg)
        {
            // Returns the last MSG_... id. The text and debug strings are filled only when
            // PrintError recorded the message instead of displaying it, so after a message box
            // they can still hold an older message.
            message = RpsLastMsgText;
            DebugMsg = RpsLastDebugMsg;
            return RpsLastMsg;
        }
        public bool RpsResetLastMessage()
        {
            RpsLastMsg = 0;
            RpsLastDebugMsg = "";
            RpsLastMsgText = "";
            return true;
        }
        public int RpsSetFlags(bool set, int flags)
        {
            // E.g. with RpsFlags at 0, RpsSetFlags(true, RPFLAG_RETURN_MSG_ID) returns 1, and a
            // following RpsSetFlags(false, 1) returns 0 through ResetUintFlag.
            if (set)
                RpsFlags |= flags;
            else
                ResetUintFlag(ref RpsFlags, flags);
            return RpsFlags;
        }
        public String RpsFileToStr(String file)
        {
            System.IO.StreamReader InStream = null;

            // Returns an empty string for an empty name or a missing file, so callers cannot tell
            // those cases from an empty file; StreamReader's default encoding detection applies to
            // the read.
            if (file.Length == 0)
                return "";
            else if (!System.IO.File.Exists(file))
                return "";
            else if ((InStream = new System.IO.StreamReader(file)) == null)
                return "";
            String All;
            All = InStream.ReadToEnd();
            InStream.Close();
            return All;
        }
        //----------------------------------------------------------
        // internal
        //----------------------------------------------------------
        internal bool InitConversion(out Tern tern, out Pdn pdn)
        {

            // The Tern license key is set on the class before the instance is created; the fixed
            // width, windowless mode and flag bits then configure that instance for conversion.
            Tern.TerSetLicenseKey(TernKey);
            tern = new Tern();
            tern.Width = 576;
            tern.UseWindow = false;
            tern.TerSetFlags(true, 0x00100004);
            tern.TerSetFlags2(true, 0x00000800);
            tern.TerSetFlags5(true, 0x48000000);
            tern.InServer = true;
            tern.TerSetWebFolder(WebDir);

            // Each call creates a new Pdn, so no document state carries over between conversions.
            pdn = new Pdn();
            pdn.LicenseKey = PdnKey;

            return true;
        }
        internal bool ReadFileSignature(String InpFile, out String pSign)
        {

            // Reads exactly five characters through a StreamReader, so a leading byte-order mark
            // is consumed by the decoder rather than counted. Returns false for a missing file or
            // when fewer than five characters come back.
            int n = 5;
            char[] buf = new char[n];
            pSign = "";

            if (!System.IO.File.Exists(InpFile))
                return false;
            System.IO.StreamReader InStream = null;
            if ((InStream = new System.IO.StreamReader(InpFile)) != null)
            {
                if (n != InStream.Read(buf, 0, n))
                {
                    InStream.Close();
                    return false;
                }
                pSign = new String(buf, 0, n);
                InStream.Close();
                return true;
            }

            return false;
        }
        internal bool PrintError(int MsgId, String msg, String DebugMsg)
        {
            // Always returns false, so callers can write return PrintError(...). With
            // RPFLAG_RETURN_MSG_ID set or InServer true, the message is stored for
            // RpsGetLastMessage; otherwise it is shown in a message box with DebugMsg as the
            // caption. RpsLastMsg is updated in both cases.
            bool ret = false;

            if (((RpsFlags & RPFLAG_RETURN_MSG_ID) != 0) || InServer)
                ret = true;

            RpsLastMsg = MsgId;

            if (ret)
            {
                RpsLastDebugMsg = DebugMsg;
                RpsLastMsgText = msg;
            }
            else
                MessageBox.Show(msg, DebugMsg, MessageBoxButtons.OK);

            return false;
        }

        /// <summary>
        /// Joins the arguments with single spaces and writes "null object" for nulls, e.g. ("a",
        /// null, 3) gives "a null object 3". The result goes to the debug window, not the log file.
        /// </summary>
        public bool OurPrintf(params Object[] msg)
        {
            String str = "";
            foreach (Object obj in msg)
            {
                if (str.Length > 0)
                    str += " ";
                if (obj != null)
                    str += obj.ToString();
                else
                    str += "null object";
            }
            return OurPrintf(str, false);
        }
        /// <summary>
        /// Builds the text the same way as OurPrintf but appends it to the log file with a
        /// timestamp.
        /// </summary>
        public bool LogPrintf(params Object[] msg)
        {
            String str = "";
            foreach (Object obj in msg)
            {
                if (str.Length > 0)
                    str += " ";
                if (obj != null)
                    str += obj.ToString();
                else
                    str += "null object";
            }
            return OurPrintf(str, true);
        }
        /// <summary>
        /// Static version of OurPrintf for use without an instance; it also writes to the debug
        /// window.
        /// </summary>
        public static bool StcPrintf(params Object[] msg)
        {
            String str = "";
            foreach (Object obj in msg)
            {
                if (str.Length > 0)
                    str += " ";
                if (obj != null)
                    str += obj.ToString();
                else
                    str += "null object";
            }
            return OurPrintf(str, false);
        }
        /// <summary>
        /// With LogIt, the text is appended to a fixed ASCII log file as the local time, " --&gt; "
        /// and the message; any non-ASCII char is written as '?'. False is returned only when that
        /// file cannot be opened. Otherwise the text goes to a window of class DBWin if one exists,
        /// or to a message box.
        /// </summary>
        private static unsafe bool OurPrintf(Object msg, bool LogIt)
        {
            String str;
            IntPtr wdw;
            String LogFile = "c:\\temp\\rpn.log";

            str = msg.ToString();

            // log into a text file
            //
            if (LogIt)
            {
                System.IO.StreamWriter LogIo = null;
                try
                {
                    LogIo = new System.IO.StreamWriter(LogFile, true, System.Text.Encoding.ASCII);
                }
                catch (Exception)
                {
                    return false;
                }
                DateTime now;
                String timeStr;

                now = DateTime.Now;
                timeStr = now.ToString();
                LogIo.Write(timeStr);
                LogIo.Write(" --> ");
                LogIo.WriteLine(str);
                LogIo.Close();
            }


            // otherwise output to the Windows debug window
            //
            else
            {
                wdw = Win32.FindWindow("DBWin", null);
                if (wdw != IntPtr.Zero)
                {
                    // The first child of DBWin is treated as an edit control. The selection is
                    // moved to position 32767, which is the end for text up to that length, the
                    // message replaces it, and the caret is scrolled into view. If there is no
                    // child window, nothing is shown and true is still returned.
                    wdw = Win32.GetWindow(wdw, Win32.GW_CHILD);
                    if (wdw != IntPtr.Zero)
                    {
                        int ni, nc;
                        bool InTab = false;

                        // ni stops at the first control character or at the string length. Below
                        // 32, the line ending is sent as a separate insert; otherwise it is
                        // appended to the text. E.g. "abc" (ni 3) takes two inserts, and a
                        // 40-character plain string (ni 40) takes one. Either way the output ends
                        // with CR LF.
                        nc = str.Length;
                        for (ni = 0; ni < nc; ni++)
                        {
                            if (str[ni] < ' ')
                                break;
                        }
                        if (ni < 32)
                            InTab = true;

                        if (!InTab)
                            str += "\r\n";
                        Win32.SendMessage(wdw, Win32.EM_SETSEL, (IntPtr)32767, (IntPtr)32767);
                        Win32.SendMessage(wdw, Win32.EM_REPLACESEL, (IntPtr)0, str);
                        Win32.SendMessage(wdw, Win32.EM_SCROLLCARET, (IntPtr)0, (IntPtr)0);
                        if (InTab)
                        {
                            str = "\r\n";
                            Win32.SendMessage(wdw, Win32.EM_SETSEL, (IntPtr)32767, (IntPtr)32767);
                            Win32.SendMessage(wdw, Win32.EM_REPLACESEL, (IntPtr)0, str);
                            Win32.SendMessage(wdw, Win32.EM_SCROLLCARET, (IntPtr)0, (IntPtr)0);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(str, "", MessageBoxButtons.OK);
                }
            }
            return true;
        }


        /// <summary>
        /// P/Invoke declarations for user32; the constants are the standard Windows values for
        /// GetWindow's first-child command and for the edit-control select, scroll-caret and
        /// replace-selection messages.
        /// </summary>
        internal class Win32
        {
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern IntPtr FindWindow(string ClsName,
                string WinName);

            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindow", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
            internal static extern IntPtr GetWindow(IntPtr hWnd,
                int cmd);

            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern bool SendMessage(IntPtr hWnd,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int Msg,
                IntPtr wParam, IntPtr lParam);
            /// <summary>
            /// This overload marshals lParam as a pointer to the string's text, which EM_REPLACESEL
            /// needs.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            internal static extern bool SendMessage(IntPtr hWnd,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] int Msg,
                IntPtr wParam, String lParam);

            internal const int GW_CHILD = 5;
            internal const int EM_SETSEL = 177;
            internal const int EM_SCROLLCARET = 183;
            internal const int EM_REPLACESEL = 194;
        }
        /// <summary>
        /// Clears the given bits in place and returns the new value, e.g. flags 3 with flag 1
        /// leaves 2.
        /// </summary>
        internal int ResetUintFlag(ref int flags, int flag) => flags &= ~flag;
        /// <summary>
        /// Returns true once a matching key has cleared the static eval flag; otherwise it returns
        /// false after refreshing the evaluation day counters. When no key is supplied and InIE is
        /// false, a key is read from a fixed file path if that file exists, and cut to the length
        /// of LicenseKey.
        /// </summary>
        internal static bool CheckEval(bool KeyProvided, String key)
        {
            if (!eval)
                return true;

            if (!KeyProvided)
            {
                // when this file exists, its a magical license
                //
                if (!InIE)
                {
                    String file = @"k:\rpn\key.txt";
                    System.IO.StreamReader InStream = null;
                    if (System.IO.File.Exists(file))
                    {
                        if ((InStream = new System.IO.StreamReader(file)) != null)
                        {
                            key = InStream.ReadToEnd();
                            InStream.Close();
                            if (key.Length > LicenseKey.Length)
                                key = key.Substring(0, LicenseKey.Length);
                        }
                    }
                }
            }

            // the license key
            //
            if (key.Length == LicenseKey.Length)
            {
                // Only characters 0-3, 5-9 and 11-15 are compared, so characters 4 and 10 may
                // differ. A match clears eval and expired for the whole process.
                if (key.Substring(0, 4) == LicenseKey.Substring(0, 4) &&
                    key.Substring(5, 5) == LicenseKey.Substring(5, 5) &&
                    key.Substring(11, 5) == LicenseKey.Substring(11, 5))
                {
                    eval = false;
                    expired = false;
                    return true;
                }
            }

            // Inside a web page no registry state is kept, so evaluation mode is reported without
            // updating the day counters.
            if (InIE)
                return false;

            String eKey = "Software\\CalvoTia\\Rpn\\Eval";
            Microsoft.Win32.RegistryKey key1 = Microsoft.Win32.Registry.CurrentUser;
            Microsoft.Win32.RegistryKey key2 = null;
            Object Val = null;
            DateTime now;

            now = DateTime.Now;
            try
            {
                // The first-use time is stored as DateTime ticks under the value Date in a
                // per-user registry key. If the key or value is missing, a new key is written with
                // today's ticks. If a value exists but cannot be parsed, now stays at the current
                // time, which gives 0 days used.
                key2 = key1.OpenSubKey(eKey, true);
                Val = key2.GetValue("Date");
                now = new DateTime(Convert.ToInt64(Val.ToString()));
            }
            catch (Exception)
            {
            }
            if (key2 == null || Val == null)
            {
                key2 = key1.CreateSubKey(eKey);
                now = DateTime.Today;
                key2.SetValue("Date", now.Ticks);
            }
            key2.Close();
            // E.g. a stored date four days before today gives EvalDaysUsed 4 and EvalDaysRemaining
            // 11; expired becomes true from day 15 on, when the remaining count reaches 0.
            EvalDaysUsed = (DateTime.Today - now).Days;
            EvalDaysRemaining = 15 - EvalDaysUsed;
            expired = (EvalDaysRemaining <= 0);
            return false;
        }
        /// <summary>
        /// Validates key through CheckEval, which on a match clears the static eval flag for every
        /// instance; otherwise it shows a message box and returns false.
        /// </summary>
        public static bool RpsSetLicenseKey(String key)
        {
            Rpn.CheckEval(true, key);
            if (eval)
                MessageBox.Show("Invalid Product License Key!");
            return !eval;
        }
        /// <summary>
        /// Returns true with no notice once the product is licensed. In evaluation mode, EvalCount
        /// starts at 5, so the first call makes it 6, shows the notice and resets it to 0; the next
        /// two calls reach 1 and 2 and pass; the third reaches 3 and shows the notice again. Once
        /// expired, every call shows the notice and returns false.
        /// </summary>
        internal bool DrawEval()
        {
            String str, ExpMsg = "";
            if (CheckEval(false, ""))
                return true;

            if (!eval)
                return true;

            EvalCount++;
            if (EvalCount < 3 && !expired)
                return true;
            EvalCount = 0;

            str = "";
            str += "Please visit our web site: www.calvotia.example to purchase the product.\n";
            str += "\n";
            str += "If you have already purchased a license for HTML - RTF Converter, v2, please set the license \n";
            str += "using the RpsSetLicenseKey method.  Your license key is available in a \n";
            str += "distribution file called key.txt.";
            str += "\n";
            str += "\n";
            str += "\n";
            str += "Thank you.";

            // An EvalDaysRemaining of 1 is shown as expiring today; any other value is shown as a
            // count.
            if (EvalDaysRemaining == 1)
                ExpMsg = "EVALUATION EXPIRING TODAY!";
            else
                ExpMsg = "EVALUATION DAYS REMAINING: " + EvalDaysRemaining.ToString();

            // When messages are returned instead of shown, only expiry is recorded, as
            // MSG_EXPIRED, and a notice for a running evaluation is dropped.
            if (True(RpsFlags & RPFLAG_RETURN_MSG_ID) || InServer)
            {
                if (expired)
                {
                    RpsLastMsg = MSG_EXPIRED;
                    RpsLastMsgText = "EVALUATION EXPIRED!";
                }
            }
            else
                MessageBox.Show(str, expired ? "EVALUATION EXPIRED!" : ExpMsg, MessageBoxButtons.OK);
            return !expired;
        }
        internal bool True(int val) => val != 0;
        internal bool False(int val) => val == 0;
        /// <summary>
        /// Computes x*y/z in 64 bits and rounds up when the remainder is at least half of z. E.g.
        /// 10, 3, 4 gives 30/4 = 7 with remainder 2, and 2 &gt;= 2 makes the result 8.
        /// </summary>
        internal int MulDiv(int x, int y, int z)
        {
            long result, remainder;
            long prod = (long)x * (long)y;
            result = prod / z;
            remainder = prod % z;

            if (remainder >= (z >> 1))
                result++;
            return (int)result;
        }
        /// <summary>
        /// License strings shared by all instances; CheckEval compares keys against LicenseKey, and
        /// InitConversion hands the other two to Tern and Pdn.
        /// </summary>
        internal static String LicenseKey = "<RPN-LICENSE-KEY>";
        internal static String TernKey = "<TER-LICENSE-KEY>";
        internal static String PdnKey = "<PDN-LICENSE-KEY>";
        /// <summary>
        /// Process-wide evaluation state, changed only by CheckEval.
        /// </summary>
        internal static bool eval = true;
        internal static bool expired = false;
        internal static int EvalDaysRemaining = 15;
        internal static int EvalDaysUsed = 0;
        /// <summary>
        /// Starts at 5 so that the first DrawEval call in evaluation mode shows the notice.
        /// </summary>
        internal static int EvalCount = 5;

        internal static bool InIE = false;

        /// <summary>
        /// Backing fields for the properties, read at conversion time by DoPdf.
        /// </summary>
        internal String PropAuthor;
        internal String PropTitle;
        internal String PropProducer;
        internal String PropSubject;
        internal String PropKeywords;
        internal String PropCreDate;
        internal String PropModDate;
        internal bool PropCompressText;
        internal bool PropEmbedFonts;
        internal bool PropExactTextPlacement;
        internal bool PropBookmark;
        internal bool PropHyperlink;
        internal bool PropMacCompatible;
        internal int PropPermFlags;
        internal String PropUserPassword;
        internal String PropOwnerPassword;

        //--------------------
        internal int RpsFlags = 0;
        /// <summary>
        /// Last-message state returned by RpsGetLastMessage and cleared by RpsResetLastMessage.
        /// </summary>
        internal int RpsLastMsg = 0;
        internal String RpsLastMsgText = "";
        internal String RpsLastDebugMsg = "";

        internal bool InServer;
        /// <summary>
        /// Each ...Set flag arms the group of values after it for SetPaper; the constructor clears
        /// them and no method in this class clears them again.
        /// </summary>
        internal bool PaperSet;
        internal System.Drawing.Printing.PaperKind PprKind;
        internal int PaperWidth;
        internal int PaperHeight;
        internal bool OrientSet;
        internal bool PaperIsPortrait;
        internal bool MarginSet;
        internal int MargLeft;
        internal int MargRight;
        internal int MargTop;
        internal int MargBot;
        internal bool BrdrSet;
        internal int BrdrType;
        internal int BrdrWidth;
        internal int BrdrSpace;
        internal System.Drawing.Color BrdrColor;
        internal String WebDir = "";
    }
}
