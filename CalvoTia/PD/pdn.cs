/*
 * Converts Windows enhanced metafiles (EMF) into a PDF document that is built up in memory and
 * then saved to a file or returned as bytes or a string. A document is made by calling
 * PdcStartDoc, then for each page PdcStartPage, one or more PdcDrawMetafile calls and PdcEndPage,
 * and finally PdcEndDoc. PdcDrawMetafile enumerates the metafile's records through
 * EnhMetafileProc, which writes matching PDF content operators and plays each record into a memory
 * DC, so that the pen, brush, font and world transform read back through GetMetaDC match the
 * metafile's current state. Fonts, font files, images, bookmarks and links are gathered into
 * growable tables during drawing. PdcEndDoc then writes them as objects, followed by the resource
 * dictionary, the page tree, the outline, the annotations, the encryption dictionary, the catalog,
 * the xref table and the trailer. The pPdf output, the Cur* transform fields and the 50-slot state
 * stack are shared by all of these methods.
 */
using System;
using System.IO;
using System.Runtime.InteropServices; 
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.ComponentModel;

namespace CalvoTia.PD
{
	 /// <summary>
	 /// Holds all the state for one document under construction. PdcStartDoc resets the table
	 /// counters but keeps the arrays and their Max capacities, so an instance can be reused for a
	 /// later document as long as calls for two documents are not interleaved.
	 /// </summary>
	 public class Pdn: COp 
	{
		/// <summary>
		/// Info-dictionary strings; PdcStartDoc writes each one only when it is non-null and
		/// non-empty.
		/// </summary>
		internal string PropAuthor;
		internal string PropTitle;
		internal string PropProducer;
		internal string PropSubject;
		internal string PropKeywords;
		internal string PropCreDate;
		internal string PropModDate;
		/// <summary>
		/// When true, PdcEndPage deflates each page content stream; if deflation yields no output,
		/// the stream is written uncompressed instead.
		/// </summary>
		internal bool PropCompressText = false;
		internal bool PropEmbedFonts = false;
		internal bool PropExactTextPlacement = false;
		internal bool PropBinaryHint = false;
	
		/// <summary>
		/// These two flags gate whether EnhMetafileProc collects bookmark ("TE") and link ("LN")
		/// GDI comments; PdcEndDoc also needs PropBookmark to write the outline.
		/// </summary>
		internal bool PropBookmark = true;
		internal bool PropHyperlink = true;
		internal bool PropMacCompatible;
		/// <summary>
		/// Only the bits with values 4, 8, 16 and 32 survive into PermFlagsOrg, because PdcStartDoc
		/// masks this value with 60.
		/// </summary>
		internal int PropPermFlags;
		/// <summary>
		/// Scales page size, bookmark and link coordinates as value*ZoomFactor/UNICHAR_DEF_WIDTH,
		/// so the default (equal to UNICHAR_DEF_WIDTH) leaves sizes unchanged and twice that value
		/// doubles them.
		/// </summary>
		internal int PropZoomFactor;
		internal int PropCharScale;
		/// <summary>
		/// If both passwords are empty, PdcStartDoc turns encryption off; if either is non-empty,
		/// every stream and the image palette strings are encrypted.
		/// </summary>
		internal string PropUserPassword;
		internal string PropOwnerPassword;
		internal bool InIE = false;
		internal bool InServer = false;
		/// <summary>
		/// Font table. TotalFonts is the number in use and MaxFonts the capacity; the array is
		/// allocated with one slot beyond MaxFonts and grows to 5/4 of MaxFonts, or to
		/// TotalFonts+10 when that is not larger.
		/// </summary>
		internal pc.ClsPdfFont[] font = null; 
		internal int TotalFonts = 0; 
		internal int MaxFonts = 0; 
		/// <summary>
		/// Image table that WriteImage fills, with the same growth rule as the font table; an
		/// entry's index becomes its /img name.
		/// </summary>
		internal pc.ClsPdfPict[] pict = null; 
		internal int TotalPicts = 0; 
		internal int MaxPicts = 0; 
		/// <summary>
		/// Font-file table, one entry per distinct block of font program data. Font entries refer
		/// to it through FontFileIdx.
		/// </summary>
		internal pc.ClsFontFile[] FontFile = null; 
		internal int TotalFontFiles = 0; 
		internal int MaxFontFiles = 0; 
		/// <summary>
		/// Id taken from an "FI" GDI comment, or -1 for none. Font-file entries record the ids seen
		/// with them in ExtFont so GetUnicodeFontFile can find them again; ExtExpand comes from the
		/// same comment.
		/// </summary>
		internal int ExtFontId; 
		internal int ExtExpand; 

		/// <summary>
		/// The 32-byte /O and /U strings of the encryption dictionary; enc.SetPasswordStrings fills
		/// them in PdcStartDoc.
		/// </summary>
		internal byte[] OwnerString= new byte[32];
		internal byte[] UserString = new byte[32];
		/// <summary>
		/// The 16-byte file identifier, written twice as the trailer /ID array.
		/// </summary>
		internal byte[] FileId = new byte[16];
		/// <summary>
		/// Five bytes, the 40-bit key length of the /R 2 /V 1 standard security handler that
		/// PdcEndDoc declares.
		/// </summary>
		internal byte[] EncKey = new byte [5];
		/// <summary>
		/// Written as the /P value of the encryption dictionary.
		/// </summary>
		internal uint PermFlagsOrg;
		internal bool encrypt;
		/// <summary>
		/// Object number of the encryption dictionary, or -1 when none was written.
		/// </summary>
		internal int ObjEnc;
		/// <summary>
		/// Memory DC that the metafile records are played into during PdcDrawMetafile; the GDI
		/// queries below read their state from it.
		/// </summary>
		private IntPtr hMetaDC = IntPtr.Zero;
		/// <summary>
		/// Screen DC taken in PdcStartPage and released in PdcEndPage; PdcDrawMetafile creates the
		/// memory DC and bitmap compatible with it, so it is only valid between those two calls.
		/// </summary>
		private IntPtr hRefDC;
		/// <summary>
		/// Graphics wrapped around hMetaDC; EnumerateMetafile runs through it, and GetMetaDC falls
		/// back to its HDC when hMetaDC is zero.
		/// </summary>
		private Graphics MetaGr;
		private Metafile metafile;
		/// <summary>
		/// Frees the memory DC that PdcDrawMetafile created with CreateCompatibleDC.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
		private static extern bool GdiDeleteDC(IntPtr hdc);

		/// <summary>
		/// Page size after zoom, in twentieths of a point: dividing by 20 gives PDF points, and
		/// dividing by 1440 gives inches.
		/// </summary>
		internal int PageWidth; 
		internal int PageHeight; 

		/// <summary>
		/// Window and viewport origins and extents taken from the metafile mapping records;
		/// DoWriteMatrix turns them into a scale VpExt/WinExt and a shift VpOrg-WinOrg.
		/// </summary>
		internal int WinOrgX; 
		internal int WinOrgY; 
		internal int VpOrgX; 
		internal int VpOrgY ;
		/// <summary>
		/// PdcStartPage sets these extents to the screen resolution, which gives a scale of 1;
		/// PdcDrawMetafile then sets the window extent to the metafile's logical resolution.
		/// </summary>
		internal int WinExtX; 
		internal int WinExtY; 
		internal int VpExtX; 
		internal int VpExtY ;
		/// <summary>
		/// Output being built: the object buffer, the page content, the resource stream, the object
		/// offsets, the page objects and the q/Q depth.
		/// </summary>
		internal pc.ClsPdfOut pPdf; 
		/// <summary>
		/// Object numbers of the Info dictionary, the catalog and the page tree.
		/// </summary>
		internal int ObjInfo; 
		internal int ObjRoot; 
		internal int ObjPages; 

		/// <summary>
		/// The current point that EMF MoveTo, LineTo, PolyLineTo and PolyBezier records leave
		/// behind, needed because a LineTo record carries only its end point.
		/// </summary>
		internal int MoveToX; 
		internal int MoveToY; 
		/// <summary>
		/// The scale and translation last written by DoWriteMatrix. DoWriteMatrix undoes them
		/// before it writes new ones, and PushState/PopState save and restore them along with q/Q.
		/// </summary>
		internal float CurTx; 
		internal float CurTy; 
		internal float CurSx; 
		internal float CurSy; 
		/// <summary>
		/// The metafile-level scale, saved by PdcDrawMetafile before it resets CurSx and CurSy to
		/// 1.
		/// </summary>
		internal float MetaSx; 
		internal float MetaSy; 
		/// <summary>
		/// The page matrix from PdcStartPage: scale 72/ScrRes from pixels to points, and a shift of
		/// the page height in points that moves the origin to the top edge.
		/// </summary>
		internal float PageTx; 
		internal float PageTy; 
		internal float PageSx; 
		internal float PageSy; 
	   /// <summary>
	   /// Bookmarks collected from "TE" GDI comments over the whole document and written by
	   /// WriteOutlineObj.
	   /// </summary>
	   internal pc.StrPdfBkm[] PdfBkm = null; 
		internal int TotalPdfBkms = 0; 
		internal int MaxPdfBkms = 0; 
	   /// <summary>
	   /// Links collected from "LN" GDI comments. Types 0 (URI) and 1 (internal jump) become
	   /// annotations; type 2 entries only serve as jump targets for type 1.
	   /// </summary>
	   internal pc.StrPdfHlink[] PdfLnk = null; 
		private int TotalPdfLnks = 0; 
		private int MaxPdfLnks = 0; 
		/// <summary>
		/// Index of the first link of the current page; PdcEndPage lists only links from here on in
		/// /Annots, then advances it.
		/// </summary>
		private int PageFirstLnk = 0; 
		/// <summary>
		/// Link base set by PdcSetHlinkBase; SetLinkBase prefixes relative URI links with it.
		/// </summary>
		private string LinkBase; 
	   /// <summary>
	   /// 0 outside a path, 1 after BeginPath, 2 after EndPath or CloseFigure. While it is
	   /// non-zero, WriteWorldTransform undoes the previous transform itself, because path
	   /// operators get no q/Q wrapper.
	   /// </summary>
	   internal int PathFlag; 
	   /// <summary>
	   /// Path bookkeeping. WritingPath suppresses the q/Q and paint operators so that path
	   /// segments join one PDF path; a paint or clip record ends the path.
	   /// </summary>
	   internal bool PathWritten; 
	   internal bool WritingPath; 
		internal bool PathEndWritten; 
		/// <summary>
		/// CurXm is the world transform last written to the content; PathBeginXm is a snapshot
		/// taken at BeginPath, which ResetWorldTransform returns to once the path is painted.
		/// </summary>
		internal XFORM CurXm; 
		internal XFORM PathBeginXm; 
		/// <summary>
		/// Clip rectangle from an IntersectClipRect record. PreProcess reapplies it inside each q
		/// it opens outside paths, until an ExtSelectClipRgn reset clears the flag.
		/// </summary>
		internal bool IntersectClipRect = false; 
		internal RECT ClipRect = new RECT(); 
		/// <summary>
		/// Flags that PdcSetFlags changes; PdcStartDoc resets them to pc.PdcInitFlags.
		/// </summary>
		internal int PdcFlags; 
		internal int PdcOpFlags; 
		/// <summary>
		/// Screen resolution in dots per inch, read once in PdcStartDoc and used for the page
		/// scale.
		/// </summary>
		internal int ScrResX; 
		internal int ScrResY; 
		/// <summary>
		/// Set when mapping records or PdcDrawMetafile change origins or extents; DoWriteMatrix
		/// writes a new matrix only while it is true, then clears it.
		/// </summary>
		internal bool WriteMatrix; 
		/// <summary>
		/// The metafile's logical resolution (from the PdcDrawMetafile arguments) and its device
		/// DPI (from the header).
		/// </summary>
		internal int MetaLogResY; 
		internal int MetaLogResX; 
		internal float MetaDevResX; 
		internal float MetaDevResY; 
		/// <summary>
		/// ObjContent is the current page's content stream object; ObjResource and ObjPageTable are
		/// numbers reserved in PdcStartDoc and filled by PdcEndDoc.
		/// </summary>
		internal int ObjContent; 
		internal int ObjResource; 
		internal int ObjPageTable; 
		internal bool InDrawEval;

		internal string OutFile = "";
		internal bool eval = true;
		internal bool expired = false; 
		internal int EvalDaysRemaining = 15; 
		internal int EvalDaysUsed = 0; 
		internal string LicKey = "XXXXX-XXXXX-XXXXX";
		internal int EvalCounter = 0; 
		internal bool debug = false; 
		/// <summary>
		/// Error code and text returned by PdcGetLastMessage and cleared by PdcResetLastMessage.
		/// </summary>
		internal int LastError = 0; 
		internal string LastMsgText;
		/// <summary>
		/// Count of records played in the current PdcDrawMetafile, shown by DispMetaRecType.
		/// </summary>
		internal int RecNo = 0; 
		/// <summary>
		/// Fixed stack of saved drawing state, one slot per open q; PushState stores only depths
		/// 0-49 but counts every push.
		/// </summary>
		internal pc.ClsState[] state = new pc.ClsState[50];

		/// <summary>
		/// Builds the helper objects and default settings; nothing can be drawn until PdcStartDoc
		/// creates the output.
		/// </summary>
		public Pdn()
		{
			e = this;
			CommonInit();
		}

		/// <summary>
		/// Creates the four helpers, each given this instance, and sets the default document
		/// options.
		/// </summary>
		private void CommonInit()
		{
			dfl = new CDfl(this);
			enc = new CEnc(this);
			pdo = new CPdo(this);
			misc = new CMisc(this);
			// SetRef runs only after all four helpers have been constructed, so any helper that
			// reaches another during SetRef finds it already built.
			dfl.SetRef(); enc.SetRef(); pdo.SetRef(); misc.SetRef();
			eval = true; 
			PropMacCompatible = false; 
			PropOwnerPassword = "";
			PropUserPassword = ""; 
			PropPermFlags = 0; 
			// Starting at UNICHAR_DEF_WIDTH makes the zoom ratio 1.
			PropZoomFactor = UNICHAR_DEF_WIDTH; 
			PropCharScale = 100; 
			PropBookmark = true; 
			PropHyperlink = true; 
			PropEmbedFonts = false; 
			PropExactTextPlacement = false; 
			PropBinaryHint = false; 
			LinkBase = ""; 
		}

		protected void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Plain accessors over the Prop* fields; the values are read only when PdcStartDoc writes
		/// the Info dictionary, so they must be set before that call.
		/// </summary>
		[Category("Document Header"), Description("Author")] 
		public string Author { get { return PropAuthor; } set { PropAuthor = value; } }
		[Category("Document Header"), Description("Title")] 
		public string Title { get { return PropTitle; } set { PropTitle = value; } }
		[Category("Document Header"), Description("Producer")] 
		public string Producer { get { return PropProducer; } set { PropProducer = value; } }
		[Category("Document Header"), Description("Subject")] 
		public string Subject { get { return PropSubject; } set { PropSubject = value; } }
		[Category("Document Header"), Description("Keywords")] 
		public string Keywords { get { return PropKeywords; } set { PropKeywords = value; } }
		[Category("Document Header"), Description("Creation Date")] 
		public string CreDate { get { return PropCreDate; } set { PropCreDate = value; } }
		[Category("Document Header"), Description("Modification Date")] 
		public string ModDate { get { return PropModDate; } set { PropModDate = value; } }

		/// <summary>
		/// PdcStartDoc reads this value and masks it with 60, so a change after PdcStartDoc has no
		/// effect on the current document.
		/// </summary>
		[Category("Security"), Description("Permission flags")] 
		public int PermFlags { get { return PropPermFlags; } set { PropPermFlags = value; } }
		/// <summary>
		/// Read through the property in PdcStartPage and in the GDI comment handling, so a change
		/// affects pages started afterwards.
		/// </summary>
		[Category("Security"), Description("Zoom factor (1000 equal no zoom)")] 
		public int ZoomFactor { get { return PropZoomFactor; } set { PropZoomFactor = value; } }
		[Category("Security"), Description("Character scaling percentage")] 
		public int CharScale { get { return PropCharScale; } set { PropCharScale = value; } }
		[Category("Security"), Description("Permission flags")] 
		public string UserPassword { get { return PropUserPassword; } set { PropUserPassword = value; } }
		[Category("Security"), Description("Permission flags")] 
		public string OwnerPassword { get { return PropOwnerPassword; } set { PropOwnerPassword = value; } }

		[Category("Operating Mode"), Description("Compress text in PDF file")] 
		public bool CompressText { get { return PropCompressText; } set { PropCompressText = value; } }
		[Category("Operating Mode"), Description("Embed Fonts")] 
		public bool EmbedFonts { get { return PropEmbedFonts; } set { PropEmbedFonts = value; } }
		[Category("Operating Mode"), Description("Exact text placment")] 
		public bool ExactTextPlacement { get { return PropExactTextPlacement; } set { PropExactTextPlacement = value; } }
		[Category("Operating Mode"), Description("Create bookmarks")] 
		public bool Bookmark { get { return PropBookmark; } set { PropBookmark = value; } }
		[Category("Operating Mode"), Description("Create hyperlinks")] 
		public bool Hyperlink { get { return PropHyperlink; } set { PropHyperlink = value; } }
		[Category("Operating Mode"), Description("Produce Mac compatible PDF File.")] 
		public bool MacCompatible { get { return PropMacCompatible; } set { PropMacCompatible = value; } }
		[Category("Operating Mode"), Description("Write binary hint to the pdf file.")] 
		public bool BinaryHint { get { return PropBinaryHint; } set { PropBinaryHint = value; } }
		[Category("Operating Mode"), Description("Control to be hosted inside IE")] 
		public bool InWebPage { get { return InIE; } set { InIE = value; } }
		[Category("Operating Mode"), Description("Control to be hosted in a server app")] 
		public bool InWebServer { get { return InServer; } set { InServer = value; } }
		[Category("Licensing"), Description("License Key")]
        public string LicenseKey { get { return ""; } set { SetLicenseKey(value); } }

		/// <summary>
		/// Starts a new document. It resets the counters, creates the output, decides on
		/// encryption, reads the screen DPI, writes the Info object and reserves object numbers for
		/// the resources and the page tree. It returns false if DrawEval or PdfNewDoc fails.
		/// </summary>
		public bool PdcStartDoc(string OutputFile)
		{
			IntPtr hDC;
			pc.ClsPdfOut pPdf;
			bool rc;

			// When DrawEval fails, the method returns before any state is reset or any output is
			// created.
			if(DrawEval() == false) 
			{
				rc = false; 
				goto DoEnd; 
			}

			OutFile = OutputFile; 
			// Only the counters are reset; the font, image, bookmark and link arrays keep their
			// capacity and are overwritten from index 0.
			TotalFonts = TotalPicts = TotalFontFiles = TotalPdfBkms = TotalPdfLnks = PageFirstLnk = 0;
			pPdf = this.pPdf = new pc.ClsPdfOut();
			// For example, a PermFlags value of 255 gives PermFlagsOrg 60, and a value of 4 stays
			// 4.
			PermFlagsOrg = (uint) (PropPermFlags & 60); 
			// The file id is set before the password strings are computed; PdcEndDoc writes it as
			// /ID.
			enc.SetFileId(); 
			if(PropOwnerPassword.Length>0 || PropUserPassword.Length>0)
			{
				enc.SetPasswordStrings(PropOwnerPassword,PropUserPassword); 
				encrypt = true; 
			}
			else
			{
				encrypt = false; 
			}
			// The desktop DC supplies the logical DPI; for example, at 96 DPI PdcStartPage later
			// scales by 72/96 = 0.75.
			hDC = Win32.GetDC(IntPtr.Zero);
			ScrResX = GetDeviceCaps(hDC, Win32.LOGPIXELSX); 
			ScrResY = GetDeviceCaps(hDC, Win32.LOGPIXELSY); 
			Win32.ReleaseDC(IntPtr.Zero,hDC);
			PdcFlags = pc.PdcInitFlags; 
			ExtFontId = -1; 
			ExtExpand = 0; 

			// When PdfNewDoc fails, false is returned and no Info object is written.
			if(PdfNewDoc() == false) 
			{
				rc = false; 
				goto DoEnd; 
			}
			// The Info object carries only the properties that have a value, plus the fixed
			// Creator entry.
			ObjInfo = BeginPdfObject();
			BeginPdfDict();
			if(PropAuthor!=null && PropAuthor.Length>0) WritePdfDict("Author",PropAuthor,0,true,ObjInfo);
			if(PropTitle!=null && PropTitle.Length>0) WritePdfDict("Title",PropTitle,0,true,ObjInfo);
			if(PropSubject!=null && PropSubject.Length>0) WritePdfDict("Subject",PropSubject,0,true,ObjInfo);
			if(PropProducer!=null && PropProducer.Length>0) WritePdfDict("Producer",PropProducer,0,true,ObjInfo);
			if(PropKeywords!=null && PropKeywords.Length>0) WritePdfDict("Keywords",PropKeywords,0,true,ObjInfo);
			if(PropCreDate!=null && PropCreDate.Length>0) WritePdfDict("CreationDate",PropCreDate,0,true,ObjInfo);
			if(PropModDate!=null && PropModDate.Length>0) WritePdfDict("ModDate",PropModDate,0,true,ObjInfo);
			// The Creator entry is always present, so the Info dictionary is never empty.
			WritePdfDict("Creator","Contoso Software, Inc.",0,true,ObjInfo);
			EndPdfDict();
			EndPdfObject();
			// Two object numbers are reserved by bumping TotalObjects without writing anything.
			// The resources and the page tree depend on fonts, images and pages not known yet, and
			// PdcEndDoc fills these numbers with BeginPdfObject2.
			pPdf.TotalObjects++;
			ObjResource = pPdf.TotalObjects;
			pPdf.TotalObjects++;
			ObjPageTable = pPdf.TotalObjects;
			rc = true;

		DoEnd:
			return rc; 
		}

		/// <summary>
		/// Finishes the document and saves it to the file named in PdcStartDoc.
		/// </summary>
		public bool PdcEndDoc()
		{
			byte[] buffer = null;
			string s = "";
			return PdcEndDoc(false, out buffer, false, out s);
		}

		/// <summary>
		/// Finishes the document and returns its bytes; no file is written.
		/// </summary>
		public bool PdcEndDoc(out byte[] buffer)
		{
			string s = "";
			return PdcEndDoc(true, out buffer, false, out s);
		}

		/// <summary>
		/// Finishes the document and returns it as a string with one char per byte; no file is
		/// written.
		/// </summary>
		public bool PdcEndDoc(out string buffer)
		{
			byte[] b = null;
			return PdcEndDoc(false, out b, true, out buffer);
		}

		/// <summary>
		/// Writes everything that waits for the end of the document, in an order where each
		/// object's number exists before it is referenced: fonts, images, resources, page tree,
		/// outline, link annotations, encryption dictionary, catalog, then xref and trailer.
		/// </summary>
		internal bool PdcEndDoc(bool DoOutBytes, out byte[] OutBytes, bool DoOutStr, out string OutStr)
		{
			int i;
			pc.ClsPdfOut pPdf = this.pPdf;
 			string s="";
			int ObjOutline = -1;  
			string temp;

			OutBytes = null; 
			OutStr = null; 
            
			// Font objects need a screen DC for text metrics and widths. They must be written
			// before the resource dictionary, because it references font[i].obj.
			IntPtr hDC = Win32.GetDC(IntPtr.Zero);
   
			for(i=0; i<TotalFonts; i++) 
			{
				font[i].obj = WriteFontObjects(i,hDC);
			}

			Win32.ReleaseDC(IntPtr.Zero,hDC);

			// Images are written after the fonts and before the resource dictionary, which
			// references pict[i].obj.
			for(i=0; i<TotalPicts; i++) 
			{
				pict[i].obj = WritePictObject(i);
			}

			// Fills the number reserved in PdcStartDoc; each page's /Resources points here, so all
			// pages share one font and image dictionary.
			BeginPdfObject2(ObjResource);
			WritePdfText(pPdf, "<<",  true);
			pPdf.indents += 2;
			WritePdfText(pPdf, "/ProcSet [/PDF/Text/ImageC]",  true);
			WritePdfText(pPdf, "/Font << ",  false);
			pPdf.indents += 2;
			for(i=0; i<TotalFonts; i++) 
			{
				// The resource name is the table index, so font 3 becomes /F3 and refers to its
				// font object; the last entry gets false as the flag.
				s=string.Format("/F{0} {1} 0 R",i,font[i].obj);
				WritePdfText(pPdf, s,  (i == TotalFonts-1) ?false:true);
			}
			pPdf.indents -=2;
			WritePdfText(pPdf, ">>",  true);
			WritePdfText(pPdf, "/XObject << ",  false);
			pPdf.indents += 2;
			for(i=0; i<TotalPicts; i++) 
			{
				// The image name is the table index, which matches the "/img{m} Do" that
				// WriteImage writes into content.
				s=string.Format("/img{0} {1} 0 R",i,pict[i].obj);
				WritePdfText(pPdf, s,  (i == TotalPicts-1)?false:true);
			}
			pPdf.indents -=2;
			WritePdfText(pPdf, ">>",  true);
			pPdf.indents -= 2;
			WritePdfText(pPdf, ">>",  true);
			EndPdfObject();

		//	Write page tree
			BeginPdfObject2(ObjPageTable);
			WritePdfText(pPdf, "<<", true);
			pPdf.indents += 2;
			WritePdfText(pPdf, "/Type/Pages",true);
			// Twips are rounded up to points here, for example (12241+19)/20 = 613. Each page's
			// own MediaBox in PdcEndPage truncates instead.
			s = string.Format("/MediaBox [0 0 {0} {1}]",(PageWidth+19)/20,(PageHeight+19)/20);
			WritePdfText(pPdf, s,true);
			WritePdfText(pPdf, "/Kids [ ", false);
			// Kids lists the page objects in the order in which PdcEndPage wrote them.
			for(i=0; i<pPdf.TotalPages; i++)
			{
				s=string.Format("{0} 0 R ",pPdf.pPageObj[i]);
				WritePdfText(pPdf, s,  false);
			}
			WritePdfText(pPdf, "]", true);
			s=string.Format("/Count {0}",pPdf.TotalPages);
			WritePdfText(pPdf, s,  true);
			pPdf.indents -= 2;
			WritePdfText(pPdf, ">>",  true);
			EndPdfObject();
			ObjOutline = -1; 
			// The outline is written only when bookmarks are enabled and at least one was
			// collected; otherwise ObjOutline stays -1 and the catalog has no /Outlines.
			if(PropBookmark && TotalPdfBkms>0)  ObjOutline = WriteOutlineObj();
			// Fills the annotation object numbers that PdcEndPage reserved for each page's links.
			WriteHlinkObj(); 
				
			ObjEnc = -1; 
			// The standard security handler at revision 2, version 1, with the masked permissions
			// and the two 32-byte strings.
			if(encrypt==true)
			{
				ObjEnc = BeginPdfObject(); 
				WritePdfText(pPdf, "<<",  true);
				pPdf.indents += 2;
				// The /P value comes from PermFlagsOrg as an unsigned number.
				s = "/Filter/Standard /R 2 /V 1 /P " + PermFlagsOrg.ToString(); 
				WritePdfText(pPdf, s, true); 
				WritePdfText(pPdf, "/O", false); 
				WritePdfHexString(OwnerString,32); 
				WritePdfText(pPdf, "/U", false); 
				WritePdfHexString(UserString,32); 
				pPdf.indents -= 2;
				WritePdfText(pPdf, ">>",  true);
				EndPdfObject();
			}

			// The catalog is the last object begun, so its number is the highest in the file.
			ObjRoot = BeginPdfObject();
			WritePdfText(pPdf, "<<",  true);
			pPdf.indents += 2;
			WritePdfText(pPdf, "/Type/Catalog",  true);
			s = string.Format("/Pages {0} 0 R",ObjPageTable);
			WritePdfText(pPdf, s,  true);
			// With an outline present, the document also opens with the outline panel shown.
			if(ObjOutline>=0)
			{
				WritePdfText(pPdf, "/PageMode/UseOutlines",  true);
				s = string.Format("/Outlines {0} 0 R",ObjOutline);
				WritePdfText(pPdf, s,  true);
			}
			pPdf.indents -= 2;
			WritePdfText(pPdf, ">>",  true);
			EndPdfObject();

			//	Write xref
			int startxref = pPdf.BufIndex ; 
			// startxref must hold the byte offset where the xref keyword begins, so BufIndex is
			// captured just before the keyword is written.
			WritePdfText(pPdf, "xref",  true);
			// The subsection count comes from the catalog's number, the highest object number,
			// plus one for object 0.
			s = string.Format("0 {0}",ObjRoot+1);
			WritePdfText(pPdf, s,  true);

			WritePdfText(pPdf, "0000000000 65536 f",  true);
			// Each offset is left-padded with zeros to ten digits, for example 1234 becomes
			// "0000001234 00000 n"; longer numbers are not truncated.
			for(i=0; i<pPdf.TotalObjects; i++)
			{
				temp = string.Format("{0}",pPdf.pObjectLoc[i]);
				int k = temp.Length;
				int l = 10 - k;
				if(l>0)
				{
					temp = (new String('0',l)) + temp;
				}
				temp = temp + " 00000 n";
				WritePdfText(pPdf, temp,  true);
			}

			WritePdfText(pPdf, "trailer",  true);
			BeginPdfDict();

			// /Size counts the objects plus the free entry 0.
			s = string.Format("/Size {0}",pPdf.TotalObjects+1);
			WritePdfText(pPdf, s, true);
			s = string.Format("/Root {0} 0 R",ObjRoot);
			WritePdfText(pPdf, s, true);
			s = string.Format("/Info {0} 0 R",ObjInfo);
			WritePdfText(pPdf, s, true);
			if(encrypt==true && ObjEnc>=0)
			{
				s = string.Format("/Encrypt {0} 0 R",ObjEnc); 
				WritePdfText(pPdf, s, true);
			}
			// The same file id fills both /ID entries.
			WritePdfText(pPdf, "/ID[",false);
			WritePdfHexString(FileId,16); 
			WritePdfHexString(FileId,16); 
			WritePdfText(pPdf, "] ",false);
			EndPdfDict();

			WritePdfText(pPdf, "startxref",  true);
			s = string.Format("{0}",startxref);
			WritePdfText(pPdf, s,  true);
			WritePdfText(pPdf, "%%EOF",  true);

			// Byte and string output take the finished data from the buffers; a file is written
			// only when neither was requested.
			if(DoOutBytes) OutBytes = PdcGetBytes(); 
			if(DoOutStr) OutStr = PdcGetData(); 

			// A failed save makes PdcEndDoc return false; all other paths return true.
			if(DoOutBytes==false && DoOutStr==false)
			{
				if(PdcSaveFile(OutFile)==false) return false; 
			}
 
			return true; 
		}

		/// <summary>
		/// Starts a page of the given size in twips scaled by the zoom. It opens two q levels, the
		/// first holding the page matrix and the second for the drawing, and resets the per-page
		/// transform and path state.
		/// </summary>
		public bool PdcStartPage(int width, int height)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			string s = "";
			// For example, a width of 12240 with ZoomFactor equal to UNICHAR_DEF_WIDTH stays
			// 12240, which is 612 points.
			PageWidth = MulDiv(width,ZoomFactor,UNICHAR_DEF_WIDTH);
			PageHeight = MulDiv(height,ZoomFactor,UNICHAR_DEF_WIDTH);
			// This screen DC is held until PdcEndPage, and PdcDrawMetafile builds its memory DC
			// from it.
			hRefDC = Win32.GetDC(IntPtr.Zero);
			// StreamType 1 sends the text written next into the page content buffer; PdcEndPage
			// switches back to 0 before it writes objects.
			pPdf.StreamType = 1;

			// Per-page state starts clean: no pending matrix, no open q levels, an identity scale
			// and an identity world transform.
			WriteMatrix=false; 
			pPdf.StateCount=0; 
			pPdf.indents=8; 
			ObjContent=0; 
			this.CurSy = this.CurSx = 1.0F; 
			this.CurTy = this.CurTx = 0.0F;
			CurXm = new XFORM(); 
			CurXm.eM11 = CurXm.eM22 = 1.0F; 
			PathWritten = false; 
			WritingPath = false; 
			PathEndWritten = false; 
			
			// Every q is paired with PushState so that PopState and PdcEndPage can balance it with
			// Q.
			WritePdfText(pPdf, "q ",false);
			PushState();

			// Window and viewport both start at the screen resolution with zero origins, so a
			// DoWriteMatrix before any metafile mapping record gives scale 1 and shift 0.
			this.VpOrgY = WinOrgX = WinOrgY= VpOrgX = 0;  
			VpExtX = WinExtX = ScrResX; 
			VpExtY = WinExtY = ScrResY ; 

			// Content y values are written negated, so translating by the page height moves the
			// origin to the top-left corner. For example, a 15840-twip page gives PageTy 792.
			PageTx = 0.0F; 
			PageTy = PageHeight/20.0F ; 
			// Converts screen pixels to points; at 96 DPI the scale is 0.75.
			PageSx = 72.0F/ScrResX ; 
			PageSy = 72.0F/ScrResY ; 
			s=string.Format("{0} 0 0 {1} {2} {3} cm ",FloatToStr(PageSx),FloatToStr(PageSy), FloatToStr(PageTx),FloatToStr(PageTy));
			WritePdfText(pPdf, s,  true);
			// A second q separates drawing state from the page matrix, so later Q operators never
			// undo the page scale.
			WritePdfText(pPdf, "q ",  false);
			PushState();

			return true; 
		}

		/// <summary>
		/// Closes all open q levels, wraps the page content into a stream object (deflated and
		/// encrypted if enabled), then writes the page object with its resources, MediaBox,
		/// contents and link annotations.
		/// </summary>
		public bool PdcEndPage()
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			string s="";
			bool compress = CompressText; 
			int i;
			IntPtr hDC;

			// Pending text is flushed before the screen DC is released and the closing Q operators
			// are added.
			FlushPdfLine(pPdf);

			hDC = hRefDC;
			// Releases the DC taken in PdcStartPage; a PdcDrawMetafile after this point would have
			// no valid reference DC.
			Win32.ReleaseDC(IntPtr.Zero,hDC); 
			// One Q per level still open, which includes the two opened by PdcStartPage, leaves
			// the content with balanced q/Q.
			for(i=0; i<pPdf.StateCount; i++) 
			{
				WritePdfText(pPdf, "Q",  true);
			}
			pPdf.StateCount=0; 

			FlushPdfLine(pPdf);

			// From here on, text goes to the object buffer rather than the page content.
			pPdf.StreamType = 0;
			pPdf.indents = 0;
			ObjContent = BeginPdfObject();
			s="";
			// The deflated data replaces pContent. A zero output length falls back to an
			// uncompressed stream with a plain /Length.
			if(compress)
			{
				int outlen=0;
				char[] cp = SsDeflate(pPdf.pContent, pPdf.ContentLen, out outlen);
				// Declaring /FlateDecode and the compressed length only on success keeps the
				// dictionary in line with the data actually written.
				if(outlen>0)
				{
					pPdf.pContent = cp; 
					pPdf.ContentLen = outlen;
					s=string.Format("<</Filter /FlateDecode /Length {0}>>",pPdf.ContentLen);
				} 
				else
				{
					compress = false; 
				}
			}
			if(compress==false)
			{
				s=string.Format("<</Length {0}>>",pPdf.ContentLen);
			}
			WritePdfText(pPdf, s,  true);
			WritePdfText(pPdf, "stream",  true);
			pc.ResetUintFlag(ref pPdf.flags,1); 
			pPdf.indents += 2;
			// Encryption runs after deflation, using the content object's number and generation 0,
			// because a reader decrypts a stream before it applies its filters.
			if(encrypt==true && pPdf.ContentLen>0)
			{
				enc.EncryptString(pPdf.pContent, pPdf.ContentLen, (uint) ObjContent,0); 
			}
			FlushPdfContent(pPdf);
			pPdf.indents -= 2;
			WritePdfText(pPdf, "endstream",  true);
			EndPdfObject();

		//	Write page
			if (pPdf.TotalPages+1 >= pPdf.MaxPages)
			{
				// The page array grows to 5/4 of its size, or to TotalPages+50 when that is not
				// enough. From an empty table, 0*5/4 = 0, so it starts at 50 slots.
				pPdf.MaxPages = pPdf.MaxPages * 5/4;
				if (pPdf.MaxPages <= pPdf.TotalPages+1)  pPdf.MaxPages = pPdf.TotalPages + 50;
				if(pPdf.pPageObj==null) pPdf.pPageObj = new int[pPdf.MaxPages];
				else pPdf.pPageObj = ReAlloc(pPdf.pPageObj, pPdf.MaxPages);
			}
			// The page's object number is stored for the page tree Kids and for bookmark
			// destinations.
			pPdf.pPageObj[pPdf.TotalPages] = BeginPdfObject();
			pPdf.TotalPages++;
			WritePdfText(pPdf, "<<",  true);
			pPdf.indents += 2;
			WritePdfText(pPdf, "/Type/Page",  true);
			s=string.Format("/Parent {0} 0 R",ObjPageTable);
			WritePdfText(pPdf, s,  true);
			s=string.Format("/Resources {0} 0 R",ObjResource);
			WritePdfText(pPdf, s,  true);
			// Points are truncated from twips here, for example 12241/20 = 612.
			s=string.Format("/MediaBox [0 0 {0} {1}]",PageWidth/20,PageHeight/20);
			WritePdfText(pPdf, s,  true);
			s=string.Format("/Contents {0} 0 R",ObjContent);
			WritePdfText(pPdf, s,  true);
			// Checks whether this page has any annotation link (type 0 or 1) before writing
			// /Annots; type 2 target entries are skipped.
			for(i = PageFirstLnk; i<TotalPdfLnks; i++) 
			{
				if(PdfLnk[i].type == 0 || PdfLnk[i].type == 1) break;
			}
			if(i < TotalPdfLnks)
			{
				// Each link gets a fresh object number by bumping TotalObjects, which is recorded
				// in PdfLnk[i].obj; WriteHlinkObj fills these numbers at the end of the document.
				WritePdfText(pPdf, "/Annots [ ",  true);
				for(i = PageFirstLnk; i<TotalPdfLnks; i++) 
				{
					if(PdfLnk[i].type != 0 && PdfLnk[i].type != 1) continue;
					pPdf.TotalObjects++;
					PdfLnk[i].obj = pPdf.TotalObjects;
					s=string.Format("{0} 0 R ",PdfLnk[i].obj);
					WritePdfText(pPdf, s,  true);
				}
				WritePdfText(pPdf, "] ",  true);
			}
			// Links collected later belong to the next page.
			PageFirstLnk = TotalPdfLnks; 

			pPdf.indents -= 2;
			WritePdfText(pPdf, ">>",  true);
			EndPdfObject();

			return true; 
		}

		public bool PdcSetHlinkBase(string BaseUrl)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int i=0;
			int n;

			LinkBase = BaseUrl; 
			if(LinkBase.IndexOf("http://") ==0 ) i=7;
			if(LinkBase.IndexOf("https://")==0 ) i=8;
			if(LinkBase.IndexOf("www.")==0 ) i=4;
			if(i>0)
			{
				n = LinkBase.Length;
				for(;i<n;i++) if(LinkBase[i]=='/') break;
				LinkBase = LinkBase.Substring(0,i);
			}

			i=0;
			if(LinkBase.IndexOf("file://")==0 ) i=7;
			if(i>0)
			{
				n = LinkBase.Length;
				for(;i<n;i++) if(LinkBase[i]=='\\') break;
				LinkBase = LinkBase.Substring(0,i);
			}
			return true; 
		}

		/// <summary>
		/// Draws one metafile onto the current page. It writes the logical-to-device matrix and a
		/// q, enumerates the records into a memory bitmap through EnhMetafileProc, then frees the
		/// GDI objects and closes the q. PdcStartPage must have been called first for hRefDC to be
		/// valid.
		/// </summary>
		public bool PdcDrawMetafile(Metafile mfile, int ResX, int ResY)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			metafile = mfile;
			MetafileHeader mfh = metafile.GetMetafileHeader();

			// The header DPI sizes the playback bitmap below.
			MetaDevResX = mfh.DpiX; 
			MetaDevResY = mfh.DpiY; 

			// The window extent becomes the logical resolution while the viewport extent stays at
			// the screen DPI, so a metafile at 1440 units per inch on a 96-DPI screen gets a scale
			// of 96/1440, about 0.067.
			WinExtX = ResX; 
			WinExtY = ResY; 
			WriteMatrix = true;
			DoWriteMatrix();
			// The metafile scale is kept in MetaSx/MetaSy, and Cur is reset to 1, so a later
			// DoWriteMatrix builds on this scale instead of inverting it.
			MetaSx = CurSx; 
			MetaSy = CurSy;
			CurSx = CurSy = 1.0F; 
			WritePdfText(pPdf, "q ",  true);
			PushState();

			MetaLogResX = ResX; 
			MetaLogResY = ResY; 

			// The page size in twips is converted to device pixels at the metafile DPI; for
			// example, 12240 twips at 96 DPI gives 816 pixels.
			int width = (int) (PageWidth * mfh.DpiX / 1440); 
			int height = (int) (PageHeight * mfh.DpiY / 1440); 

			// The bitmap gives the memory DC a drawing surface, and SetBitmapPixel reads it back
			// through GetPixel for raster operations that combine with what was already drawn.
			hMetaDC = Win32.CreateCompatibleDC(hRefDC);
			IntPtr hbm = Win32.CreateCompatibleBitmap(hRefDC, width,height);
   			IntPtr hOldBmp = Win32.SelectObject(hMetaDC, hbm);

			// Records are played through this Graphics into hMetaDC, so the pen, brush, font and
			// transform queries see the state the metafile set.
			MetaGr = Graphics.FromHdc(hMetaDC);

			RecNo = 0;

			Graphics.EnumerateMetafileProc emp = new Graphics.EnumerateMetafileProc(this.EnhMetafileProc);
			// EnhMetafileProc runs once per record and can stop the enumeration by returning
			// false.
			MetaGr.EnumerateMetafile(metafile, new System.Drawing.Rectangle(0, 0, width,height), emp);
			MetaGr.Dispose();

			// The original bitmap is selected back before the new one is deleted, because a bitmap
			// still selected into a DC should not be deleted.
			Win32.SelectObject(hMetaDC, hOldBmp);
			Win32.DeleteObject(hbm);
			GdiDeleteDC(hMetaDC);

 			// Closes the q written at the start of this method, which assumes the metafile's own
 			// SaveDC/RestoreDC records were balanced.
 			if(pPdf.StateCount>0) 
			{
				WritePdfText(pPdf, "Q ",  true);
				PopState();
			}

			return true; 
		}

		/// <summary>
		/// Enumeration callback. It turns one EMF record into PDF content, then plays the record
		/// into MetaGr so GDI state keeps pace. pData points at the record body after its 8-byte
		/// type and size header, and DataSize counts only that body.
		/// </summary>
		internal bool EnhMetafileProc(EmfPlusRecordType type, int flags,
			Int32 DataSize, IntPtr pData, PlayRecordCallback callback)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
 			byte[] cbytes=null; 
			// Mapping records only update the origin and extent fields and set WriteMatrix; they
			// produce no output here.
			if(type == EmfPlusRecordType.EmfSetWindowOrgEx || type == EmfPlusRecordType.EmfSetViewportOrgEx ||
				type == EmfPlusRecordType.EmfSetWindowExtEx || type == EmfPlusRecordType.EmfSetViewportExtEx)
			{
				if(type == EmfPlusRecordType.EmfSetWindowOrgEx)
				{
					pc.StrOrgEx org= new pc.StrOrgEx(); 

					// The origin record body starts with the point, which is marshaled into a
					// struct.
					org = (pc.StrOrgEx) Marshal.PtrToStructure(pData,typeof(pc.StrOrgEx));
					WinOrgX = (int) org.x; 
					WinOrgY = (int) org.y;  
				}
				else if(type == EmfPlusRecordType.EmfSetViewportOrgEx)
				{
					pc.StrOrgEx org= new pc.StrOrgEx(); 

					org = (pc.StrOrgEx) Marshal.PtrToStructure(pData,typeof(pc.StrOrgEx));
					VpOrgX = (int) org.x;
					VpOrgY = (int) org.y;  
				}
				else if(type == EmfPlusRecordType.EmfSetWindowExtEx)
				{
					pc.StrExtEx ext= new pc.StrExtEx(); 

					ext = (pc.StrExtEx) Marshal.PtrToStructure(pData,typeof(pc.StrExtEx));
					WinExtX = (int) ext.cx;
					WinExtY = (int) ext.cy;  
				}
				else if(type == EmfPlusRecordType.EmfSetViewportExtEx)
				{
					pc.StrExtEx ext= new pc.StrExtEx(); 

					ext = (pc.StrExtEx) Marshal.PtrToStructure(pData,typeof(pc.StrExtEx));
					VpExtX = (int) ext.cx;
					VpExtY = (int) ext.cy;  
				}
				// The new mapping is marked so that DoWriteMatrix writes it the next time it runs.
				WriteMatrix = true;  
				goto DoEnd; 
			}

			try
			{
            // SaveDC and RestoreDC map to q and Q, with the Cur and path state saved and restored
            // alongside them.
            if(type == EmfPlusRecordType.EmfSaveDC)
			{
				WritePdfText(pPdf, "q ", false);
				PushState();
			}
			else if(type == EmfPlusRecordType.EmfRestoreDC)
			{
				// A RestoreDC with nothing pushed writes nothing, so the content never gets an
				// unmatched Q.
				if(pPdf.StateCount>0)
				{
					WritePdfText(pPdf, "Q ", true);
					PopState();
				}
			}
			else if(type == EmfPlusRecordType.EmfBeginPath)
			{
				// BeginPath opens path mode: later drawing records add segments without q/Q or
				// paint operators.
				PathFlag = 1; 
				WritingPath = true; 
				PathWritten = false; 
				PathEndWritten = false; 
				// The transform in force when the path began, which StrokePath, FillPath and
				// StrokeAndFillPath return to once the path is painted.
				PathBeginXm = CurXm; 
			}
			else if(type == EmfPlusRecordType.EmfEndPath || type == EmfPlusRecordType.EmfCloseFigure)
			{
				// Leaving path mode lets the next paint or clip record end the path. PathFlag
				// stays 2, so the transform is still undone by hand until the path is painted.
				WritingPath = false; 
				PathFlag = 2; 
			}
			else if(type == EmfPlusRecordType.EmfSelectClipPath)
			{
				// A clip path is applied only when the path was completed and something was
				// written into it. Only the intersect and copy modes become an even-odd clip (W*)
				// followed by an ending n; other modes are ignored.
				if(PathFlag == 2 && PathWritten == true)
				{

                    Int32 mode1 = Marshal.ReadInt32(pData);
					if(mode1 == pc.RGN_AND || mode1 == pc.RGN_COPY)
					{
						WritePdfText(pPdf, "W* n ", true);
						PathEndWritten = true; 
					}
				}
			}
			else if(type == EmfPlusRecordType.EmfExtSelectClipRgn)
			{
                // In the EMF layout, the first field is the size of the region data and the second
                // is the mode. A zero size with the copy mode resets clipping, so the stored
                // rectangle is dropped.
                Int32 mode1 = Marshal.ReadInt32(pData);
				IntPtr hrgn = pData + 4;

				Int32 type2 = Marshal.ReadInt32(hrgn);
				if(type2 == pc.RGN_COPY && mode1 == 0) IntersectClipRect = false; 
			} 
			else if(type == EmfPlusRecordType.EmfIntersectClipRect)
			{
				// The rectangle is only stored here; PreProcess applies it to every later drawing
				// record outside a path.
				pc.StrRectangle rect = new pc.StrRectangle(); 
				rect = (pc.StrRectangle) Marshal.PtrToStructure(pData,typeof(pc.StrRectangle));
				DoIntersectClipRect(rect); 
			}
			else if(type == EmfPlusRecordType.EmfMoveToEx)
			{
				// MoveTo always updates the current point, but writes an m operator only inside a
				// path; outside a path the point is used by the next LineTo.
				pc.StrPointRec pt = new pc.StrPointRec();
				pt = (pc.StrPointRec) Marshal.PtrToStructure(pData,typeof(pc.StrPointRec));
				MoveToX = (int) pt.x; 
				MoveToY = (int) pt.y; 
				// Inside a path, the move starts a new subpath in the same PDF path.
				if(WritingPath == true)
				{
					PreProcess(true);
					DoMoveTo(MoveToX, MoveToY) ;
					PostProcess();
				}
			}
			else if(type == EmfPlusRecordType.EmfLineTo)
			{
				// A LineTo draws from the stored current point, then makes its end point the new
				// current point.
				pc.StrPointRec pt = new pc.StrPointRec();
				pt = (pc.StrPointRec) Marshal.PtrToStructure(pData,typeof(pc.StrPointRec));
				int x2 = (int) pt.x; 
				int y2 = (int) pt.y; 
				PreProcess(true);
				DoLineTo(MoveToX, MoveToY, x2, y2) ;
				MoveToX = x2; MoveToY = y2; 
				PostProcess();
			}
			else if(type == EmfPlusRecordType.EmfExtTextOutW || type == EmfPlusRecordType.EmfExtTextOutA)
			{
				// Text output is wrapped by PreProcess/PostProcess, so its color, font and
				// transform changes stay inside one q/Q.
				PreProcess(true) ;
				DoExtTextOut(type, DataSize, pData);
				PostProcess();
			}
			else if(type == EmfPlusRecordType.EmfStretchDIBits)
			{
				// Bitmap records get their own q/Q, so the image cm that WriteImage writes is
				// undone afterwards.
				PreProcess(false) ; 
				DoStretchDiBits(DataSize, pData);
				PostProcess();
			} 
			else if(type == EmfPlusRecordType.EmfBitBlt)
			{
				PreProcess(false) ; 
				DoBitBlt(DataSize, pData);
				PostProcess();
			} 
			else if(type == EmfPlusRecordType.EmfStrokePath)
			{
				// After painting, the path state is cleared and the transform returns to the one
				// saved at BeginPath, because cm operators written during the path had no q/Q
				// around them.
				PathEndWritten = true; 
				PreProcess(true) ;
				DoStrokePath(DataSize, pData);
				PostProcess();
				PathFlag = 0; 
				PathWritten = false; 
				WritingPath = false; 
				PathEndWritten = false; 
				// ResetWorldTransform writes the inverse of CurXm followed by PathBeginXm.
				ResetWorldTransform(PathBeginXm); 
			}
			else if(type == EmfPlusRecordType.EmfFillPath)
			{
				PathEndWritten = true; 
				PreProcess(true) ;
				DoFillPath(DataSize, pData);
				PostProcess();
				PathFlag = 0; 
				PathWritten = false; 
				WritingPath = false; 
				PathEndWritten = false; 
				ResetWorldTransform(PathBeginXm); 
			}
			else if(type == EmfPlusRecordType.EmfStrokeAndFillPath)
			{
				PathEndWritten = true; 
				PreProcess(true) ;
				DoStrokeFillPath(DataSize, pData);
				PostProcess();
				PathFlag = 0; 
				PathWritten = false; 
				WritingPath = false; 
				PathEndWritten = false; 
				ResetWorldTransform(PathBeginXm); 
			}
			else if(type == EmfPlusRecordType.EmfPolyline || type == EmfPlusRecordType.EmfPolygon || type == EmfPlusRecordType.EmfPolyLineTo)
			{
				// The point-list records share one handler per coordinate size; PreProcess(true)
				// leaves the q/Q out while a path is being built.
				PreProcess(true);
				DoPolygon(type, DataSize, pData);
				PostProcess();
			}
			else if(type == EmfPlusRecordType.EmfPolygon16 || type == EmfPlusRecordType.EmfPolyline16 || type == EmfPlusRecordType.EmfPolylineTo16)
			{
				PreProcess(true);
				DoPolygon16(type, DataSize, pData);
				PostProcess();
			}
			else if(type == EmfPlusRecordType.EmfPolyPolygon16 || type == EmfPlusRecordType.EmfPolyPolyline16)
			{
				PreProcess(true);
				DoPolyPolygon16(type, DataSize, pData);
				PostProcess();
			} 
			else if(type == EmfPlusRecordType.EmfEllipse)
			{
				PreProcess(true) ;
				DoEllipse(DataSize, pData);
				PostProcess();
			}
			else if(type == EmfPlusRecordType.EmfPolyBezier16 || type == EmfPlusRecordType.EmfPolyBezierTo16)
			{
				PreProcess(true) ;
				DoPolyBezier16(DataSize, pData, type == EmfPlusRecordType.EmfPolyBezierTo16 ? true : false);
				PostProcess();
			}
			else if(type == EmfPlusRecordType.EmfGdiComment)
			{
				// A GDI comment body starts with its data size. Each private structure is
				// recognized when that size equals the structure size and the record holds exactly
				// the size plus one structure, and is then confirmed by a two-byte signature.
				int EscFunc = Marshal.ReadInt32(pData);
				pc.StrPdfBkm bkm = new pc.StrPdfBkm();
				pc.StrPdfHlink hlink = new pc.StrPdfHlink();
				pc.StrPdfFontId pFontId = new pc.StrPdfFontId(); 

				// A bookmark is kept only when bookmarks are enabled and the size test passes.
				if(PropBookmark == true  && EscFunc == Marshal.SizeOf(bkm) && (EscFunc+4 == DataSize+0))
				{
					pData = pData + 4; 
					bkm = (pc.StrPdfBkm) Marshal.PtrToStructure(pData,typeof(pc.StrPdfBkm));
					// The bookmark y is scaled by the zoom and flipped to a PDF bottom-up value in
					// points; on a 792-point page, y 100 at unit zoom becomes 692.
					bkm.y = PageHeight/20 - MulDiv(bkm.y,ZoomFactor,UNICHAR_DEF_WIDTH);
					if(bkm.sign[0]==(byte) 'T' && bkm.sign[1]==(byte) 'E')
					{
					 	// The bookmark array grows by 10 entries when full, allocated with one
					 	// spare slot.
					 	if(TotalPdfBkms+1>MaxPdfBkms) 
						{
							MaxPdfBkms = TotalPdfBkms + 10; 
							if(PdfBkm==null)  PdfBkm = new pc.StrPdfBkm[MaxPdfBkms+1];
							else PdfBkm = ReAlloc (PdfBkm,MaxPdfBkms + 1); 
						}
						PdfBkm[TotalPdfBkms] = bkm.Copy();
						TotalPdfBkms++; 
					}
					
				}
				if(PropHyperlink == true  && EscFunc == Marshal.SizeOf(hlink) && (EscFunc+4 == DataSize+0))
				{
					pData = pData + 4; 
					hlink = (pc.StrPdfHlink) Marshal.PtrToStructure(pData,typeof(pc.StrPdfHlink));
					// Link position and size are scaled by the zoom, and y is flipped to measure
					// from the page bottom, like bookmarks.
					hlink.x = MulDiv(hlink.x,ZoomFactor,UNICHAR_DEF_WIDTH);
					hlink.y = PageHeight/20 - MulDiv(hlink.y,ZoomFactor,UNICHAR_DEF_WIDTH);
					hlink.width = MulDiv(hlink.width,ZoomFactor,UNICHAR_DEF_WIDTH);
					hlink.height = MulDiv(hlink.height,ZoomFactor,UNICHAR_DEF_WIDTH);
					// Only records signed "LN" are stored; the growth rule matches the bookmark
					// array.
					if(hlink.sign[0]==(byte) 'L' && hlink.sign[1]==(byte) 'N')
					{
					 	if(TotalPdfLnks+1>MaxPdfLnks) 
						{
							MaxPdfLnks = TotalPdfLnks + 10; 
							if(PdfLnk==null)  PdfLnk = new pc.StrPdfHlink[MaxPdfLnks+1];
							else  PdfLnk  = ReAlloc(PdfLnk, MaxPdfLnks + 1);
						}
						PdfLnk[TotalPdfLnks] = hlink.Copy();
						// -1 marks a link with no annotation object yet; PdcEndPage assigns
						// numbers to type 0 and 1 links on its page.
						PdfLnk[TotalPdfLnks].obj = -1; 
						// Relative URI links get the current base prefixed at the moment they are
						// collected, so PdcSetHlinkBase must run before drawing.
						SetLinkBase(TotalPdfLnks); 
						TotalPdfLnks++; 
					}
					
				}
				// A font-id comment applies to the text records that follow, until the next such
				// comment.
				if(EscFunc == Marshal.SizeOf(pFontId) && (EscFunc+4 == DataSize+0))
				{
					pData = pData + 4; 
					pFontId = (pc.StrPdfFontId) Marshal.PtrToStructure(pData,typeof(pc.StrPdfFontId));
					if(pFontId.sign[0] == (byte) 'F' && pFontId.sign[1] == (byte) 'I')
					{
						// GetUnicodeFontFile and the font-file tables use this id to match text
						// with font data.
						ExtFontId = pFontId.FontId; 
						ExtExpand = pFontId.expand;
					}
				}
			}
			}
			catch(Exception ex)
			{
				// Any exception is shown in a message box, and returning false stops the
				// enumeration without playing this record.
				MessageBox.Show(ex.ToString()  );
				return false; 
			}

		DoEnd:
			if(pData != IntPtr.Zero)
			{
				// The record body is copied into a managed array for PlayRecord; a record with no
				// body is played with null data.
				cbytes = new byte[DataSize];
                Marshal.Copy(pData, cbytes, 0, DataSize);
			}

			// Playing the record keeps the memory DC's pen, brush, font, transform and pixels in
			// step with the metafile.
			metafile.PlayRecord(type, flags, DataSize, cbytes); 
			// Counts records so DispMetaRecType can label output with the record number.
			RecNo += 1;
			return true; 
		}

		/// <summary>
		/// Prepares for one drawing record. Outside a path it opens a q, and it always writes the
		/// current world transform; outside a path it also reapplies the stored clip rectangle.
		/// </summary>
		internal bool PreProcess(bool UsableInPath)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			// PDF allows no q inside path construction, so the q is skipped while a path is being
			// built; PostProcess skips the matching Q.
			if(WritingPath == false )
			{
				WritePdfText(pPdf, "q ",  false);
				PushState();
			}

			// The world transform is written before every drawing record, so each record is drawn
			// with the transform the metafile has set.
			WriteWorldTransform();

			// The clip is set up inside the record's own q, so it disappears at PostProcess and is
			// set again for each record.
			if(WritingPath == false && IntersectClipRect == true)
			{
				string s; 
				int w = ClipRect.right - ClipRect.left; 
				int h = ClipRect.bottom - ClipRect.top ; 

				// y and height are negated for the flipped page; left 10, top 20, right 110,
				// bottom 70 gives "10 -20 100 -50 re".
				s=string.Format("{0} {1} {2} {3} re ",ClipRect.left,-ClipRect.top,w,-h);
				WritePdfText(pPdf, s,  false);
				WritePdfText(pPdf, "W* n ",  true);
			}
			return true; 
		}

		/// <summary>
		/// Closes the q that PreProcess opened, only when not inside a path.
		/// </summary>
		internal bool PostProcess()
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			if(WritingPath == false) 
			{
				WritePdfText(pPdf, "Q",  true);
				PopState();
			}
			return true; 
		}

		/// <summary>
		/// Paints the pending path as a stroke with the current pen color and width, using "1 J"
		/// (round line caps). If both pen and brush are null, nothing is written.
		/// </summary>
		internal bool DoStrokePath(int DataSize,IntPtr pData)
		{
			pc.ClsPdfOut pPdf = this.pPdf;

			pc.LOGPEN pen;
			pc.LOGBRUSH brush; 
			string s;
			bool IsNullPen; 
			bool IsNullBrush; 

			pen = pen = GetLogPen(out IsNullPen); 
			brush = GetLogBrush(out IsNullBrush) ;
			// When there is nothing to paint, no paint operator is written.
			if(IsNullPen == true &&  IsNullBrush == true) goto DoEnd; 

			if(IsNullBrush != true) WriteColor(brush.lbColor,false);
			if(IsNullPen != true) WriteColor(pen.lopnColor,true);

			// The pen width is written as the logical width in X without conversion; the cm
			// matrices in force scale it.
			s = string.Format("{0} w 1 J ",pen.lopnWidthX);
			WritePdfText(pPdf, s,  false);
			WritePdfText(pPdf, "S ",  false);

		DoEnd:
			return true;
		}

		/// <summary>
		/// Fills the pending path with the brush color. The f operator is written only when the
		/// brush is not null.
		/// </summary>
		internal bool DoFillPath(int DataSize, IntPtr pData)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			pc.LOGPEN pen;
			pc.LOGBRUSH brush; 
			string s;
			bool IsNullPen; 
			bool IsNullBrush; 

			pen = pen = GetLogPen(out IsNullPen); 
			brush = brush = GetLogBrush(out IsNullBrush) ;
			if(IsNullPen == true &&  IsNullBrush == true) goto DoEnd; 

			if(IsNullBrush != true) WriteColor(brush.lbColor,false);
			if(IsNullPen != true) WriteColor(pen.lopnColor,true);

			s = string.Format("{0} w 1 J ",pen.lopnWidthX);
			WritePdfText(pPdf, s,  false);
			// With a null brush, no paint operator follows the path.
			if(IsNullBrush != true) WritePdfText(pPdf, "f ",  false);

		DoEnd:
			return true;
		}

		/// <summary>
		/// Chooses the paint operator from what is visible: B with both brush and pen, f with only
		/// a brush, S with only a pen.
		/// </summary>
		internal bool DoStrokeFillPath(int DataSize, IntPtr pData)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			pc.LOGPEN pen;
			pc.LOGBRUSH brush; 
			string s;
			bool IsNullPen; 
			bool IsNullBrush; 

			pen = pen = GetLogPen(out IsNullPen); 
			brush = GetLogBrush(out IsNullBrush) ;
			if(IsNullPen == true &&  IsNullBrush == true) goto DoEnd; 

			if(IsNullBrush != true) WriteColor(brush.lbColor,false);
			if(IsNullPen != true) WriteColor(pen.lopnColor,true);

			s = string.Format("{0} w 1 J ",pen.lopnWidthX);
			WritePdfText(pPdf, s,  false);
			// For example, a null pen with a solid brush gives "f ".
			WritePdfText(pPdf, IsNullBrush != true ? (IsNullPen != true ? "B " : "f ") : "S ",  false);

		DoEnd:
			return true;
		}



		/// <summary>
		/// Writes a polyline or polygon whose points follow the fixed header as pairs of 32-bit
		/// integers, with y negated for the flipped page. Outside a path, it ends with a paint
		/// operator chosen from the pen and brush.
		/// </summary>
		internal bool DoPolygon(EmfPlusRecordType type, int DataSize, IntPtr pData)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int i,n ; 
			int[] x = null ; 
			int[] y = null ; 
			pc.StrPolygon16 pl;
			pc.LOGPEN pen;
			pc.LOGBRUSH brush; 
			string s;
			bool IsNullPen; 
			bool IsNullBrush; 

			// The header gives the point count; the point data starts right after the header, at
			// Marshal.SizeOf(pl).
			pl = (pc.StrPolygon16) Marshal.PtrToStructure(pData,typeof(pc.StrPolygon16));
			n = pl.count; 
			int r1 = Marshal.SizeOf(pl);
			x = new int[n]; 
			y = new int[n]; 
			for(i=0; i<n; i++)
			{
				x[i] = Marshal.ReadInt32(pData,r1); r1 += Marshal.SizeOf(Type.GetType("System.Int32")); 
				y[i] = Marshal.ReadInt32(pData,r1); r1 += Marshal.SizeOf(Type.GetType("System.Int32")); 

			}
			
			pen = GetLogPen(out IsNullPen) ;
			brush = GetLogBrush(out IsNullBrush) ;
			if(IsNullPen == true &&  IsNullBrush == true) goto DoEnd; 

			if(IsNullBrush != true) WriteColor(brush.lbColor,false);
			if(IsNullPen != true) WriteColor(pen.lopnColor,true);

			s = string.Format("{0} w 1 J ",pen.lopnWidthX);
			WritePdfText(pPdf, s,  false);

			// The first point starts the subpath with m, and each later one adds a segment with l.
			for(i=0; i<n; i++)
			{
				s = string.Format("{0} {1} ",x[i],-y[i]);
				if(i == 0) s+= "m "; else s+= "l ";
				WritePdfText(pPdf, s,  false);
			}
			// Only PolyLineTo moves the current point, to its last vertex, so a following LineTo
			// continues from there.
			if(n>0 && type == EmfPlusRecordType.EmfPolyLineTo)
			{
				MoveToX = x[n-1]; MoveToY = y[n-1] ;	
			}

			// Inside a path, no paint operator is written, so the points become part of the open
			// path.
			if(WritingPath == false) 
			{
				// Polylines are never filled, because the brush is treated as null for them.
				if(type == EmfPlusRecordType.EmfPolyline || type == EmfPlusRecordType.EmfPolyLineTo) IsNullBrush = true; 
				if(IsNullPen != false && IsNullBrush == false) WritePdfText(pPdf, "f ",  false);
				else if(IsNullPen == false && IsNullBrush != false) 
				{
					// A pen-only polygon is closed with h before it is stroked; a polyline stays
					// open.
					if(type == EmfPlusRecordType.EmfPolygon) WritePdfText(pPdf, "h S ",  false);
					else WritePdfText(pPdf, "S ",  false); 
				}
				else WritePdfText(pPdf, "B ",  false);
			}
		DoEnd:
			return true;
		}

		/// <summary>
		/// Same as DoPolygon, but the points are pairs of 16-bit integers.
		/// </summary>
		internal bool DoPolygon16(EmfPlusRecordType type, int DataSize, IntPtr pData)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int i,n ; 
			int[] x = null ; 
			int[] y = null ; 
			pc.StrPolygon16 pl;
			pc.LOGPEN pen;
			pc.LOGBRUSH brush; 
			string s;
			bool IsNullPen; 
			bool IsNullBrush; 

			pl = (pc.StrPolygon16) Marshal.PtrToStructure(pData,typeof(pc.StrPolygon16));
			n = pl.count; 
			int r1 = Marshal.SizeOf(pl) ; 
			x = new int[n]; 
			y = new int[n]; 
			for(i=0; i<n; i++)
			{
				x[i] = Marshal.ReadInt16(pData,r1); r1+= Marshal.SizeOf(Type.GetType("System.Int16")) ; 
				y[i] = Marshal.ReadInt16(pData,r1); r1+= Marshal.SizeOf(Type.GetType("System.Int16")) ; 
			}
			
			pen = pen = GetLogPen(out IsNullPen); 
			brush = brush = GetLogBrush(out IsNullBrush) ;
			if(IsNullPen == true &&  IsNullBrush == true) goto DoEnd; 

			if(IsNullBrush != true) WriteColor(brush.lbColor,false);
			if(IsNullPen != true) WriteColor(pen.lopnColor,true);

			s = string.Format("{0} w 1 J ",pen.lopnWidthX);
			WritePdfText(pPdf, s,  false);

			for(i=0; i<n; i++)
			{
				s = string.Format("{0} {1} ",x[i],-y[i]);
				if(i == 0) s+= "m "; else s+= "l ";
				WritePdfText(pPdf, s,  false);
			}

			if(WritingPath == false) 
			{
				// Polyline16 is never filled, and only Polygon16 closes its outline before
				// stroking.
				if(type == EmfPlusRecordType.EmfPolyline16) IsNullBrush = true; 
				if(IsNullPen != false && IsNullBrush == false) WritePdfText(pPdf, "f ",  false);
				else if(IsNullPen == false && IsNullBrush != false) 
				{
					if(type == EmfPlusRecordType.EmfPolygon16) WritePdfText(pPdf, "h S ",  false);
					else WritePdfText(pPdf, "S ",  false); 
				}
				else WritePdfText(pPdf, "B ",  false);
			}

		DoEnd:
			return true;
		}

		/// <summary>
		/// Writes several polygons or polylines from one record. Each is painted on its own outside
		/// a path, and they are appended to the open path inside one.
		/// </summary>
		internal bool DoPolyPolygon16(EmfPlusRecordType type, int DataSize, IntPtr pData)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int i,j, n,m ; 
			int[] x = null ; 
			int[] y = null ; 
			int[] nn = null ; 
			pc.StrPolyPolygon16 ppl= new pc.StrPolyPolygon16();
			pc.LOGPEN pen;
			pc.LOGBRUSH brush; 
			string s;
			bool IsNullPen; 
			bool IsNullBrush; 

			// The header gives the number of polygons and the total number of points.
			ppl = (pc.StrPolyPolygon16) Marshal.PtrToStructure(pData,typeof(pc.StrPolyPolygon16));

			n = ppl.PolyCount; 
			m = ppl.PointCount ; 
			int r1 = Marshal.SizeOf(ppl); 

			// The per-polygon counts come first as 32-bit integers, followed by all the points as
			// 16-bit pairs.
			nn = new int[n]; 
			for(i=0; i<n; i++)
			{
				nn[i] = Marshal.ReadInt32(pData,r1); r1+= Marshal.SizeOf(Type.GetType("System.Int32"));
			}

			x = new int[m]; 
			y = new int[m]; 
			for(i=0; i<m; i++)
			{
				x[i] = Marshal.ReadInt16(pData,r1); r1 += Marshal.SizeOf(Type.GetType("System.Int16"));
				y[i] = Marshal.ReadInt16(pData,r1); r1 += Marshal.SizeOf(Type.GetType("System.Int16"));
			}
			
			pen = GetLogPen(out IsNullPen);
			brush = GetLogBrush(out IsNullBrush) ;
			if(IsNullPen == true &&  IsNullBrush == true) goto DoEnd; 

			if(IsNullBrush != true) WriteColor(brush.lbColor,false);
			if(IsNullPen != true) WriteColor(pen.lopnColor,true);

			s = string.Format("{0} w 1 J ",pen.lopnWidthX);
			WritePdfText(pPdf, s,  false);

			// m is reused as the running start index; counts [4,3] draw points 0-3 and then 4-6.
			m= 0; 
			for(j=0; j<n; j++)
			{
				for(i=0; i<nn[j]; i++)
				{
					s = string.Format("{0} {1} ",x[m+i],-y[m+i]);
					if(i == 0) s+= "m "; else s+= "l ";
					WritePdfText(pPdf, s,  false);
				}
				// Each subpolygon gets its own paint operator when outside a path.
				if(WritingPath == false) 
				{
					if(type == EmfPlusRecordType.EmfPolyPolyline16) IsNullBrush = true; 
					if(IsNullPen != false && IsNullBrush == false) WritePdfText(pPdf, "f ",  true);
					else if(IsNullPen == false && IsNullBrush != false) 
					{
						if(type == EmfPlusRecordType.EmfPolyPolygon16) WritePdfText(pPdf, "h S ",  true);
						else WritePdfText(pPdf, "S ",  true); 
					}
					else WritePdfText(pPdf, "B ",  true);
				}
				m += nn[j]; 
			}

		DoEnd:
			return true;
		}

		/// <summary>
		/// Writes cubic Bezier curves from 16-bit points. The To form starts at the current point
		/// and reads all points in triples; the plain form moves to the first point and reads
		/// triples after it.
		/// </summary>
		internal bool DoPolyBezier16(int DataSize, IntPtr pData, bool PolyBezierTo)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int i,n; 
			int[] x = null ; 
			int[] y = null ; 
			pc.StrPolyBezier16 pl = new pc.StrPolyBezier16(); 
			pc.LOGPEN pen;
			pc.LOGBRUSH brush; 
			string s="";
			bool IsNullPen=true; 
			bool IsNullBrush=true; 

			pl = (pc.StrPolyBezier16) Marshal.PtrToStructure(pData,typeof(pc.StrPolyBezier16));
			n = pl.count;
			// A record with no points writes nothing and keeps the current point.
			if(n==0) goto DoEnd;
			int r1 = Marshal.SizeOf(pl); 
			x = new int[n]; 
			y = new int[n]; 
			for(i=0; i<n; i++)
			{
				x[i] = Marshal.ReadInt16(pData,r1); r1 += Marshal.SizeOf(Type.GetType ("System.Int16"));
				y[i] = Marshal.ReadInt16(pData,r1); r1 += Marshal.SizeOf(Type.GetType("System.Int16"));
			}
			// Inside a path, color and width are skipped, and the null flags keep their initial
			// true values; the paint block below is skipped as well.
			if(WritingPath == false)
			{
				pen = GetLogPen(out IsNullPen);
				brush = GetLogBrush(out IsNullBrush) ;
				if(IsNullPen == true &&  IsNullBrush == true) goto DoEnd; 

				if(IsNullBrush != true) WriteColor(brush.lbColor,false);
				if(IsNullPen != true) WriteColor(pen.lopnColor,true);

				s = string.Format("{0} w 1 J ",pen.lopnWidthX);
				WritePdfText(pPdf, s,  false);
			}
			// For example, with 7 points in the plain form: m p0, then c p1-p3, then c p4-p6.
			if(PolyBezierTo) i = 0; 
			else
			{
				s = string.Format("{0} {1} m ",x[0],-y[0]);
				i = 1; 
			}
			// A trailing group of fewer than three points is left out.
			for(; i<n; i+=3)
			{
				if(i+3 > n) break; 
				s += string.Format("{0} {1} {2} {3} {4} {5} c ",
				x[i], -y[i],
				x[i+1], -y[i+1],
				x[i+2], -y[i+2]);
			}	
			// The last point in the record becomes the current point, even when it belonged to a
			// left-out incomplete group.
			if(n>0)
			{
				MoveToX = x[n-1]; 
				MoveToY = y[n-1]; 
			}
			WritePdfText(pPdf, s,  false);


			if(WritingPath == false) 
			{
				if(IsNullPen != false && IsNullBrush == false) WritePdfText(pPdf, "f ",  false);
				else if(IsNullPen == false && IsNullBrush != false)  WritePdfText(pPdf, "S ",  false);
				else WritePdfText(pPdf, "B ",  false);
			}
	
		DoEnd:
			return true;
		}

		/// <summary>
		/// Approximates the ellipse in the bounding rectangle with four Bezier quarter arcs,
		/// starting at the middle of the left edge and going through the top, right and bottom
		/// midpoints, with y negated.
		/// </summary>
		internal bool DoEllipse(int DataSize, IntPtr pData)
		{
			pc.ClsPdfOut pPdf = this.pPdf;

			int left, right, top, bottom, width, height ; 
			int x1, y1, x2, y2, x3, y3; 
            int left2;
            int top2;
			pc.LOGPEN pen;
			pc.LOGBRUSH brush; 
			string s="" ;
			bool IsNullPen; 
			bool IsNullBrush; 
			pc.StrRectangle rect;

			rect = (pc.StrRectangle) Marshal.PtrToStructure(pData,typeof(pc.StrRectangle));
			pen = pen = GetLogPen(out IsNullPen); 
			brush = brush = GetLogBrush(out IsNullBrush) ;
			if(IsNullPen == true &&  IsNullBrush == true) goto DoEnd; 

			if(IsNullBrush != true) WriteColor(brush.lbColor,false);
			if(IsNullPen != true) WriteColor(pen.lopnColor,true);

			s = string.Format("{0} w 1 J ",pen.lopnWidthX);
			WritePdfText(pPdf, s,  false);

			left = rect.BoundsLeft; 
			top = rect.BoundsTop; 
			right = rect.BoundsRight; 
			bottom = rect.BoundsBottom; 
			width = right - left; 
			height = bottom - top; 
			// r and rr are the half-width and half-height; integer division drops the odd unit.
			int r = width/2; 
			int rr = height/2;
			// The control points are set 0.57 times the radius from each arc's end point along its
			// tangent.
			float magic = 0.5700F ;

			int i = (int) (r*magic); 
			int j = (int) (rr*magic); 

            left2 = left;
            top2 = top;

            // For the rectangle 0,0,200,100: r=100, rr=50, i=57 and j=28, so the first arc is "0
            // -50 m 0 -22 43 0 100 0 c".
            x1 = left2;
            y1 = top2 + rr;
            x2 = left2;
            y2 = top2 + rr - j;
            x3 = left2 + r - i;
            y3 = top2;
			s+= string.Format("{0} {1} m {2} {3} {4} {5} {6} {7} c ",x1,-y1,x2,-y2,x3,-y3,left2+r,-top2);

			x1 = left2 + r + i; 
			y1 = top2; 
			x2 = left2 + width; 
			y2 = top2 + rr - j ; 
			x3 = left2 + width; 
			y3 = top2 + rr ; 
			s+= string.Format("{0} {1} {2} {3} {4} {5} c ",x1,-y1,x2,-y2,x3,-y3);

            x1 = left2 + width;
            y1 = top2 + rr + j;
            x2 = left2 + r + i;
            y2 = top2 + height;
            x3 = left2 + r;
            y3 = top2 + height;
			s+= string.Format("{0} {1} {2} {3} {4} {5} c ",x1,-y1,x2,-y2,x3,-y3);


            x1 = left2 + r - i;
            y1 = top2 + height;
            x2 = left2;
			y2 = top2 + rr + j ; 
			x3 = left2; 
			y3 = top2 + rr ; 
			s+= string.Format("{0} {1} {2} {3} {4} {5} c ",x1,-y1,x2,-y2,x3,-y3);

			WritePdfText(pPdf, s,  false);
					
			// A pen-only ellipse is closed with h before it is stroked; a filled one uses f or B.
			if(WritingPath == false) 
			{
				if(IsNullPen != false && IsNullBrush == false) WritePdfText(pPdf, "f ",  false);
				else if(IsNullPen == false && IsNullBrush != false) WritePdfText(pPdf, "h S ",  false);
				else WritePdfText(pPdf, "B ",  false);
			}

		DoEnd:
			return true;
		}

		/// <summary>
		/// Writes the memory DC's current world transform as a cm. Inside or after a path, where no
		/// q/Q resets state, the previous transform is undone first by its inverse; outside a path,
		/// an identity transform is skipped.
		/// </summary>
		internal bool WriteWorldTransform()
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			string s=""; 
			XFORM xm = new XFORM(); xm.eM11 = xm.eM22 = 1.0F;
			System.Drawing.Drawing2D.Matrix matrix ; 

			// The transform comes from the memory DC, which reflects the records played so far.
			xm = GetWorldTransform() ; 

			// Without a surrounding q/Q, cm operators accumulate, so the inverse of CurXm is
			// written first; for example, a previous 2x scale is undone by a 0.5 scale.
			if(PathFlag != 0)
			{
				if(CurXm.eM11 != 1.0F || CurXm.eM22 != 1.0F || CurXm.eM12 != 0.0F || 
					CurXm.eM21 != 0.0F || CurXm.eDx != 0.0F || CurXm.eDy != 0.0F) 
				{
					matrix = new System.Drawing.Drawing2D.Matrix(CurXm.eM11, CurXm.eM12, CurXm.eM21, CurXm.eM22 , CurXm.eDx , CurXm.eDy) ;
					if(matrix.IsInvertible == true) 
					{
						matrix.Invert() ;
						Single[] f = matrix.Elements;
						s=string.Format("{0} {1} {2} {3} {4} {5} cm ",FloatToStr(f[0]),
							FloatToStr(f[1]),FloatToStr(f[2]),FloatToStr(f[3]),FloatToStr(f[4]),FloatToStr(-f[5]));
						WritePdfText(pPdf, s,  true);
					}
				}
			}
			else
			{
				// Outside paths, each record runs inside its own q, so an identity transform needs
				// no output.
				if(xm.eM11 == 1.0F && xm.eM12 == 0.0F && xm.eM21 == 0.0F && 
					xm.eM22 == 1.0F && xm.eDx == 0.0F && xm.eDy == 0.0F ) goto DoEnd ; 
			}

			// The y translation is negated because content y values are negated for the flipped
			// page.
			s=string.Format("{0} {1} {2} {3} {4} {5} cm ",FloatToStr(xm.eM11),
				FloatToStr(xm.eM12),FloatToStr(xm.eM21),FloatToStr(xm.eM22),FloatToStr(xm.eDx),FloatToStr(-xm.eDy));

			WritePdfText(pPdf, s,  true);

			// CurXm tracks the transform now in force, so a later path undo can invert it.
			CurXm = xm; 

		DoEnd:
			return true; 
		}


		/// <summary>
		/// Undoes CurXm with its inverse (when it can be inverted), then applies xm, leaving xm as
		/// the transform in force; it is used after a path is painted to return to the transform at
		/// BeginPath.
		/// </summary>
		internal bool ResetWorldTransform(XFORM xm)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			string s ; 
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix(CurXm.eM11, CurXm.eM12, CurXm.eM21, CurXm.eM22 , CurXm.eDx , CurXm.eDy) ;
			if(matrix.IsInvertible == true) 
			{
				matrix.Invert() ;
				Single[] f = matrix.Elements;
				s=string.Format("{0} {1} {2} {3} {4} {5} cm ",FloatToStr(f[0]),
					FloatToStr(f[1]),FloatToStr(f[2]),FloatToStr(f[3]),FloatToStr(f[4]),FloatToStr(-f[5]));
				WritePdfText(pPdf, s,  true);
			}
			
			// xm is written even when it is the identity, which makes the result plain after the
			// inverse.
			s=string.Format("{0} {1} {2} {3} {4} {5} cm ",FloatToStr(xm.eM11),
				FloatToStr(xm.eM12),FloatToStr(xm.eM21),FloatToStr(xm.eM22),FloatToStr(xm.eDx),FloatToStr(-xm.eDy));

			WritePdfText(pPdf, s,  true);

			CurXm = xm; 
			return true; 
		}

		/// <summary>
		/// Each record replaces the stored rectangle instead of combining it with the previous one.
		/// </summary>
		internal bool DoIntersectClipRect(pc.StrRectangle rect)
		{
			ClipRect.left = rect.BoundsLeft;
			ClipRect.right = rect.BoundsRight;
			ClipRect.top = rect.BoundsTop;
			ClipRect.bottom = rect.BoundsBottom;
			IntersectClipRect = true; 
			return true; 
		}

		/// <summary>
		/// Starts a new subpath at the given point, with y negated.
		/// </summary>
		internal bool DoMoveTo(int x, int y)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			string s=string.Format("{0} {1} m ",x,-y);
			WritePdfText(pPdf, s,  false);
			return true; 
		}

		/// <summary>
		/// Draws a line segment with the current pen. Outside a path a null pen draws nothing;
		/// inside a path the segment is always added.
		/// </summary>
		internal bool DoLineTo(int x1, int y1, int x2, int y2)
		{
			pc.LOGPEN pen; 
			bool IsNullPen; 

			pen = GetLogPen(out IsNullPen);
			// Inside a path, the pen is not needed because the later paint record chooses the
			// colors.
			if(IsNullPen == true && WritingPath == false) goto DoEnd; 
			DoLineTo2(x1,y1,x2,y2,pen.lopnWidthX,pen.lopnColor); 
		DoEnd:
			return true; 
		}

		/// <summary>
		/// Inside a path, only the end point is written, because the PDF current point already
		/// holds the start. Outside a path, a complete stroked segment is written with its own
		/// color and width.
		/// </summary>
		internal bool DoLineTo2(int x1, int y1, int x2, int y2,int width, uint color)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			string s=""; 

			// The start point is not repeated, since the previous m or l left it as the current
			// point.
			if(WritingPath == true)
			{
				s=string.Format("{0} {1} l ",x2,-y2);
				WritePdfText(pPdf, s,  false);
			}
			else
			{
				WriteColor(color,true); 
				s=string.Format("{0} w 1 J ",width);
				WritePdfText(pPdf, s,  false);
				s=string.Format("{0} {1} m {2} {3} l S ",x1,-y1,x2,-y2);
				WritePdfText(pPdf, s,  false);
			}

			return true; 
		}

		/// <summary>
		/// Finds the font file able to draw the given UTF-16 characters and returns its index in
		/// FontFile, or -1. The order is: a file already tagged with ExtFontId, the font selected
		/// in the memory DC, any file already stored, then installed fonts of the same charset or
		/// face. IsCurFont is true only when the selected font's own data was used.
		/// </summary>
		internal unsafe int GetUnicodeFontFile(ushort[] str, int StrSize, out bool IsCurFont, bool IsAllLower)
		{
			byte[] FontData = null; 
			int i;
			int FontDataSize=0; 
			IntPtr hDC; 
			IntPtr hNewFont, hOldFont; 
			pc.ClsEnumFonts  EnumFonts = new pc.ClsEnumFonts(); 
			LOGFONT lFont; 
			int rc = 0; 
			IntPtr hDC2 = hMetaDC; 
			bool IsOTF; 

			// ValidateFontData fills this array with glyph indices for codes below 256, and
			// AddToFontFileTable copies it into the entry.
			byte[] LowGlyphs = new byte[256]; 

			IsCurFont = false; 

			// A file recorded with the current external id is reused only if it still covers every
			// character of this string.
			if(ExtFontId >= 0)
			{
				for(i=0; i<TotalFontFiles; i++)
				{
					int idx; 
					for(idx = 0; idx<FontFile[i].TotalExtFonts; idx++)
					{
						if(FontFile[i].ExtFont[idx] == ExtFontId)
						{
							if(ValidateFontData(hDC2, FontFile[i].FontData, FontFile[i].FontDataSize, str, StrSize, FontFile[i].LowGlyphs))
							{
								rc = i ; 
								goto DoEnd;  
							}
						}
					}
				}
			}

			// The selected font's data is tried first; PdcGetFontData returns null when the font
			// cannot draw every character.
			lFont = GetLogFont() ; 
			IsOTF = this.IsOTF(hDC2); 
			FontData = PdcGetFontData(hDC2, str, StrSize, out FontDataSize, lFont , LowGlyphs) ; 
			if(FontData!=null)
			{
				int idx; 
				idx = AddToFontFileTable(FontData, FontDataSize, lFont,LowGlyphs); 
				FontFile [idx].IsOpenType = IsOTF ; 
				IsCurFont = true; 
				rc = idx; 
				goto DoEnd; 
			}
			// When the selected OpenType font fails and IsAllLower is false, the search ends with
			// -1 instead of falling back to other fonts.
			if(IsOTF == true  && IsAllLower == false)
			{
				rc = -1; 
				goto DoEnd; 
			}

			// Reuses any stored file that already covers the string before the installed fonts are
			// enumerated.
			if(IsAllLower == false)
			{
				for(i=0; i<TotalFontFiles; i++)
				{
					if(ValidateFontData(hDC2, FontFile[i].FontData, FontFile[i].FontDataSize, str, StrSize, FontFile[i].LowGlyphs))
					{
						rc = i ;
						goto DoEnd;  
					}
				}
			}

			// Last resort: each installed font is created on the screen DC in turn and its data is
			// checked until one covers the string.
			FontDataSize = 0; 
			hDC = Win32.GetDC(IntPtr.Zero);

			int rc1 = -1; 
			OurEnumFonts(EnumFonts);
			int vert = 0; 
			byte charSet = lFont.lfCharSet ; 
			while(true)
			{
				for(i=0; i<EnumFonts.TotalLogFonts; i++)
				{
					byte xcharSet = EnumFonts.pLogFont[i].lfCharSet ; 
					// On the second pass, fonts with charset 1 (DEFAULT_CHARSET) are treated as 0
					// (ANSI_CHARSET), so they match the relaxed target.
					if(vert>0 && xcharSet == 1) xcharSet = 0; 
					// A font is skipped only when both its charset and its face name differ from
					// the selected font, so the same face is tried under any charset.
					if(xcharSet != charSet && lFont.lfFaceName != EnumFonts.pLogFont[i].lfFaceName) continue; 
					hNewFont = Win32.CreateFontIndirect(ref EnumFonts.pLogFont[i]); 
					if(hNewFont == IntPtr.Zero) continue ; 
					hOldFont = Win32.SelectObject(hDC, hNewFont); 
					FontData = PdcGetFontData(hDC, str, StrSize, out FontDataSize, EnumFonts.pLogFont[i],LowGlyphs); 
					Win32.SelectObject(hDC, hOldFont); 
					Win32.DeleteObject(hNewFont); 
					if(FontData!=null) 
					{
						rc1 = AddToFontFileTable(FontData, FontDataSize, EnumFonts.pLogFont[i],LowGlyphs); 
						break; 
					}
				}
				// A second pass with charset 0 runs only if nothing was found and the original
				// charset was above 2; vert limits it to one retry.
				if(rc1>=0 || vert>0 || charSet<=2) break; 
				charSet = 0; 
				vert = 1;  // don't go thru twice.
			}

			// The characters are recorded against the chosen file, so PdcGetFontData can later
			// accept the same file for them without parsing its cmap.
			if(rc1>= 0)
			{
				for(i=0; i<StrSize; i++)
				{
					AddToCharTable(rc1,str[i]); 
				}
			}
			Win32.ReleaseDC(IntPtr.Zero,hDC); 
			rc = rc1; 
		DoEnd:
			return rc; 
		}

		/// <summary>
		/// Adds a character to a font file's character list unless it is already there. The list
		/// grows by 100 entries at a time, allocated with one spare slot.
		/// </summary>
		internal bool AddToCharTable(int idx, ushort chr)
		{
			int i ; 
			int cnt = FontFile[idx].TotalChars; 
			for(i=0; i<cnt; i++) if(FontFile[idx].chars[i] == chr) break; 
			if(i<cnt) goto DoEnd; 
			// Growth happens one entry before the array is full, with the new capacity
			// TotalChars+100.
			if(cnt +1 >= FontFile[idx].MaxChars)
			{
				int maxcnt = FontFile[idx].TotalChars + 100; 
				if(FontFile[idx].chars==null) FontFile[idx].chars = new ushort[maxcnt + 1];
				else FontFile[idx].chars = ReAlloc(FontFile[idx].chars, maxcnt + 1);
				FontFile[idx].MaxChars = maxcnt; 
			}
			FontFile[idx].chars[cnt] = chr ; 
			FontFile[idx].TotalChars++; 
		DoEnd:
			return true; 
		}

		/// <summary>
		/// Appends one LOGFONT per installed font family, taken from a 12-point GDI font. Families
		/// whose Font constructor throws are skipped.
		/// </summary>
		internal bool OurEnumFonts(pc.ClsEnumFonts pFont)
		{
			LOGFONT lf;

			foreach (FontFamily fontfamily in System.Drawing.FontFamily.Families)
			{
				string str = fontfamily.Name;
				Font fntxx ;
 
				try 
				{
					// Some families cannot be created at the regular style, so the constructor can
					// throw; such families are skipped.
					fntxx = new Font(new System.Drawing.FontFamily(str), 12);
				 }
				catch (Exception)
				{
					continue; 
				}

				IntPtr hFont = fntxx.ToHfont(); 
				if(hFont == IntPtr.Zero) goto DoEnd; 
                // Fill in the LOGFONT info for the current font.
				int rc;
                // The first GetObject call with no buffer returns the size needed, and zero means
                // the font data cannot be read.
                rc = Win32.GetObject(hFont, 0, IntPtr.Zero);
                if (rc == 0)
                    goto DoEnd;

                rc = Win32.GetObject(hFont, rc, out lf);
                if (rc == 0)
		            goto DoEnd;


				// The array grows by 50 entries when full, with one spare slot.
				if(pFont.TotalLogFonts >= pFont.MaxLogFonts)
				{
					int n = pFont.TotalLogFonts + 50; 
					if(pFont.pLogFont == null || pFont.MaxLogFonts==0) pFont.pLogFont = new LOGFONT[n + 1];
					else pFont.pLogFont = ReAlloc(pFont.pLogFont, n + 1);
					pFont.MaxLogFonts = n; 
				}
				pFont.pLogFont[pFont.TotalLogFonts] = new LOGFONT();
				pFont.pLogFont[pFont.TotalLogFonts] = lf;
				pFont.TotalLogFonts++; 
				
			// Each path through the loop body deletes the GDI font handle and disposes the Font,
			// so no handles build up across families.
			DoEnd:
				DeleteObject(hFont) ;  //Delete font when done validating
				fntxx.Dispose(); 
			}
			return true; 
		}


		/// <summary>
		/// Returns the index of a font file holding this data, adding an entry when no identical
		/// file exists. The new entry gets its own copy of LowGlyphs and is tagged with ExtFontId
		/// when one is set.
		/// </summary>
		internal int AddToFontFileTable(byte[] FontData, int FontDataSize, LOGFONT lFont, byte[] LowGlyphs)
		{
			int i;
			// FontFileExists matches by size, charset and bytes, and also tags a match with
			// ExtFontId, so duplicate data shares one entry.
			if((i = FontFileExists(FontData, FontDataSize, lFont, true))>= 0) return i; 
			if(TotalFontFiles >= MaxFontFiles)
			{
				// The table grows to 5/4 of its size, or by 10 when that is not enough; from empty
				// it gets 10 entries, from 40 it gets 50.
				int maxidx = MulDiv(MaxFontFiles,5,4); 
				if(maxidx <= TotalFontFiles) maxidx = TotalFontFiles + 10; 
				if(FontFile==null) FontFile = new pc.ClsFontFile[maxidx + 1];
				else FontFile = ReAlloc(FontFile, maxidx + 1); 
				if(FontFile == null)
				{
					PrintError(23,"AddToFontFileTable");
					return -1;  // Failed
				}
				MaxFontFiles = maxidx; 
			}
			int rc = TotalFontFiles; 
			TotalFontFiles+=1; 
			FontFile[rc] = new pc.ClsFontFile();
			FontFile[rc].FontData = FontData;
			FontFile[rc].FontDataSize = FontDataSize;
			FontFile[rc].lFont = lFont; 
			FontFile[rc].LowGlyphs = new byte[256] ; 
			// LowGlyphs is copied element by element, so the caller's buffer can be reused for the
			// next search.
			for(i=0; i<256; i++) FontFile[rc].LowGlyphs[i] = LowGlyphs[i]; 
			FontFile[rc].ObjNbr = -1;
			// Room for 501 external ids; FontFileExists stops tagging once the count nears
			// MAX_EXT_FONTS.
			FontFile[rc].ExtFont = new int[501]; 
			FontFile[rc].TotalExtFonts = 0; 
			// The first external id is recorded at creation; later ones are added by
			// FontFileExists.
			if(ExtFontId >= 0) 
			{
				FontFile[rc].ExtFont[0] = ExtFontId; 
				FontFile[rc].TotalExtFonts = 1;
			}

			return rc ; 
		}

		/// <summary>
		/// Returns the font program of the font selected in hDC, or null when it has none or when
		/// it cannot draw every character of str. FontDataSize receives the length, or 0.
		/// </summary>
		internal unsafe byte[] PdcGetFontData(IntPtr hDC, ushort[] str, int StrSize, out int FontDataSize, LOGFONT lFont, byte[] LowGlyphs)
		{
			byte[] FontData= null ; 
			bool IsValid = false; 

			FontDataSize = 0; 

			// A size query with no buffer; GDI's error value becomes -1 after the cast, so only a
			// positive size means the data can be read.
			FontDataSize = (int) Win32.GetFontData(hDC, 0, 0, IntPtr.Zero, 0); 
			if(FontDataSize>0) 
			{
				FontData = GenerateFontData(hDC, out FontDataSize); 
				if(FontData == null) goto DoEnd; 
				IsValid = false; 
				// Shortcut: when an identical file is already stored and its recorded characters
				// include every distinct character in str, the data is accepted without parsing
				// its cmap.
				if(str!=null && StrSize>0)
				{
					int idx = FontFileExists(FontData, FontDataSize, lFont, false); 
					if(idx>=0)
					{
						ushort[] fontchars = FontFile[idx].chars ; 
						int cntchars = FontFile[idx].TotalChars ;
						int i,j; 
						// Characters repeated earlier in str are skipped, and the loop stops at
						// the first one missing from the stored list.
						for(i=0; i<StrSize; i++)
						{
							for(j=0; j<i; j++) if(str[j] == str[i]) break; 
							if(j<i) continue; 
							for(j=0; j<cntchars; j++)
							{
								if(fontchars[j]== str[i]) break; 
							}
							if(j==cntchars) break; 
						}
						if(i == StrSize)
						{
							IsValid = true; 
						}
					}
				}

				// Otherwise the cmap and GDI glyph lookups decide, and they also fill LowGlyphs.
				if(IsValid==false && FontData!=null && FontDataSize>0)
				{
					IsValid = ValidateFontData(hDC, FontData, FontDataSize,str, StrSize, LowGlyphs); 
				}
			}
			// Rejected data is dropped, so callers can test the result for null.
			if(IsValid == false)
			{
				FontDataSize = 0; 
				FontData = null; 
			}
		DoEnd:
			return FontData; 
		}

		/// <summary>
		/// Checks whether the font data covers every character of str with code 32 or above. It
		/// reads format 0 and format 4 cmap subtables from the big-endian sfnt data, then asks GDI
		/// for the glyph of each character still uncovered. pGlyphs receives glyph indices for
		/// codes below 256. An empty string is always accepted.
		/// </summary>
		internal bool ValidateFontData(IntPtr hDC, byte[] FontData, int FontDataSize, ushort[] str, int StrSize, byte[] pGlyphs)
		{
			int i,j,k;
			bool IsValid = false; 
			pc.ClsOffset offsetTable;
			pc.ClsTableDir dirTable; 
			// Sized to at least 256 entries; entries at or beyond StrSize are never read.
			bool[] validstrSave = new bool[StrSize > 256 ? StrSize : 256]; 

			// pGlyphs is cleared first, so codes with no mapping read as glyph 0.
			if(pGlyphs != null) for(i=0; i<256; i++) pGlyphs[i] = 0;

			for(i=0; i<StrSize; i++) validstrSave[i] = false;

			int rdoff = 0; 
			// Reads the sfnt header and then one directory entry per table; the font data is
			// big-endian, so FixShort and FixLong swap each value.
			offsetTable = new pc.ClsOffset(FontData, ref rdoff);
			int n = FixShort(offsetTable.NumTables); 
			for(i=0; i<n;i++)
			{
				dirTable = new pc.ClsTableDir(FontData, ref rdoff);
				string type = dirTable.type ; 
				int offset = FixLong(dirTable.offset); 
				int tableoff = offset; 
				int totlen = FixLong(dirTable.length);
				// A table extending past the data ends the scan.
				if(offset+totlen>FontDataSize) 
				{
					break; 
				}

				// The break after the cmap block ends the table scan, so reusing n and i inside it
				// does not affect the outer loop.
				if(type == "cmap") 
				{
 					pc.ClsCmapHdr pCmapHdr; 
					int x; 	
					pc.ClsCmapFmt pFmt; 

					pCmapHdr = new pc.ClsCmapHdr(FontData, ref offset); 
					n = FixShort(pCmapHdr.NumSubtables) ; 
					x = FixShort(pCmapHdr.version) ; 
					
					if(x!=0) 
					{
						break; 
					}
					// A version other than 0, or more than 100 subtables, is treated as unusable.
					if(n<0 || n >100)
					{
						break;
					}
					for(j=0; j<n; j++)
					{
						pc.ClsCmapSubTable pSub; 
						pSub = new pc.ClsCmapSubTable(FontData, ref offset); 
						int off2 = tableoff + (int) FixLong(pSub.offset) ; 
						if(off2 >= FontDataSize) break; 
						ushort fmt =  pc.MakeUshort(FontData, ref off2); 
						int fmt1 = FixShort(fmt) ; 
						int platform = FixShort(pSub.PlatformId);
						int plat1 = FixShort(pSub.PlatformSpecId);
						// A Windows Unicode (3,1) format-4 subtable is accepted at once only when
						// there are no characters to check.
						if(platform == 3 && plat1 == 1 && fmt1 == 4  && StrSize == 0) 
						{
							IsValid = true; 
							break; 
						}
						// Format 0 maps single-byte codes directly; its 256 glyph ids fill
						// pGlyphs, and every character below 256 counts as covered.
						if(fmt1 == 0) 
						{
							off2 = tableoff + (int) FixLong(pSub.offset) ; 
							pFmt = new pc.ClsCmapFmt(FontData, ref off2); 
							if(pGlyphs != null) for(i=0; i<256; i++) pGlyphs[i] = (byte) pFmt.glyphs[i]; 
							for(i=0; i<StrSize; i++) 
								if(str[i] < 256) validstrSave[i] = true; 
						}
						else if(fmt1 == 4)
						{
							
							// Format 4 stores segment end codes, a reserved pad, and then start
							// codes; a character is covered when it falls within any segment.
							off2 = tableoff + (int) FixLong(pSub.offset);
							pc.ClsCmapFmt4 pFmt4; 
							int seglen, startoff, j1; 
							ushort[] starts; 
							ushort[] ends; 

							pFmt4 = new pc.ClsCmapFmt4(FontData, ref off2) ; 
							// The header field is twice the segment count, so it is halved; 0x0014
							// after the byte swap means 10 segments.
							seglen = FixShort(pFmt4.SegCount)/2;  //Devide by 2
							startoff = off2; 
							ends = new ushort[seglen+1] ; 
							for(x=0; x<seglen; x++ ) 
							{
								ushort val = pc.MakeUshort(FontData, ref startoff);
								ends[x] = FixShort(val); 

							}
							// Skips the 16-bit reserved pad between the end-code and start-code
							// arrays.
							pc.MakeUshort(FontData, ref startoff ) ; 
							starts = new ushort[seglen+1] ; 
							for(x=0; x<seglen; x++ ) 
							{
								ushort val = pc.MakeUshort(FontData, ref startoff);
								starts[x] = FixShort(val); 
							}
							for(x=0; x<StrSize; x++)
							{
								// Control characters below 32 are not checked.
								if(str[x] <  32) continue; 
								for(k=0; k<x; k++) if(str[k] == str[x]) break; 
								if(k<x)
								{
									validstrSave[x] = true; 
									continue; 
								}
								for(j1=0; j1<seglen; j1++)
								{
									if(starts[j1] <= str[x] && ends[j1] >= str[x])
									{
										validstrSave[x] = true; 
										break; 
									}
								}
								// The first character outside every segment stops the format-4
								// check, and the GDI lookup below handles the rest.
								if(j1==seglen) break; 
							}
						}
					}
					// Only the first cmap table is examined.
					break; 
				}
			}
			// Characters still uncovered are resolved one by one with GetGlyphIndices; the loop
			// stops at the first failure, and reaching the end of str means success.
			for(j=0; j<StrSize; j++) 
				if(str[j] >= 32 && !validstrSave[j])
				{
					if(hDC == IntPtr.Zero) break; 
					ushort nOut = GetGlyphIndex(hDC, str[j]); 
					if(nOut == 0xFFFF) break; 
					if(str[j] < 256)
					{
						// Codes below 256 must map to glyphs below 256, because LowGlyphs stores
						// one byte per code.
						if(nOut >= 256) break; 
						if(pGlyphs != null) pGlyphs[str[j]] = (byte) nOut;
					}
				}
			IsValid = j==StrSize; 
			return IsValid;
		}

		/// <summary>
		/// Returns the index of a stored file whose data matches byte for byte with the same
		/// charset, or -1. On a match it also tags the file with ExtFontId when one is set and not
		/// yet listed.
		/// </summary>
		internal int FontFileExists( byte[] FontData, int FontDataSize, LOGFONT lFont, bool release)
		{
			int i,j;
			for(i=0; i<TotalFontFiles; i++)
			{
				// Size and charset are compared first, which rules out most entries before the
				// byte comparison.
				if(FontFile[i].FontDataSize != FontDataSize) continue;  
				if(FontFile[i].lFont.lfCharSet != lFont.lfCharSet)  continue;  
				for(j=0; j<FontDataSize; j++) if(FontFile[i].FontData[j] != FontData[j]) break; 
				if(j<FontDataSize) continue; 

				// The tag list stops growing once adding one more would reach MAX_EXT_FONTS.
				if(ExtFontId >= 0 && FontFile[i].TotalExtFonts+1 < MAX_EXT_FONTS)
				{
					for(j=0; j<FontFile[i].TotalExtFonts; j++) if(FontFile[i].ExtFont[j] == ExtFontId) break; 
					if(j == FontFile[i].TotalExtFonts)
					{
						int cnt = FontFile[i].TotalExtFonts; 
						FontFile[i].ExtFont[cnt] = ExtFontId; 
						FontFile[i].TotalExtFonts++; 
					}
				}

				return i ; 
			}
			return -1;
		}

		/// <summary>
		/// Returns font program data for the font selected in hDC. An OpenType font is copied
		/// whole; a TrueType font is rebuilt from ten of its tables, each padded to 4 bytes with
		/// checksums in a new directory. If any table is missing, the result is null.
		/// </summary>
		internal unsafe byte[] GenerateFontData(IntPtr hDC, out int pFontDataSize)
		{
			
			byte[] pData = null;  
			string[] Tables = new string[10]; 
			int i,j,size, x ; 
			int nTables= 0; 
			int Allocated; 
			int searchRange, entrySelector;
			pc.ClsOffset offsetTable = new pc.ClsOffset(null, ref pc.SkipInt);  
			pc.ClsTableDir dirTable = new pc.ClsTableDir(null, ref pc.SkipInt); 

			pFontDataSize = 0; 
			// For OpenType data, the whole font is read in one call and no directory is rebuilt.
			if(IsOTF(hDC))
			{
				size = (int) Win32.GetFontData(hDC, 0, 0, IntPtr.Zero, 0);
				if(size == -1) goto DoEnd; 
				pData = new byte[size+1] ; 
				Win32.GetFontData(hDC, 0, 0, pData, (uint) size); 
				pFontDataSize = size; 
				goto DoEnd; 
			}

		// Build a table directory for our TrueType file.
		// These are the tables that we require:

			Tables[nTables] = "head"; //File header
			// These ten tables are the only ones copied; any other table in the font is left out
			// of the rebuilt file.
			nTables++; 
			Tables[nTables] = "hhea"; //Horizontal header
			nTables++; 
			Tables[nTables] = "loca";  //Glyph offset table
			nTables++; 
			Tables[nTables] = "maxp";  //Maximum profile
			nTables++; 
			Tables[nTables] = "cvt ";  //control value table
			nTables++; 
			Tables[nTables] = "prep";  //Control value program
			nTables++; 
			Tables[nTables] = "glyf";  //glyph data
			nTables++; 
			Tables[nTables] = "hmtx";  //horizontal metrics
			nTables++; 
			Tables[nTables] = "fpgm";  //	Font program
			nTables++; 
			Tables[nTables] = "cmap";
			nTables++; 

			// The header and directory come first, and table data is appended after them while
			// Allocated tracks the end.
			Allocated = pc.ClsOffset.SizeOf() + nTables * pc.ClsTableDir.SizeOf();
			pData = new byte[Allocated] ; 

			// 0x00010000 is the TrueType version value, stored byte-swapped so it appears
			// big-endian in the data.
			offsetTable.ScalerType = (uint) FixLong(0x00010000); 
			offsetTable.NumTables = FixShort((ushort) nTables); 

			x  = nTables;
			entrySelector = 0;		// log2(nTables)
			while(x>=2) 
			{
				x-=1; entrySelector+=1; 
			}
			searchRange = (1 << entrySelector) * 16 ; 
			offsetTable.SearchRange = FixShort((ushort) searchRange); 
			offsetTable.EntrySelector = FixShort((ushort) entrySelector) ; 
			offsetTable.RangeShift = FixShort( (ushort) (nTables * 16 - searchRange)); 
			x = 0; 
			// x now points past the header, where the first directory entry goes.
			offsetTable.Save(pData, ref x); 
		
			for(i=0; i<nTables ; i++)
			{
				// A size query for each table; GDI's error value becomes -1, and any missing table
				// makes the whole result null.
				size = (int) Win32.GetFontData(hDC, MakeTableName(Tables[i]), 0, IntPtr.Zero, 0);
				if(size == -1) 
				{
					pData = null; 
					goto DoEnd; 
				}
			// Table must be 'aligned' and padded with zeros
			// to a multiple of a 4-byte boundary.

				int size1 = 4* ((size + 3)/4); 
				// The buffer grows by the table size rounded up to 4; for example, a 13-byte table
				// takes 16 bytes.
				pData = ReAlloc(pData,Allocated + size1);

				byte[] temp = new byte[size1] ; 
				Win32.GetFontData(hDC, MakeTableName(Tables[i]), 0, temp, (uint) size); 
				// Only the real table bytes are copied, and the padding is then zeroed.
				CopyArray(temp, 0, pData,Allocated, size); 	

				if(size1 > size)
				{
					for(j=size; j<size1; j++)
					{
						pData[Allocated + j] = 0; 
					}
				}

			// Building our new TrueType file also requires that we
			// compute the check sums for each table.

				//Write out the table directory as we go, too.
				dirTable.type = Tables[i]; 
				dirTable.offset = FixLong(Allocated); 
				dirTable.length = FixLong(size); 
				// The checksum covers the padded length; offset, length and checksum are stored
				// big-endian.
				dirTable.CheckSum = FixLong(TableCheckSum(pData,Allocated, size1));
				// Directory entries are written in table order, and each Save advances x to the
				// next slot.
				dirTable.Save(pData, ref x) ; 


				Allocated +=size1; 
			}		
			pFontDataSize = Allocated; 
		DoEnd: 

			return pData; 
		}

		/// <summary>
		/// A font without a 'glyf' table has no TrueType outlines and is treated as OpenType; GDI's
		/// error value becomes -1 after the cast.
		/// </summary>
		internal unsafe bool IsOTF(IntPtr hDC)
		{
			int nOTF = (int) Win32.GetFontData(hDC, MakeTableName("glyf"), 0, IntPtr.Zero, 0);
			bool IsOTF = nOTF == -1; 
			return IsOTF; 
		}

		/// <summary>
		/// Packs a four-character tag into the DWORD form that GetFontData takes, first character
		/// in the low byte; "glyf" gives 'f'&lt;&lt;24 | 'y'&lt;&lt;16 | 'l'&lt;&lt;8 | 'g'. Tags
		/// need four characters, so "cvt " keeps its trailing space.
		/// </summary>
		internal uint MakeTableName(string x)
		{
			return ((uint) x[3] << 24) | ((uint) x[2] << 16) | ((uint) x[1] << 8) | (uint)x[0]; 
		}

		/// <summary>
		/// Returns the index of a font entry with the same face and attributes, adding one if none
		/// exists. The growth rule matches the font-file table.
		/// </summary>
		internal int AddToFontTable(string typeface, LOGFONT lFont , bool IsUnicode, int FontFileIdx)
		{
			int i;
			if((i = FontExists(typeface, lFont, IsUnicode, FontFileIdx))>= 0) return i; 
			if(TotalFonts >= MaxFonts)
			{
				int maxfont = MulDiv(MaxFonts,5,4); 
				if(maxfont <= TotalFonts) maxfont = TotalFonts + 10; 
				if(font==null) font = new pc.ClsPdfFont[maxfont + 1];
				else font = ReAlloc(font, maxfont + 1); 
				if(font == null)
				{
					PrintError(23,"AddToFontTable");
					return -1;  // Failed
				}
				MaxFonts = maxfont; 
			}
			int rc = TotalFonts; 
			TotalFonts+=1; 
			font[rc] = new pc.ClsPdfFont();
			font[rc].typeface = typeface ; 
			font[rc].lFont = lFont; 
			font[rc].IsUnicode = IsUnicode; 
			font[rc].FontFileIdx = FontFileIdx; 
			return rc ;
		}

		/// <summary>
		/// Looks for a font entry by face (case-insensitive), Unicode flag, font file and the
		/// LOGFONT style fields. Height and width are not compared, so one entry serves every size
		/// of a face.
		/// </summary>
		internal int FontExists(string typeface, LOGFONT lFont , bool IsUnicode, int FontFileIdx)
		{
			int i;
			for(i=0; i<TotalFonts; i++)
			{
				// The comparison ignores case, so face names differing only in case share an
				// entry.
				if(string.Compare(font[i].typeface, typeface, true) != 0)
					continue;
				if(font[i].IsUnicode != IsUnicode) continue; 
				if(font[i].FontFileIdx != FontFileIdx) continue; 
				if(font[i].lFont.lfEscapement != lFont.lfEscapement) continue; 
				if(font[i].lFont.lfOrientation != lFont.lfOrientation) continue; 
				if(font[i].lFont.lfWeight != lFont.lfWeight) continue; 
				if(font[i].lFont.lfItalic != lFont.lfItalic) continue; 
				if(font[i].lFont.lfUnderline != lFont.lfUnderline) continue; 
				if(font[i].lFont.lfStrikeOut != lFont.lfStrikeOut) continue; 
				if(font[i].lFont.lfCharSet != lFont.lfCharSet) continue; 
				if(font[i].lFont.lfOutPrecision != lFont.lfOutPrecision) continue; 
				if(font[i].lFont.lfClipPrecision != lFont.lfClipPrecision) continue; 
				if(font[i].lFont.lfQuality != lFont.lfQuality) continue; 
				if(font[i].lFont.lfPitchAndFamily != lFont.lfPitchAndFamily) continue; 
				break;
			}
			if(i<TotalFonts) return i; 
			else return -1;
		}


		/// <summary>
		/// Reduces a TrueType font file to the glyphs in its glyph list. It reads the glyph count
		/// and loca format, loads every glyph offset, adds glyph 0 and the components of compound
		/// glyphs, sorts the list, and replaces the file data with the rebuilt subset.
		/// </summary>
		internal bool CompressFontFile(int idx)
		{
			byte[] pSrc = FontFile[idx].FontData; 
			byte[] pDest; 
			int  nSrc = FontFile[idx].FontDataSize; 
			int nDest, glyphcnt,j,n;
			int off = 0,offsize=0; 
			uint fmt;
			bool r4; 
			int[] offsets = null; 
			ushort[] gl; 

			// numGlyphs is the 16-bit value at offset 4 of the maxp table.
			int rd0 = GetFontTablePtr(pSrc,"maxp",out pc.SkipInt); 
			rd0 += 4 ; 
			glyphcnt = pc.MakeUshort(pSrc, ref rd0) ; 
			glyphcnt = FixShort( (ushort) glyphcnt); 

			// indexToLocFormat is the 16-bit value at offset 50 of the head table; r4 selects
			// 32-bit loca entries, otherwise 16-bit entries are doubled.
			rd0 = GetFontTablePtr(pSrc,"head", out pc.SkipInt); 
			rd0 += 50 ; 
			fmt = pc.MakeUshort(pSrc ,ref rd0) ; 
			fmt = FixShort ((ushort) fmt); 
			r4 = True((int)fmt); 

			// loca holds one more entry than there are glyphs, so glyph g runs from offsets[g] to
			// offsets[g+1].
			offsets = new int[glyphcnt + 1]; 
			rd0 = GetFontTablePtr(FontFile[idx].FontData,"loca",out offsize); 
			for(off = 0; off < glyphcnt+1; off++)
			{
				if(r4)
				{
					fmt = pc.MakeUint(FontFile[idx].FontData, ref rd0); 
					offsets[off] = FixLong((int)fmt); 
				}
				else
				{
					ushort v1 = pc.MakeUshort(FontFile[idx].FontData, ref rd0)  ; 
					offsets[off] = 2 * FixShort(v1); 
				}
			}
					

			// Glyph 0 is always kept in the subset.
			AddToGlyphTable(idx, 0); 
			// Glyphs used as components of compound glyphs are added, so the kept outlines stay
			// complete.
			UpdateInUseGlyphTable(idx, offsets, glyphcnt); 

			n = FontFile[idx].TotalGlyphs; 
			gl = FontFile[idx].glyph; 
			// The list is sorted ascending because GenerateCompressedFontData takes its last entry
			// as the highest glyph id.
			for(off = 0; off < n; off++)
			{
				for(j=off+1; j<n; j++) if(gl[j] < gl[off])
				{
					ushort tt = gl[off] ; 
					gl[off] = gl[j];
					gl[j] = tt; 
				}
			}
			// The subset replaces the original data, so later size and byte comparisons see the
			// reduced file.
			pDest = GenerateCompressedFontData(idx, offsets,  glyphcnt, out nDest); 
			FontFile[idx].FontData = pDest; 
			FontFile[idx].FontDataSize = nDest; 
			return true; 
		}

		/// <summary>
		/// Writes the PDF font objects for one font entry and returns the number of the top-level
		/// font object, or -1 if the GDI font cannot be created. A non-Unicode font becomes a
		/// simple font with a widths array. A Unicode font becomes a Type0/Identity-H font with a
		/// CIDFontType2 descendant, and its font file is embedded once and shared.
		/// </summary>
		private unsafe int WriteFontObjects(int idx, IntPtr hDC)
		{
			int i ; 
			pc.ClsPdfOut pPdf = this.pPdf;
			int WidthObj = 0; 
			int DsrObj = 0; 
			int OtfObj=0; 
			int CidObj = 0; 
			int FontObj = 0; 
			int first = 30; 
			int k = 0; 
			int maxWidth = 0; 
			IntPtr hFont;
			LOGFONT lFont; 
			TEXTMETRIC tm; 
			IntPtr hOldFont; 
			int[] Widths = new int[256]; 
			string s,t; 

			int n,j; 
			int i1; 
			int FontDataSize=0; 
			byte[] FontData = null; 
			bool XPChar ; 

			lFont = font[idx].lFont; 
			XPChar = font[idx].IsUnicode;  
			// A height of -1000 sets the em to 1000 units, so the widths and metrics come out in
			// the thousandths of an em that PDF font dictionaries use.
			lFont.lfHeight = -1000 ;  //Em Height
			lFont.lfWidth = 0; 
			hFont = Win32.CreateFontIndirect(ref lFont); 
			if(hFont == IntPtr.Zero) 
			{
				FontObj = -1; 
				goto DoNull; 
			}
			hOldFont = Win32.SelectObject(hDC, hFont); 
			Win32.GetTextMetrics(hDC,out tm);
			Win32.GetCharWidth(hDC, 0, 255, Widths);
			// Widths for codes 30 to 255 go into a separate array object, matching /FirstChar 30
			// and /LastChar 255; maxWidth feeds the bounding box.
			if(font[idx].IsUnicode == false)  
			{
				WidthObj = BeginPdfObject(); 
				WritePdfText(pPdf, "[ ",  false);
				for(i=first; i<256; i++)
				{
					t = string.Format("{0} ",Widths[i]);
					WritePdfText(pPdf, t, ((k == 30) ?true:false));
					if(k == 30) k = 0; 
					if(Widths[i] > maxWidth) maxWidth = Widths[i] ;  
					k+=1;
				}
				WritePdfText(pPdf, "] ",  true);
				EndPdfObject();
			}

			// The base font name is the face with its spaces removed; for example, a three-word
			// face in bold becomes the words joined, followed by ",Bold".
			char[] fn=new char[50] ; 

			k=0; 
			j=0; 
			while(k <  lFont.lfFaceName.Length)
			{
				char c = lFont.lfFaceName[k];
				if(c != ' ') fn[j] = c ;
				else j--; 
				k+=1; 
				j+=1; 
			}
			string s1 = new string(fn,0, j);
			// Any weight above FW_REGULAR counts as bold in the name.
			if(lFont.lfWeight > FW_REGULAR) 
			{
				s1 += ",Bold";
			}
			if(True(lFont.lfItalic)) 
			{
				s1 += ",Italic";
			}

		// Build the Font descriptor object; that gives the font prefs
			//Do this before the TTF data 

			bool IsOTFEmbedOk = false; 

			// Only Unicode fonts with a font file are embedded, and the data is written only the
			// first time a file is referenced.
			if(XPChar && font[idx].FontFileIdx >= 0)
			{
				int idx1 = font[idx].FontFileIdx; 
				OtfObj = FontFile[idx1].ObjNbr ; 
				
				// A file already written keeps its ObjNbr, and later fonts reuse that object.
				if(OtfObj < 0)
				{
					if(FontFile[idx1].IsOpenType == false) 
					{
						CompressFontFile(idx1); 
					}

					FontDataSize = FontFile[idx1].FontDataSize ; 
					FontData = FontFile[idx1].FontData ; 
					IsOTFEmbedOk = true; 
				}
			}

			if(IsOTFEmbedOk == true)
			{
				int len; 
				bool compress = true; 

				// In the uncompressed fallback, the hex output is flushed every 5000 bytes.
				len = 5000; 
				n=0; 
				s="";
				int idx2 = font[idx].FontFileIdx; 

				// StreamType 2 collects the data in pResource, apart from the object buffer, until
				// FlushPdfResource writes it inside the stream.
				pPdf.StreamType = 2;
				pPdf.ResourceLen=0; 
				pPdf.indents = 8;
				if(compress)
				{
					int outlen=0;
					// Deflated bytes are stored one per char in pResource.
					byte[] cp = SsDeflate(FontData, FontDataSize, out outlen);

					if(outlen>0)
					{
						pPdf.pResource = new char[outlen] ;
						for(j=0; j<outlen; j++) pPdf.pResource[j] = (char) cp[j];
						pPdf.ResourceLen = outlen; 
						s="FlateDecode";
					} 
					else
					{
						compress = false; 
					}
				}

				// If deflation produced nothing, the font is written as ASCIIHex, ending with the
				// ">" marker.
				if(compress == false)
				{
					for(i1=0; i1<FontDataSize; i1++)
					{
						if(n >= len) 
						{
							FlushPdfLine(pPdf);
							n=0; 
						}
						char aa = (char) FontData[i1]; 
						PutPdfHexChar(pPdf, aa);
						n++;
					}
					WritePdfText(pPdf, ">", true);
					s="ASCIIHexDecode"; 
				}
				pPdf.StreamType = 0;
				pPdf.indents = 0;
				// The object begins only after the stream data has been prepared, so ResourceLen
				// is known for /Length.
				OtfObj = BeginPdfObject(); 
				FontFile[idx2].ObjNbr = OtfObj; 
				WritePdfText(pPdf, "<<",  false);
				// /Length is the stored stream length, and /Length1 the font size before
				// compression.
				t=string.Format("/Filter /{0} /Length {1} /Length1 {2}",s,pPdf.ResourceLen,FontDataSize);
				WritePdfText(pPdf, t, false);
				WritePdfText(pPdf, ">>", true);
				WritePdfText(pPdf, "stream",  true);
				pPdf.indents = 0;
				// The stream is encrypted with its own object number, after compression.
				if(encrypt==true && pPdf.ResourceLen>0)
				{
					enc.EncryptString(pPdf.pResource, pPdf.ResourceLen, (uint) OtfObj,0); 
				}
				FlushPdfResource(pPdf);
				WritePdfText(pPdf, "endstream",  true);
				EndPdfObject();
			}

			DsrObj = BeginPdfObject();
			WritePdfText(pPdf, "<<",  true);
			pPdf.indents += 2;
			WritePdfText(pPdf, "/Type/FontDescriptor",  true);

			WritePdfText(pPdf, "/FontName/",  false);
			WritePdfText(pPdf, s1,  true);
			// The ascent doubles as the cap height, and the descent is written negated.
			t=string.Format("/Ascent {0}/CapHeight {1}/Descent {2}",tm.tmAscent, tm.tmAscent,-tm.tmDescent);
			WritePdfText(pPdf, t,  true);

			// Descriptor flags: 4 (symbolic) for charset 2, otherwise 32 (nonsymbolic); 64 for
			// italic; 1 when the low pitch bits equal 1; 8 when the family bits equal 64.
			int flg = 0 ; 

			if(lFont.lfCharSet == 2) {flg |= 4;} else {flg |= 32;}

			if(True(tm.tmItalic)) {flg |= 64;}
			if((tm.tmPitchAndFamily & 15) == 1) {flg |= 1;}
			if((tm.tmPitchAndFamily & 240) == 64) {flg |= 8;}
			t=string.Format("/Flags {0}", flg);
			WritePdfText(pPdf, t,  true);
			// The Unicode box is UNICHAR_DEF_WIDTH wide, while the simple font uses the largest
			// width found among codes 30-255.
			if(XPChar == true) 
			{
				t = string.Format("/FontBBox [{0} {1} {2} {3}]",
					0,-tm.tmDescent,UNICHAR_DEF_WIDTH,tm.tmAscent); 
				WritePdfText(pPdf,  t,  true);
			}
			else 
			{
				t = string.Format("/FontBBox [{0} {1} {2} {3}]",
					0,-tm.tmDescent,maxWidth,tm.tmAscent); 
				WritePdfText(pPdf, t,  true);
			}
			t = string.Format("/ItalicAngle {0}/StemV {1}",True(tm.tmItalic) ? -10 : 0,0); 
			WritePdfText(pPdf, t,  true);

			// FontFile2 is referenced only when an embedded stream exists.
			if(OtfObj > 0)
			{
				t=string.Format("/FontFile2 {0} 0 R",OtfObj);
				WritePdfText(pPdf, t,  true);
			}
			pPdf.indents -= 2;
			WritePdfText(pPdf, ">>",  true) ; 
			EndPdfObject();

			// The descendant maps character ids straight to glyph ids, because Identity-H content
			// carries glyph indices.
			if(XPChar == true)
			{
				CidObj = BeginPdfObject();
				WritePdfText(pPdf, "<<",  true);
				pPdf.indents += 2;
				t="/Type/Font/Subtype/CIDFontType2";
				t = t + "/BaseFont/"; 
				t = t + s1;
				t = t + "/CIDToGIDMap/Identity"; 
				WritePdfText(pPdf, t,  true);
				WritePdfText(pPdf, "/CIDSystemInfo <</Registry (Adobe) /Ordering (Identity) /Supplement 0>> " ,  true);
				t=string.Format("/FontDescriptor {0} 0 R",DsrObj);
				WritePdfText(pPdf, t,  true);
				pPdf.indents -= 2;
				WritePdfText(pPdf, ">>",  true);
				EndPdfObject();
			}

			FontObj = BeginPdfObject();
			WritePdfText(pPdf, "<<",  true);
			pPdf.indents += 2;

			// A simple font is TrueType when bit 4 of the pitch-and-family value is set, otherwise
			// Type1.
			t="/Type/Font/Subtype/";
			if(XPChar == true) t = t + "Type0" ; 
			else if(True(tm.tmPitchAndFamily & 15 & 4)) t = t + "TrueType" ; 
			else t = t + "Type1" ; 
			t = t + "/BaseFont/";
			t = t + s1;
			t = t + "/Encoding"; 
			// Simple fonts use WinAnsiEncoding, and Unicode fonts use Identity-H with two-byte
			// codes.
			t = t + (XPChar == false ?  "/WinAnsiEncoding" : "/Identity-H");
			WritePdfText(pPdf, t,  true);


			if(XPChar == true)
			{
				t=string.Format("/DescendantFonts [{0} 0 R]",CidObj);
				WritePdfText(pPdf, t,  true);
			}
			else
			{
				t=string.Format("/FirstChar {0}/LastChar {1}" ,first,255);
				WritePdfText(pPdf, t,  true);
				t=string.Format("/Widths {0} 0 R",WidthObj);
				WritePdfText(pPdf, t,  true);
				t=string.Format("/FontDescriptor {0} 0 R",DsrObj);
				WritePdfText(pPdf, t,  true);
			}

			pPdf.indents -= 2;
			WritePdfText(pPdf, ">>",  true);
			EndPdfObject();
			// The DC's font is restored before the created font is deleted.
			SelectObject(hDC, hOldFont); 
			DeleteObject(hFont); 
			DoNull: 
			return FontObj; 
		}

		/// <summary>
		/// Returns the offset of the named table in sfnt data, comparing tags case-insensitively,
		/// with its length in size. When the table is absent, both are 0.
		/// </summary>
		private int GetFontTablePtr(byte[] FontData, string name,out int size)
		{
			int i,n, off;
			int rdoff = 0; 
			size = 0; 
			pc.ClsOffset offsettable = new pc.ClsOffset(FontData, ref rdoff); 
			n = FixShort(offsettable.NumTables);
			for(i=0; i<n; i++)
			{
				pc.ClsTableDir dir = new pc.ClsTableDir(FontData, ref rdoff); 
				off = FixLong(dir.offset);
				int sz = FixLong(dir.length);
				if(String.Compare(dir.type, name, true) == 0) 
				{
					size = sz ; 
					return off; 
				}
			}
			// A return of 0 means the table was not found, since no table can start at the header.
			return 0; 
		}

		/// <summary>
		/// Adds a glyph id to a font file's glyph list unless it is already there, growing by 100
		/// like the character list.
		/// </summary>
		internal bool AddToGlyphTable(int idx, ushort glyph)
		{
			int i ; 
			int cnt = FontFile[idx].TotalGlyphs; 
			for(i=0; i<cnt; i++) if(FontFile[idx].glyph[i] == glyph) break; 
			if(i<cnt) goto DoEnd; 
			if(cnt +1 >= FontFile[idx].MaxGlyphs)
			{
				int maxcnt = FontFile[idx].TotalGlyphs + 100; 
				if(FontFile[idx].glyph==null) FontFile[idx].glyph = new ushort[maxcnt + 1];
				else FontFile[idx].glyph = ReAlloc(FontFile[idx].glyph, maxcnt + 1);
				FontFile[idx].MaxGlyphs = maxcnt; 
			}
			FontFile[idx].glyph[cnt] = glyph ; 
			FontFile[idx].TotalGlyphs++; 
		DoEnd:
			return true; 
		}

		/// <summary>
		/// Adds the components of each compound glyph in the glyph list. The loop bound is read
		/// again on every pass, so added components are themselves checked, which handles nested
		/// compound glyphs.
		/// </summary>
		internal bool UpdateInUseGlyphTable(int idx, int[] pGlyphOff, int GlyphCount)
		{
			byte[] pData = FontFile[idx].FontData; 
			int i, j,off, len; 
			ushort g1, g2; 
			int GlyphOffset;
			pc.ClsGlyph pGlyph; 
			short nc;
			
			// Component flag bits from the TrueType glyf format that decide how many bytes follow
			// each component header.
			int ARG_1_AND_2_ARE_WORDS      =0x0001;   // If this is set, arguments are words
			int WE_HAVE_A_SCALE            =0x0008;   // There is a simple scale for the component
			int MORE_COMPONENTS            =0x0020;   // Indicates at least one more
												// glyph after this one.
			int WE_HAVE_AN_X_AND_Y_SCALE   =0x0040;   // x direction will use a different scale 
											//  from the y direction
			int WE_HAVE_A_TWO_BY_TWO       =0x0080;   // There is a 2 by 2 transformation that
												//  will be used to scale the component

			i = GetFontTablePtr(pData,"glyf",out pc.SkipInt); 
			// Without a glyf table, nothing is added.
			if(i == 0) goto DoEnd; 
			// TotalGlyphs can grow inside this loop, so components appended here are examined
			// later in the same loop.
			for(j=0; j<FontFile[idx].TotalGlyphs; j++)
			{
				g1 = FontFile[idx].glyph[j];
				off = pGlyphOff[g1];
				len = (int) pGlyphOff[g1+1] - off;
				GlyphOffset = (int) off + i;
				pGlyph = new pc.ClsGlyph(pData, ref GlyphOffset);
				nc = FixShort(pGlyph.NumContours);
				// A non-negative contour count marks a simple glyph, which has no components.
				if(nc >= 0) continue; 
				off = GlyphOffset;
				// Component records are read until the glyph's end offset.
				while((off - i) < pGlyphOff[g1+1])
				{
					pc.ClsCompoundGlyph pCGlyph; 					
					pCGlyph = new pc.ClsCompoundGlyph(pData, ref off);
					g2 = FixShort(pCGlyph.GlyphIdx);
					// A component index at or beyond the glyph count stops the walk for this
					// glyph.
					if(g2 >= GlyphCount) break; 
					AddToGlyphTable(idx,  g2) ;

					ushort flags = FixShort(pCGlyph.flags); 
					if(False(flags & MORE_COMPONENTS)) break; 

					// Skips the arguments and any transform: 4 or 2 bytes, then 8, 4 or 2 bytes.
					// Flags 0x0021 skip 4 bytes before reading the next component.
					if(True(flags & ARG_1_AND_2_ARE_WORDS) ) off+=4; 
					else off+=2; 
					if(True(flags & WE_HAVE_A_TWO_BY_TWO) ) off += 8; 
					else if(True(flags & WE_HAVE_AN_X_AND_Y_SCALE) ) off += 4; 
					else if(True(flags & WE_HAVE_A_SCALE) ) off += 2 ; 
				}
			}
		DoEnd: 
			return true ; 
		}

		/// <summary>
		/// Builds a subset TrueType file from nine tables, without a cmap. glyf holds only the
		/// listed glyphs, each padded to even length, and loca uses the short format for glyph ids
		/// 0 to the highest used id, with unused glyphs at zero length. maxp and head are patched
		/// to match.
		/// </summary>
		private byte[] GenerateCompressedFontData(int idx, int[] pOffset, int GlyphCount,
			out int pFontDataSize)
		{
			byte[] pData = null;  
			string[] Tables = new string[10] ; 
			int i, j,size, x ; 
			int nTables= 0; 
			int Allocated; 
			int searchRange, entrySelector;
			pc.ClsOffset offsetTable;
			pc.ClsTableDir[] dirTable = null;
			int rd,sz; 
			int q1 = 0; 
			int[] u16off = null; 
			int n ; 
			int GlyphOffset, off ; 
			int len;
			pFontDataSize = 0; 


		// Build a table directory for our TrueType file.
		// These are the tables that we require:

			Tables[nTables] = "head"; //File header
			// loca comes after glyf because its entries are built from the offsets that the glyf
			// step records.
			nTables++; 
			Tables[nTables] = "hhea";  //Horizontal header
			nTables++; 
			Tables[nTables] = "maxp";  //Maximum profile
			nTables++; 
			Tables[nTables] = "cvt ";  //control value table
			nTables++; 
			Tables[nTables] = "prep";  //Control value program
			nTables++; 
			Tables[nTables] = "glyf";  //glyph data
			nTables++; 
			Tables[nTables] = "hmtx";  //horizontal metrics
			nTables++; 
			Tables[nTables] = "fpgm";  //	Font program
			nTables++; 
			Tables[nTables] = "loca";  //Glyph offset table
			nTables++; 

			// Data is laid out after the header and a directory of nine entries.
			Allocated = pc.ClsOffset.SizeOf() + nTables * pc.ClsTableDir.SizeOf();
			pData = new byte[Allocated] ; 

			GlyphOffset = 0; 
			offsetTable = new pc.ClsOffset(null, ref pc.SkipInt); 

			offsetTable.ScalerType = FixLong(0x00010000u); 
			offsetTable.NumTables = FixShort((ushort) nTables); 

			x  = nTables;
			entrySelector = 0;		// log2(nTables)
			while(x>=2) 
			{
				x-=1; entrySelector+=1; 
			}
			searchRange = (1 << entrySelector) * 16 ; 
			offsetTable.SearchRange = FixShort((ushort) searchRange); 
			offsetTable.EntrySelector = FixShort((ushort) entrySelector) ; 
			offsetTable.RangeShift = FixShort( (ushort) (nTables * 16 - searchRange)); 
			x = 0; 
			offsetTable.Save(pData, ref  x); 
		
			// Directory entries are written into fixed slots after each table, in table order.
			dirTable = new pc.ClsTableDir[nTables]; 
			for(i=0; i<nTables ; i++)
			{
				// glyf: the first pass sums the padded lengths to size the buffer, and the second
				// copies each listed glyph in sorted order.
				if(String.Compare(Tables[i],"glyf", true) == 0)
				{
					n = 0; 
					for(j = 0; j<FontFile[idx].TotalGlyphs; j++) 
					{
						int j2 = FontFile[idx].glyph[j]; 
						off = pOffset[j2] ; 
						len = (int)(pOffset[j2+1] - off); 
						n +=len ; 
						if(True(len & 1)) {n++;  }
					}
					size = 4* ((n + 3)/4); 
					pData = ReAlloc(pData,Allocated + size);
					// q1 is one past the highest glyph id, because the glyph list was sorted
					// ascending.
					q1 = FontFile[idx].glyph[FontFile[idx].TotalGlyphs-1] + 1; 
					
					// Make offset table for all glyphs, anything not used is 0
					u16off = new int[q1+1]; 
					// -1 marks glyphs with no data; the fill loop later gives them the previous
					// offset, which means zero length.
					for(j=0; j<q1; j++) u16off[j] = -1; 

					rd = GetFontTablePtr(FontFile[idx].FontData,Tables[i], out pc.SkipInt); 
					GlyphOffset = Allocated; 
					n = 0 ; 
					for(j=0; j<FontFile[idx].TotalGlyphs; j++) 
					{
						int j2 = FontFile[idx].glyph[j] ;
						off = pOffset[j2]; 
						len = (int) (pOffset[j2+1] - off); 
						CopyArray(FontFile[idx].FontData, rd + off, pData, GlyphOffset + n, len); 
						u16off[j2]= n; 
						n +=len ; 
						// Each glyph is padded to an even length, because the short loca format
						// stores offsets divided by 2.
						if(True(n & 1)) 
						{
							pData[GlyphOffset + n] = 0; 
							n++;
						}
						u16off[j2+1] = n; 
					}
					// For glyphs {0,3} of lengths 10 and 6: u16off = 0,10,-1,10,16 becomes
					// 0,10,10,10,16, so glyphs 1 and 2 are empty.
					for(j=1; j<=q1; j++) if(u16off[j] < 0) u16off[j] = u16off[j-1] ; 

				}
				else if(String.Compare(Tables[i],"loca", true) == 0)
				{
					// One 16-bit entry per glyph id from 0 to q1.
					n = (q1+1)*2 ; 
					size = 4* ((n + 3)/4); 
					pData = ReAlloc(pData,Allocated + size);
					GlyphOffset = Allocated; 
					for(j=0; j<=q1; j++) 
					{
						// The offset is stored halved and byte-swapped.
						ushort v1 = FixShort ( (ushort) (u16off[j]/2) ); 
						pc.SaveUshort(v1,pData,ref GlyphOffset); 
					}
				}
				else
				{
					rd = (int) GetFontTablePtr(FontFile[idx].FontData,Tables[i],out sz); 
					n = sz; 
					size = 4* ((n + 3)/4); 
					pData = ReAlloc(pData,Allocated + size);
					CopyArray(FontFile[idx].FontData, rd, pData, Allocated, n)	;
					// numGlyphs at offset 4 of maxp is set to q1, matching the loca entries
					// written.
					if(String.Compare(Tables[i], "maxp", true) == 0)
					{
						GlyphOffset = 4 ; 
						q1 = FontFile[idx].glyph[FontFile[idx].TotalGlyphs-1] + 1; 
						ushort v1 = FixShort ( (ushort) q1 ); 
						GlyphOffset += Allocated; 
						pc.SaveUshort(v1, pData, ref GlyphOffset);  
					}
					else
					if(String.Compare(Tables[i], "head", true) == 0)
					{
						// indexToLocFormat at offset 50 of head is set to 0, the short loca format
						// used above.
						GlyphOffset = 50;  //Write 0 in Fonttype, long word else doesn't work.
						ushort v1 = FixShort ( (ushort) 0 ); 
						GlyphOffset += Allocated; 
						pc.SaveUshort(v1, pData, ref GlyphOffset);  
					}
				}

				{
					// n is the real length and size the padded length; the checksum covers the
					// padded bytes.
					dirTable[i] = new pc.ClsTableDir(null , ref pc.SkipInt); 
					dirTable[i].type = Tables[i]; 
					if(size > n)
					{
						for(j=n; j<size; j++) pData[Allocated + j] = 0; 
					}
					dirTable[i].offset = FixLong(Allocated); 
					dirTable[i].length = FixLong(n); 
					dirTable[i].CheckSum = FixLong(TableCheckSum(pData,Allocated, size));
					// Each directory entry goes to its own slot after the header.
					GlyphOffset = pc.ClsOffset.SizeOf() + i*pc.ClsTableDir.SizeOf() ; 
					dirTable[i].Save(pData, ref GlyphOffset) ; 
				}

				Allocated +=size; 
			}		
			pFontDataSize = Allocated; 
			return pData; 
		}

		/// <summary>
		/// Handles an EMF BitBlt. The record's offsets count from the start of the record,
		/// including the 8-byte header that pData excludes, so 8 is subtracted; the source size
		/// equals the destination size.
		/// </summary>
		internal bool DoBitBlt(int DataSize, IntPtr pData) 
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int DoHdr = 8 ; 
			uint off ; 
			IntPtr pBmi; 
			IntPtr pBits; 
			byte[] pBuf; 
			pc.StrBitBlt tb;

			tb = new pc.StrBitBlt() ; 
			tb = (pc.StrBitBlt) Marshal.PtrToStructure(pData,typeof(pc.StrBitBlt)); 
			// Each offset is converted to a position relative to pData.
			off = (uint) (tb.offBmiSrc - DoHdr); 
			pBmi = pData + (int) off; 
			off = (uint) (tb.offBitsSrc - DoHdr); 
			pBits = pData + (int) off; 
			pBuf = new byte[tb.cbBitsSrc]; 
			Marshal.Copy(pData + (int) off, pBuf,0,(int) tb.cbBitsSrc); 
			// BitBlt copies without scaling, so the destination width and height also serve as the
			// source size.
			return WriteImage(tb.xSrc, tb.ySrc, tb.cxDest, tb.cyDest, 
				tb.xDest, tb.yDest, tb.cxDest, tb.cyDest, 
				pBmi, pBits, pBuf, (int) tb.dwRop, (int) tb.iUsageSrc) ;
		}

		/// <summary>
		/// Handles an EMF StretchDIBits the same way as DoBitBlt, but passes the separate source
		/// size.
		/// </summary>
		internal bool DoStretchDiBits(int DataSize, IntPtr pData) 
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int DoHdr = 8 ; 
			uint off ; 
			IntPtr pBmi; 
			IntPtr pBits; 
			byte[] pBuf; 
			pc.StrStretchDiBits tb;  

			tb = new pc.StrStretchDiBits() ; 
			tb = (pc.StrStretchDiBits) Marshal.PtrToStructure(pData,typeof(pc.StrStretchDiBits)); 
			off = (uint) (tb.offBmiSrc - DoHdr); 
			pBmi = pData + (int) off; 
			off = (uint) (tb.offBitsSrc - DoHdr); 
			pBits = pData + (int) off; 
			pBuf = new byte[tb.cbBitsSrc]; 
			Marshal.Copy(pData + (int) off, pBuf,0,(int) tb.cbBitsSrc);
			// Source and destination sizes differ here; the image is scaled by the cm that
			// WriteImage writes.
			return WriteImage(tb.xSrc, tb.ySrc, tb.cxSrc, tb.cySrc, 
				tb.xDest, tb.yDest, tb.cxDest, tb.cyDest, 
				pBmi, pBits, pBuf, (int) tb.dwRop, (int) tb.iUsageSrc) ;
		}

		/// <summary>
		/// Turns a DIB into a PDF image XObject and draws it into the destination rectangle.
		/// PATCOPY becomes a filled rectangle. Other supported raster operations combine the source
		/// with pixels already drawn in the memory DC; unsupported operations and palette-index
		/// DIBs are skipped and reported as success. Images with identical data are shared.
		/// </summary>
		internal unsafe bool WriteImage(int SrcX, int SrcY, int SrcWidth, int SrcHeight, int DestX, int DestY, int DestWidth, int DestHeight, IntPtr pInfoPtr, IntPtr pImagePtr, byte[] pImage , 
			int dwRop, int iUsageSrc) 
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			COp.BITMAPINFOHEADER pInfo;
			string s;
			int width,i,j,k,n,sz,m; 
			byte red, green,blue,val ; 
			byte[] pSave; 
			int BitCount = 3 ; 
			int idx1,idx2; 
			int w;
			pc.RGBQUAD[] pRgb = null; 
			bool AllOk = true; 
			int height1; 
			pc.LOGBRUSH brush; 
			bool IsNullBrush; 

			brush = new pc.LOGBRUSH(); 

			// Pattern operations need the brush, and with a null brush they draw nothing.
			if(dwRop == PATCOPY || dwRop == PATINVERT || dwRop == MERGECOPY)
			{
				brush = GetLogBrush(out IsNullBrush) ; 
				if(IsNullBrush==true) {AllOk = true ; goto DoEnd; }
				if(dwRop == PATCOPY)
				{
					WriteColor(brush.lbColor,false); 
					s = String.Format("{0} {1} {2} {3} re f ", DestX, -DestY, DestWidth, -DestHeight);
					WritePdfText(pPdf, s,  false);
					AllOk = true; 
					goto DoEnd; 
				}
			}

			// Only DIBs with RGB color tables are handled, so any other usage is skipped.
			if(iUsageSrc != 0) {AllOk = true ; goto DoEnd;}
			// Raster operations outside this list are skipped without output.
			if(dwRop != SRCCOPY && dwRop != SRCINVERT && dwRop != SRCPAINT && 
				dwRop != SRCAND && dwRop != MERGECOPY) 
			{
				AllOk = true; goto DoEnd; 
			}

			// The bitmap header sits at pInfoPtr, and its color table follows it.
			pInfo = (COp.BITMAPINFOHEADER) Marshal.PtrToStructure(pInfoPtr,typeof(COp.BITMAPINFOHEADER)); 
			int BitCount1; 
			bool xp=false; 
			BitCount1 = (int) pInfo.biBitCount; 
			// PATINVERT uses no source bits, so the pattern-only branch below runs (BitCount1 0).
			if(dwRop == PATINVERT) 
			{
				BitCount1 = 0; 
			}
			else
			{
				// Compressed bitmaps and bit depths other than 1, 2, 4, 8 or 24 are converted
				// first.
				if( pInfo.biCompression != 0)
				{
					xp = true;
				}
				else if(BitCount1 != 1 && BitCount1 != 2 && 
					BitCount1 != 4 && BitCount1 != 8 && BitCount1 !=24) 
				{
					xp= true;
				}
			}
			// Conversion draws the DIB into a screen-compatible bitmap and reads it back as
			// uncompressed 24-bit rows.
			if(xp == true)
			{
				IntPtr hScrDC = Win32.GetDC(IntPtr.Zero); 
				int n1 = GetDeviceCaps(hScrDC,pc.BITSPIXEL);
				int n2 = GetDeviceCaps(hScrDC, pc.PLANES); 
				IntPtr hBmp = Win32.CreateBitmap(pInfo.biWidth, pInfo.biHeight, (uint) n2, (uint) n1, null);
				if(hBmp == IntPtr.Zero)
				{
					AllOk = true; goto DoEnd; 
				}
				
				if(False(Win32.SetDIBits(hScrDC, hBmp, 0, 
					(uint) pInfo.biHeight, pImagePtr, pInfoPtr,0))) 
				{
					AllOk = true; goto DoEnd; 
				}

				int h1 = pInfo.biHeight;

				// The header is rewritten to ask GetDIBits for 24-bit uncompressed output; the
				// first call only fills biSizeImage.
				pInfo.biPlanes = 1; 
				pInfo.biBitCount = 24; 
				pInfo.biCompression = 0; 
				pInfo.biSizeImage = 0 ; 
				pInfo.biXPelsPerMeter = 0; 
				pInfo.biYPelsPerMeter = 0; 
				pInfo.biClrUsed = 0; 
				pInfo.biClrImportant = 0; 
				if(False(Win32.GetDIBits(  
					hScrDC, // handle to DC
					hBmp,      // handle to bitmap
					0,               // first scan line to set
					(uint) h1,           // number of scan lines
					null,          // query the image size only
					ref pInfo, // bitmap data buffer
					0)))         // RGB or palette index
				{
					AllOk = true; goto DoEnd; 
				}
				// The second call reads the pixels into a buffer of the size just reported.
				sz = (int) pInfo.biSizeImage; 
				pImage = new byte[sz+1];

				if(False(Win32.GetDIBits(  
					hScrDC, // handle to DC
					hBmp,      // handle to bitmap
					0,               // first scan line to set
					(uint) pInfo.biHeight,           // number of scan lines
					pImage,          // array for bitmap bits
					ref pInfo, // bitmap data buffer
					0)))         // RGB or palette index
				{
					AllOk = true; goto DoEnd; 
				}

				DeleteObject(hBmp); 
				Win32.ReleaseDC(IntPtr.Zero,hScrDC); 
			}
			// width is a row step: tall wide images keep one row in every width rows. With
			// SrcHeight 4500 the step is 3, giving 1500 rows.
			width = 1 ; 

			height1 = SrcHeight; 
			BitCount = pInfo.biBitCount; 
			// The image stays at 1 to 8 bits (palette indices) only for SRCCOPY; every other case
			// is written as 24-bit RGB.
			if(BitCount <1  || BitCount > 8 || dwRop != SRCCOPY) BitCount = 24; 
			else if(SrcWidth > 2000 && SrcHeight > 2000 && BitCount1 > 1)
			{
				width = SrcHeight / 2000 + 1; 
				height1 = (SrcHeight - 1) / width + 1; 
			}

			int widthx; 
			// Bytes per output row; for example, 101 pixels take 13 bytes at 1 bit and 303 at 24
			// bits.
			widthx = (SrcWidth * BitCount + 7)/8;  // Size of dest line.
			pSave = new byte[widthx * SrcHeight]; 
			BitCount1 = (int) pInfo.biBitCount; 

			// The palette follows the header; the number of entries is 2^bits, raised to
			// biClrImportant or biClrUsed when either is larger.
			if(BitCount1 > 0 && BitCount1 <= 8) 
			{
				pInfoPtr = pInfoPtr + Marshal.SizeOf(pInfo); 
				n=  1 << BitCount1; 
				// Taking the larger count reads every color the DIB declares.
				if(pInfo.biClrImportant > 0 && pInfo.biClrImportant > n) n = (int) pInfo.biClrImportant; 
				if(pInfo.biClrUsed > 0 && pInfo.biClrUsed > n) n = (int) pInfo.biClrUsed; 
				pRgb = new pc.RGBQUAD[n] ; 
				for(i=0; i<n; i++)
				{
					pRgb[i] = new pc.RGBQUAD(); 
					int aa = i*Marshal.SizeOf(pRgb[i]); 
					pRgb[i] = (pc.RGBQUAD) Marshal.PtrToStructure(pInfoPtr + aa, typeof(pc.RGBQUAD));		
				}
			}

			idx2 = 0; 
			int lineoff = 4; 
			// DIB rows are padded to 4 bytes; 101 pixels at 24 bits give 303 bytes and a stride of
			// 304.
			int db = (pInfo.biBitCount * pInfo.biWidth + 7) /8; 

			w = lineoff * ((db +lineoff-1)/lineoff) ;
			for(k= SrcY; k<SrcY + SrcHeight; k+= 1)
			{
				// DIB rows are stored bottom-up, so source row k begins at stride*(height-1-k).
				idx1 = w * (pInfo.biHeight - 1 - k);		// Draw from the bottom to top from DIB
				// With no source bits, each pixel comes from the pattern color combined with the
				// pixel already drawn.
				if(BitCount1 == 0)  // Pallet indexes
				{
					for(j=SrcX; j<SrcX + SrcWidth; j+= 1)
					{
						int x1 = DestX + (j - SrcX); 
						int y1 = DestY + (k- SrcY);
						idx2 = SetBitmapPixel(pSave, idx2, x1,y1, 0,0,0, brush.lbColor, dwRop);
					}
				}
				else if(BitCount1 > 0 && BitCount1 < 8)  // 1,2,4 bits colors
				{
					// For SRCCOPY, packed palette indices are copied as they are; a PDF Indexed
					// image reads them in the same order within each byte.
					if(dwRop == SRCCOPY) 
					{
						sz = 0 ; 
						while(sz<widthx)
						{
							pSave[idx2] = pImage[idx1 + sz]; 
							sz+=1; idx2+= 1; 
						}
						if(width > 1) k+= (width - 1); 
					}
					else
					{
						// val masks one index, and n pixels share each byte. With 4 bits, pixel 5
						// is in byte 2 and its shift is (1-1)*4 = 0, the low nibble.
						val=0; 
						for(i=0; i<BitCount1; i++)
						{
							val += (byte) (1 << i); 
						}
						// Index bits are read starting from the most significant end of each byte.
						n = 8/BitCount1;
						for(j=SrcX; j<SrcX + SrcWidth; j+= 1)
						{
							red =  pImage[idx1 +j/n];
							int ii = ((j % n));
							ii = (n - 1 - ii) ;
							ii = ii * (int) BitCount1 ; 
							red = (byte) (red >> ii); 
							ii = red & val; 
							if(dwRop == SRCCOPY) 
							{
								pSave[idx2] = pRgb[ii].rgbRed; 
								idx2+= 1; 
								pSave[idx2] = pRgb[ii].rgbGreen; 
								idx2+= 1; 
								pSave[idx2] = pRgb[ii].rgbBlue; 
								idx2+= 1; 
							}
							else
							{
								int i1,j1;
								i1 = DestX + (j - SrcX); 
								j1 = DestY + (k- SrcY);
								idx2 = SetBitmapPixel(pSave, idx2, i1,j1, pRgb[ii].rgbRed, pRgb[ii].rgbGreen,pRgb[ii].rgbBlue, brush.lbColor, dwRop);
							}
						}
					}
				}	
				else if(BitCount1 == 8)  // 8 bits colors
				{
					// 8-bit SRCCOPY rows are copied as they are; other operations look up the
					// palette for each pixel.
					if(dwRop == SRCCOPY) 
					{
						sz = 0 ; 
						while(sz<widthx)
						{
							pSave[idx2] = pImage[idx1 + sz]; 
							sz+=1; idx2+= 1; 
						}
						if(width > 1) k+= (width - 1); 
					}
					else
					{
						for(j=SrcX; j<SrcX + SrcWidth; j+= 1)
						{
							red = (byte) pImage[idx1+j];
							int i1,j1;
							i1 = DestX + (j - SrcX); 
							j1 = DestY + (k- SrcY);
							idx2 = SetBitmapPixel(pSave, idx2, i1,j1, pRgb[red].rgbRed, pRgb[red].rgbGreen,pRgb[red].rgbBlue, brush.lbColor, dwRop);
						}
					}
				}
				else
				{
					// 24-bit DIB pixels are stored blue, green, red. red receives the first byte,
					// so writing blue, green, red outputs R, G, B for /DeviceRGB.
					n = SrcX * 3; 
					for(j=SrcX; j<SrcX + SrcWidth; j+= 1)
					{
						red =  pImage[idx1+n];
						n+=1; green =  pImage[idx1+n];
						n+=1; blue =  pImage[idx1+n];
						n+=1; 
						// Other operations pass the channels to SetBitmapPixel in R, G, B order.
						if(dwRop == SRCCOPY) 
						{
							pSave[idx2] = blue; 
							idx2+= 1; 
							pSave[idx2] = green; 
							idx2+= 1; 
							pSave[idx2] = red; 
							idx2+= 1; 
						}
						else
						{
							int i1,j1;
							i1 = DestX + (j - SrcX); 
							j1 = DestY + (k- SrcY);
							idx2 = SetBitmapPixel(pSave, idx2, i1,j1, blue, green, red, brush.lbColor, dwRop);
						}
					}
				}
			}
			
			// idx2 is the number of bytes produced, which is used for the duplicate check and the
			// compression.
			sz = idx2; 
 			m = -1; 
			for(i=0; i<TotalPicts; i++)
			{
				// Only images without a palette are compared, so a palette image is never shared.
				if(pict[i].pMemSize != sz) continue; 
				if(pict[i].pMem == null) continue; 
				if(pict[i].pColor != null) continue; 
				for(j=0; j<sz; j++) 
				{
					if(pict[i].pMem[j] != pSave[j]) break;
				}
				if(j == sz) {m = i; break;}
			}
			if(m < 0)
			{
				byte[] pCompData; 
				int len; 
	
				// The data is deflated once and stored; WritePictObject writes it at the end of
				// the document.
				pCompData = SsDeflate(pSave, sz, out len); 
				if(TotalPicts >= MaxPicts)
				{
					int maxfont = MulDiv(MaxPicts,5,4); 
					if(maxfont <= TotalPicts) maxfont = TotalPicts + 10; 
					if(pict==null) pict = new pc.ClsPdfPict[maxfont + 1];
					else pict = ReAlloc(pict , maxfont + 1); 
					if(pict == null)
					{
						PrintError(23,"DoStretchDiBits");
						AllOk = false; goto DoEnd; 
					}
					MaxPicts = maxfont; 
				}
				pict[TotalPicts] = new pc.ClsPdfPict();
				pict[TotalPicts].pStream = pCompData; 
				pict[TotalPicts].len = len; 
				pict[TotalPicts].pMem  = pSave ; 
				pSave = null; 
				pict[TotalPicts].pMemSize = sz; 
				pict[TotalPicts].width = SrcWidth; 
				pict[TotalPicts].height = height1 ; 

				pict[TotalPicts].BitCount = BitCount; 
				// The palette is stored only for images that stay at 1 to 8 bits.
				if(BitCount > 0 && BitCount <= 8) pict[TotalPicts].pColor = pRgb; 
				pict[TotalPicts].obj = -1; 
				m = TotalPicts;  
				TotalPicts+=1; 
			}

			// Maps the unit image square onto the destination with y flipped. Destination 10,20
			// with size 100x50 gives "100 0 0 50 10 -70 cm".
			s=string.Format("{0} 0 0 {1} {2} {3} cm ",DestWidth, DestHeight, 
				DestX, -(DestY+DestHeight));
			WritePdfText(pPdf, s,  false);
			s=String.Format("/img{0} Do ",m); 
			WritePdfText(pPdf, s,  false );
			AllOk = true; 

		DoEnd:
			return AllOk; 
		}

		/// <summary>
		/// Combines one source pixel with the pixel already at (x,y) in the memory DC, according to
		/// the raster operation, writes R, G, B at off, and returns the advanced offset. Any
		/// operation not listed writes nothing and leaves off unchanged.
		/// </summary>
		internal int SetBitmapPixel(byte[] pMem, int off, int x, int y, byte red, byte green, byte blue,
			uint PatColor, int dwRop)
		{
			// The memory DC has received every record played so far, so GetPixel returns what is
			// already drawn beneath this image.
			uint x1 = Win32.GetPixel(hMetaDC, x,y); 

			// A COLORREF keeps red in the low byte, then green, then blue.
			byte red1 = (byte) (x1 & 0x0000ff) ; 
			byte green1 = (byte) ((x1& 0x00ff00) >> 8); 
			byte blue1 = (byte) ((x1 & 0xff0000) >> 16) ; 
			if(dwRop == SRCPAINT) 
			{
				pMem[off] = (byte) (red | red1) ; off+=1; 
				pMem[off] = (byte) (green | green1) ; off+=1; 
				pMem[off] = (byte) (blue | blue1) ; off+=1; 
			}
			else if(dwRop == SRCAND) 
			{
				pMem[off] = (byte) (red&red1) ; off+=1; 
				pMem[off] = (byte) (green&green1) ; off+=1; 
				pMem[off] = (byte) (blue&blue1) ; off+=1; 
			}
			else if(dwRop == SRCINVERT) 
			{
				pMem[off] = (byte) (red^red1) ; off+=1; 
				pMem[off] = (byte) (green^green1) ; off+=1; 
				pMem[off] = (byte) (blue^blue1) ; off+=1; 
			}
			else if(dwRop == PATINVERT) 
			{
				byte red2 = (byte) (PatColor &  0x000000ff); 
				byte green2 = (byte) ((PatColor &  0x0000ff00)>> 8) ; 
				byte blue2 = (byte) ((PatColor &  0x00ff0000) >> 16) ; 
				pMem[off] = (byte) (red1 ^ red2) ; off+=1; 
				pMem[off] = (byte) (green1 ^ green2) ; off+=1; 
				pMem[off] = (byte) (blue1 ^ blue2) ; off+=1; 
			}
			else if(dwRop == MERGECOPY)
			{
				byte red2 = (byte) ( PatColor &  0x000000ff) ; 
				byte green2 = (byte) ( (PatColor &  0x0000ff00) >> 8) ; 
				byte blue2 = (byte) ( (PatColor &   0x00ff0000)>> 16) ; 
				pMem[off] = (byte) (red ^ red2) ; off+=1; 
				pMem[off] = (byte) (green ^ green2) ; off+=1; 
				pMem[off] = (byte) (blue ^ blue2) ; off+=1; 
			}
			return off; 
		}

		/// <summary>
		/// Writes one collected image as an XObject stream with FlateDecode. Palette images use an
		/// Indexed DeviceRGB color space with the palette inline; all others are 8-bit DeviceRGB.
		/// </summary>
		internal int WritePictObject(int idx)
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int obj = 0 ; 
			int i; 
			obj = BeginPdfObject();
			WritePdfText(pPdf, "<<",  true);
			pPdf.indents += 2 ; 
			// The palette has 2^BitCount entries, so the highest index (hival) written is n-1.
			if(pict[idx].BitCount >= 1 && pict[idx].BitCount <= 8 && pict[idx].pColor!=null)
			{
				int n = 1 << pict[idx].BitCount ; 
				string s=string.Format("/Type/XObject/Subtype/Image/Name/img{0}/BitsPerComponent {1} /ColorSpace [/Indexed /DeviceRGB {2} ",idx,
				pict[idx].BitCount, n-1) ;
				WritePdfText(pPdf, s, false);
				// Encrypting strings as well as streams means the palette is encrypted with this
				// object's number before being written as hex.
				if(encrypt==true)
				{
					int rgblen = (int) n * 3; 
					byte[] rgbcol = new byte[rgblen]; 
					int o = 0 ;
					for(i=0; i<n; i++)
					{
						rgbcol[o] = pict[idx].pColor[i].rgbRed; o++; 
						rgbcol[o] = pict[idx].pColor[i].rgbGreen; o++; 
						rgbcol[o] = pict[idx].pColor[i].rgbBlue; o++; 
					}
					enc.EncryptString(rgbcol, rgblen, (uint) obj, 0) ; 
					WritePdfHexString(rgbcol, rgblen); 
				}
				else
				{
					WritePdfText(pPdf, "<", false);
					for(i=0; i<n; i++)
					{
						PutPdfHexChar(pPdf, (char) pict[idx].pColor[i].rgbRed);
						PutPdfHexChar(pPdf, (char) pict[idx].pColor[i].rgbGreen);
						PutPdfHexChar(pPdf,  (char) pict[idx].pColor[i].rgbBlue);
					}
					WritePdfText(pPdf, ">", false);
				}
				WritePdfText(pPdf, "]",  false);
				s=string.Format("/Width {0}/Height {1}/Length {2}/Filter [/FlateDecode]",
				pict[idx].width, pict[idx].height, pict[idx].len) ;
				WritePdfText(pPdf, s, true);
			}
			else
			{
				// Rows built at 24 bits are described as three 8-bit components per pixel.
				string s=string.Format("/Type/XObject/Subtype/Image/Name/img{0}/BitsPerComponent 8/ColorSpace/DeviceRGB/Width {1}/Height {2}/Length {3}/Filter [/FlateDecode]",
					idx, pict[idx].width, pict[idx].height, pict[idx].len) ;
				WritePdfText(pPdf, s, true);
			}
			pPdf.indents -= 2; 
			WritePdfText(pPdf, ">>",  true);
			WritePdfText(pPdf, "stream",  true);
			pPdf.indents = 0;
			int i2 = pict[idx].len ; 
			byte[] pData = pict[idx].pStream ;
			// The stored stream is encrypted just before it is written, using this object's
			// number.
			if(encrypt==true && i2>0) enc.EncryptString(pData, i2, (uint) obj,0) ;
			for(i=0; i<i2; i++)
			{
				PutPdfChar(pPdf,(char) pData[i]);
			}
			FlushPdfResource(pPdf);
			WritePdfText(pPdf, "endstream",  true);
			EndPdfObject();
			return obj; 
		}

		/// <summary>
		/// Narrows each char of the document string to a byte; the data holds one byte per char, so
		/// the narrowing keeps every value.
		/// </summary>
		internal byte[] PdcGetBytes()
		{
			byte[] buf; 
			int x1,len; 
			string s1 = PdcGetData(); 
			len = s1.Length ; 
			buf = new byte[len] ; 
			for(x1=0; x1<len; x1++) buf[x1] = (byte) s1[x1]; 
			return buf; 
		}

		/// <summary>
		/// Returns the whole document as a string, or an empty string when DrawEval fails or the
		/// buffer copy fails.
		/// </summary>
		internal string PdcGetData()
		{
			string buf=""; 
			if(DrawEval()==false) return ""; 
			if(PdcSave(null, out buf) == true) return buf; 
			return ""; 
		}


		/// <summary>
		/// Saves the document to a file; returns false if DrawEval fails or the file cannot be
		/// written.
		/// </summary>
		public bool PdcSaveFile(string OutFile)
		{
			if(DrawEval()==false) return false; 
			string s; 
			return PdcSave(OutFile, out s); 
		}

		/// <summary>
		/// Writes the object buffer and then the text buffer either to a new file or, when OutFile
		/// is null, to a string. An empty file name returns true without writing anything.
		/// </summary>
		internal bool PdcSave(string OutFile, out string OutData)
		{
			int FarBufPos = 0;
			BinaryWriter OutFile1=null;
			char[] OutBuf=null;
			bool ToBuffer = OutFile==null;
			int MaxBufLen=0; 
			pc.ClsPdfOut pPdf = this.pPdf;

			OutData = ""; 
			// Only an empty file name takes this early return; null selects buffer output.
			if(ToBuffer==false) if(OutFile==null || OutFile.Length == 0) return true;
			if(ToBuffer)
			{
				// The output buffer is sized to exactly the two parts, so PdcFarWrite never runs
				// out of room.
				MaxBufLen = pPdf.TextLen + pPdf.BufIndex;
				OutBuf = new char[MaxBufLen];
			}
			else
			{
				// An existing file is deleted first so that CreateNew can succeed; a failure to
				// open returns false.
				if(File.Exists(OutFile)) File.Delete(OutFile) ; 
				FileStream OutFile2 ; 
				try
				{
					OutFile2 = new FileStream(OutFile, FileMode.CreateNew);
					OutFile1 = new BinaryWriter( OutFile2 );
				}
				catch(Exception)
				{
					return false;
				}
			}

			// The object buffer is written first, then the text buffer.
			if(pPdf.BufIndex > 0 && PdcFarWrite(ToBuffer, OutFile1, OutBuf, ref FarBufPos, MaxBufLen,  new string(pPdf.buf, 0,pPdf.BufIndex)) == false) return false; 
			if(pPdf.TextLen > 0 && PdcFarWrite(ToBuffer, OutFile1, OutBuf, ref FarBufPos, MaxBufLen,  new string(pPdf.text, 0,pPdf.TextLen)) == false) return false; 
            
			if(ToBuffer)
			{
				MaxBufLen = FarBufPos; 
				OutData =  new string(OutBuf, 0,MaxBufLen);
			}
			else OutFile1.Close();

			return true; 
		}

		/// <summary>
		/// Appends a string either to the file, one byte per char, or to the char buffer at BufPos,
		/// then advances BufPos. It returns false on a write error or when the buffer would
		/// overflow.
		/// </summary>
		internal bool PdcFarWrite(bool ToBuffer, BinaryWriter OutFile, char[] OutBuf, ref int BufPos, int MaxBufLen, string InBuf)
		{
			int cnt = InBuf.Length; 
			int j;
			if(ToBuffer==false)
			{
				try
				{
					for(j=0; j<cnt ; j++) OutFile.Write((byte) InBuf[j]);
				}
				catch(Exception)
				{
					return false;
				}
			}
			else
			{
				// The write is refused when it would pass MaxBufLen.
				if (BufPos+cnt > MaxBufLen)
				{
					return false; 
				}
				for (j=0; j<cnt; j++)  OutBuf[BufPos + j] = InBuf[j];
			}
			BufPos += cnt ;
			return true ; 
		}

		/// <summary>
		/// Writes the outline root and one object per bookmark, in collection order, and returns
		/// the root's number. Bookmark i is addressed as root+i+1, which relies on consecutive
		/// numbers from BeginPdfObject. Entries at level 0 are the top-level items.
		/// </summary>
		private int WriteOutlineObj()
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int i, j, j2; 
			int obj = -1; 
			int nOut = 0; 
			string s; 
			// Normalizes leading levels by lowering each entry by one up to the first entry at
			// level 0, and forcing the first entry to 0. For example, levels 1,2,2,1 become
			// 0,1,1,0.
			for(i=0; i<TotalPdfBkms; i++)
			{
				if(PdfBkm[i].level == 0) break; 
				PdfBkm[i].level-=1; 
				if(i==0) PdfBkm[i].level = 0;
			}

			// The root's /First and /Last point to the first and last top-level entries, and
			// /Count is the number of top-level entries.
			obj = BeginPdfObject();
			WritePdfText(pPdf, "<<",  true);
			pPdf.indents += 2;
			for(i=0; i<TotalPdfBkms; i++)
			{
				if(PdfBkm[i].level == 0) break; 
			}
			// The index found is converted to an object number by adding root+1.
			s=string.Format("/First {0} 0 R",obj+i+1);
			WritePdfText(pPdf, s,  true);
			
			for(i=TotalPdfBkms-1; i>=0; i--) 
			{
				if(PdfBkm[i].level == 0) break; 
			}
			s=string.Format("/Last {0} 0 R",obj+i+1);
			WritePdfText(pPdf, s,  true);

			nOut = 0; 
			// Only top-level entries are counted.
			for(i=0; i<TotalPdfBkms; i++) if(PdfBkm[i].level == 0) nOut++;
			s=string.Format("/Count {0}",nOut);
			WritePdfText(pPdf, s,  true);
			pPdf.indents -= 2;
			WritePdfText(pPdf, ">>",  true);
			EndPdfObject();

			int prev; 
			int par; 
			// One object per bookmark, containing its title, a destination at its page and y, its
			// parent, any children, and its siblings.
			for(i=0; i<TotalPdfBkms; i++) 
			{
				int obj2 = BeginPdfObject();
				WritePdfText(pPdf, "<<",  true);
				pPdf.indents += 2;

				j=PdfBkm[i].level; 
				WritePdfDict("Title",PdfBkm[i].name,0,true,obj2);
				FlushPdfLine(pPdf);
				// The destination references the page object that PdcEndPage recorded for that
				// page index.
				int p = PdfBkm[i].page; 
				s=string.Format("/Dest [ {0} 0 R /XYZ 0 {1} null ]",pPdf.pPageObj[p] , PdfBkm[i].y);
				WritePdfText(pPdf, s,  true);

				// A top-level entry has the root as parent (par -1 gives root+0); a deeper entry's
				// parent is the nearest earlier entry one level up.
				if(j==0) par = -1; 
				else
				{
					for(par=i-1; par>=0; par--) if(PdfBkm[par].level==j-1) break; 
				}

				s=string.Format("/Parent {0} 0 R",obj + par + 1);
				WritePdfText(pPdf, s,  true);

				if(i+1<TotalPdfBkms && PdfBkm[i+1].level > j)
				{
					for(j2=i+1; j2<TotalPdfBkms; j2++) 
					{
						if(PdfBkm[j2].level == j+1) break; 
						PdfBkm[j2].level-=1;
						if(i==0) PdfBkm[j2].level = j+1;
					}
				}

				// An entry followed by a deeper one gets /First, /Last and /Count for its
				// children.
				if(i+1<TotalPdfBkms && PdfBkm[i+1].level > j)
				{
					j2 = i+1; 
					s=string.Format("/First {0} 0 R",obj + j2 + 1);
					WritePdfText(pPdf, s,  true);
					for(j2=i+1; j2<TotalPdfBkms; j2++) 
					{
						if(PdfBkm[j2].level <= j) break; 
					}
					j2--; 

					for(; j2>i; j2--) 
					{
						if(PdfBkm[j2].level == j+1) break; 
					}
					int len = j2; 
					s=string.Format("/Last {0} 0 R",obj + len + 1);
					WritePdfText(pPdf, s,  true);

					nOut = 0; 
					for(j2=i+1; j2<TotalPdfBkms; j2++) 
					{
						if(PdfBkm[j2].level != j+1) break; 
						nOut++; 
					}
					// A negative count shows the entry collapsed in the viewer.
					s=string.Format("/Count {0}",-nOut);
					WritePdfText(pPdf, s,  true);
				}

				// The previous sibling is the nearest earlier entry at the same level; the search
				// stops at a shallower entry, which marks the parent's boundary.
				prev = -1; 
				if(i>0)
				{
					for(j2 = i-1; j2>= 0; j2--)
					{
						if(PdfBkm[j2].level == j) {prev = j2; break;}
						if(PdfBkm[j2].level < j) break; 
					}
				}
				if(prev >= 0) 
				{
					s=string.Format("/Prev {0} 0 R",obj + prev + 1);
					WritePdfText(pPdf, s,  true);
				}

				// The next sibling is searched forward with the same stopping rule.
				int nxt = -1; 
				if(i+1<TotalPdfBkms)
				{
					for(j2 = i+1; j2< TotalPdfBkms; j2++)
					{
						if(PdfBkm[j2].level == j) {nxt = j2; break;}
						if(PdfBkm[j2].level < j) break; 
					}
				}
				if(nxt >= 0) 
				{
					s=string.Format("/Next {0} 0 R",obj + nxt+ 1);
					WritePdfText(pPdf, s,  true);
				}

				pPdf.indents -= 2;
				WritePdfText(pPdf, ">>",  true);
				EndPdfObject();

			}

			return obj; 
		}



		private bool SetLinkBase(int idx)
		{
			string s=""; 
			int i, n; 
			char c = '\\'; 
			// With no base set, addresses are left as they were collected.
			if(LinkBase.Length == 0) goto DoEnd; 
			if(PdfLnk[idx].type != 0) goto DoEnd; 
			s = PdfLnk[idx].url; 
			n = s.Length; 
			if(n == 0) goto DoEnd; 
			// Absolute forms are recognized by their prefix.
			if(s.IndexOf("http://")==0) goto DoEnd; 
			if(s.IndexOf("https://")==0) goto DoEnd; 
			if(s.IndexOf("www.")==0) goto DoEnd; 
			if(s.IndexOf("file://")==0) goto DoEnd; 
			if(s[0]=='\\') goto DoEnd; 

			// Any colon, such as in a drive letter or another scheme, marks the address as
			// absolute.
			for(i=0; i<n; i++) if(s[i]==':') goto DoEnd; 

			// Web bases are joined with '/', other bases with '\'.
			if(LinkBase.IndexOf("http://")==0) c = '/'; 
			if(LinkBase.IndexOf("https://")==0) c = '/'; 
			if(LinkBase.IndexOf("www.")==0) c = '/'; 
			PdfLnk[idx].url = LinkBase; 
			n = PdfLnk[idx].url.Length ; 
			if(n == 0) goto DoEnd; 
			if(PdfLnk[idx].url[n-1] != c && s[0] != c) 
			{
				PdfLnk[idx].url += c; 
				n = PdfLnk[idx].url.Length ; 
			}
			PdfLnk[idx].url += s; 
		DoEnd: 
			return true ; 
		}

		/// <summary>
		/// Writes the annotation objects whose numbers PdcEndPage reserved. A type 1 link jumps to
		/// the type 2 entry with the same name (compared case-insensitively), or to its own
		/// position if there is none; a type 0 link becomes a URI action.
		/// </summary>
		private bool WriteHlinkObj()
		{
			pc.ClsPdfOut pPdf = this.pPdf;
			int i,j; 
			string s;
			for(i=0; i<TotalPdfLnks; i++)
			{
				if(PdfLnk[i].type != 0 && PdfLnk[i].type != 1) continue; 
				// Links that never received a number, because their page was not ended, are
				// skipped.
				if(PdfLnk[i].obj < 0) continue; 
				BeginPdfObject2(PdfLnk[i].obj); 
				WritePdfText(pPdf, "<<", true);
				pPdf.indents += 2;
				WritePdfText(pPdf, "/Type /Annot /Subtype /Link /Border [0 0 0] /H /I ", true);
				// y is the top edge, already flipped, so the rectangle runs down to y minus
				// height.
				s = string.Format("/Rect [{0} {1} {2} {3}] ",PdfLnk[i].x,PdfLnk[i].y,
				PdfLnk[i].x + PdfLnk[i].width, PdfLnk[i].y - PdfLnk[i].height) ; 
				WritePdfText(pPdf, s, true);
				// For internal jumps, the target entry supplies page, x and y.
				if(PdfLnk[i].type == 1)
				{
					for(j=0; j<TotalPdfLnks; j++)
					{
						if(j==i) continue; 
						if(PdfLnk[j].type != 2 ) continue;
						if(string.Compare(PdfLnk[i].url, PdfLnk[j].url, true)==0) {break; }
					}
					if(j<TotalPdfLnks) s = string.Format("/Dest [{0} /XYZ {1} {2} null ] ",PdfLnk[j].page, 
					PdfLnk[j].x, PdfLnk[j].y); 
					else s = string.Format("/Dest [{0} /XYZ {1} {2} null ] ",PdfLnk[i].page, 
					PdfLnk[i].x, PdfLnk[i].y); 
					WritePdfText(pPdf, s, true);
					s = "/A <</S /GoTo >> "; 
					WritePdfText(pPdf, s, true);
				}
				else
				{
					// Backslashes are escaped before parentheses, so the escapes added for
					// parentheses are not doubled; the URI is then safe inside a PDF literal
					// string.
					s = "/A <</S /URI /URI("+ PdfLnk[i].url.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") >> "; 
					WritePdfText(pPdf, s, true);
				}
				pPdf.indents -= 2;
				WritePdfText(pPdf, ">>", true);
				EndPdfObject();
			}
			return true; 
		}

		/// <summary>
		/// Returns the last error code with its text; the debug text is fixed.
		/// </summary>
		public int PdcGetLastMessage(out string message, out string DebugMsg)
		{
			message = LastMsgText; 
			DebugMsg = "PDF Generation Error"; 
			return this.LastError; 
		}

		public bool PdcResetLastMessage()
		{
			LastError = 0; 
			LastMsgText = ""; 
			return true; 
		}

		/// <summary>
		/// Sets or clears the given bits in PdcFlags and returns the result.
		/// </summary>
		public int PdcSetFlags(bool set, int flags)
		{
			if(set) PdcFlags |= flags; 
			else pc.ResetUintFlag(ref PdcFlags, flags); 
			return PdcFlags; 
		}

		/// <summary>
		/// Divides a logical value by the X scale of the current world transform; 100 with eM11 2
		/// gives 50.
		/// </summary>
		internal int MetaLogToWorldX(int val)
		{
			XFORM xm;
			xm = GetWorldTransform(); 
			val = (int) (val / xm.eM11);
			return val; 
		}

		internal int MetaLogToWorldY(int val)
		{
			XFORM xm;
			xm = GetWorldTransform(); 
			val = (int) (val / xm.eM22);
			return val; 
		}



		/// <summary>
		/// When WriteMatrix is set, undoes the scale and shift last written (if not identity), then
		/// writes the viewport/window mapping and records it as current.
		/// </summary>
		internal bool DoWriteMatrix()
		{
			string s;
			pc.ClsPdfOut pPdf = this.pPdf;
			if(WriteMatrix != true) goto DoEnd; 
			{
				float Tx;
				float Ty; 
				float Sx;
				float Sy; 
				// The shift is the viewport origin minus the window origin, and the scale is
				// viewport extent over window extent; 96 over 1440 gives about 0.067.
				Tx = VpOrgX - WinOrgX; 
				Ty = VpOrgY - WinOrgY; 
				Sx = (float) VpExtX / (float) WinExtX ; 
				Sy = (float) VpExtY / (float) WinExtY;
				// The inverse of scale S with shift (T, -T) is 1/S with (-T/S, +T/S); Ty was
				// written negated, so its inverse is positive.
				if(CurSx!=1.0F || CurSy!=1.0F || CurTx!=0.0F || CurTy!=0.0F)
				{
					float a,b;
					a = CurTx/CurSx; b = CurTy/CurSy;
					
					s=string.Format("{0} 0 0 {1} {2} {3} cm ",FloatToStr(1.0F/CurSx),FloatToStr(1.0F/CurSy),
					FloatToStr(-a),	FloatToStr(b)); 
					WritePdfText(pPdf, s, true);
				}
				// The y shift is negated to match the flipped page.
				s=string.Format("{0} 0 0 {1} {2} {3} cm ",FloatToStr(Sx),FloatToStr(Sy),FloatToStr(Tx),FloatToStr(-Ty));
				WritePdfText(pPdf, s,  true);
				CurSx = Sx; CurSy = Sy; CurTx = Tx; CurTy = Ty ; 
				WriteMatrix = false; 
			}
		DoEnd:
			return true; 
		}

		/// <summary>
		/// Writes a GDI COLORREF as a PDF RGB color: RG sets the stroke color, rg the fill color.
		/// For example, 0x0080FF writes 1.0, 128/255 and 0.0 followed by rg.
		/// </summary>
		internal bool WriteColor(uint color, bool IsForeground)
		{
			byte red = (byte) (color & 0x000000ff) ; 
			byte green = (byte) ((color & 0x0000ff00) >> 8) ; 
			byte blue = (byte) ((color & 0x00ff0000) >> 16 ); 
			string s=""; 
			string FillOrStroke = (IsForeground ? "RG" : "rg"); 
			pc.ClsPdfOut pPdf = this.pPdf;
			// Pure black and pure white take a shorter form.
			if(red == 0 && green == 0 && blue == 0 ) 
			{
				s = string.Format("0 0 0 {0} ",FillOrStroke); 
				WritePdfText(pPdf, s,  false);
				goto DoEnd; 
			}
			else if(red == 255 && green == 255 && blue == 255) 
			{
				s = string.Format("1 1 1 {0} ",(IsForeground ? "RG" : "rg")); 
				WritePdfText(pPdf, s,  false);
				goto DoEnd; 
			}
			if(red == 0) 
			{
			WritePdfText(pPdf, "0.0 ",  false);
			}
			else if(red == 255)  
			{
				WritePdfText(pPdf, "1.0 ",  false);
			}
			else
			{
				s = string.Format("{0} ",FloatToStr(((float) red/255)));
				WritePdfText(pPdf, s,  false );
			}
			if(green == 0) 
			{
				WritePdfText(pPdf, "0.0 ",  false);
			}
			else if(green == 255)  
			{
				WritePdfText(pPdf, "1.0 ",  false);

			}
			else
			{
				s = string.Format("{0} ",FloatToStr(((float) green/255)));
				WritePdfText(pPdf, s,  false );
			}
			if(blue == 0) 
			{
				WritePdfText(pPdf, "0.0 ",  false);
			}
			else if(blue == 255)  
			{
				WritePdfText(pPdf, "1.0 ",  false);

			}
			else
			{
				s = string.Format("{0} ",FloatToStr(((float) blue/255)));
				WritePdfText(pPdf, s,  false );
			}
			s=string.Format("{0} ",FillOrStroke);
			WritePdfText(pPdf, s,  false);
		DoEnd:
			return true; 
		}


		/// <summary>
		/// Returns the brush selected in the memory DC. A stock object is swapped in to obtain the
		/// current handle, which is then selected back. The brush counts as null when it is the
		/// stock null brush or has a null or hollow style.
		/// </summary>
		internal pc.LOGBRUSH GetLogBrush(out bool IsNullBrush)
		{
			pc.LOGBRUSH lbr = new pc.LOGBRUSH(); 

			hMetaDC = GetMetaDC() ; 
			// SelectObject returns the previous object, so the swap reads the current brush and
			// leaves the DC unchanged after the second call.
			IntPtr hBr = SelectObject(hMetaDC,Win32.GetStockObject(4)); 
			IsNullBrush = hBr == Win32.GetStockObject(NULL_BRUSH) ; 
			Win32.GetObject(hBr, Marshal.SizeOf(lbr), out lbr); 
			SelectObject(hMetaDC,hBr); 

			// A hollow style is treated as null, the same as the stock null brush.
			if(lbr.lbStyle == BS_NULL || lbr.lbStyle == BS_HOLLOW) IsNullBrush = true;
			return lbr; 
		}

		/// <summary>
		/// Returns the pen selected in the memory DC through the same swap. When GetObject reports
		/// a size other than LOGPEN, the pen is read as an EXTLOGPEN, and its width, color and
		/// masked style are copied into a LOGPEN.
		/// </summary>
		internal pc.LOGPEN GetLogPen(out bool IsNullPen)
		{
			pc.LOGPEN lpen = new pc.LOGPEN(); 
			IntPtr hPen;
			pc.EXTLOGPEN pxp = new pc.EXTLOGPEN(); 

			hMetaDC = GetMetaDC() ; 
			hPen = SelectObject(hMetaDC,Win32.GetStockObject(BLACK_PEN)); 
			IsNullPen = hPen == Win32.GetStockObject(NULL_PEN) ;
			// A size query with no buffer tells a plain pen from an extended pen.
			int sz  = Win32.GetObject(hPen, Marshal.SizeOf(lpen), IntPtr.Zero);
			if(sz == Marshal.SizeOf(lpen)) Win32.GetObject(hPen, Marshal.SizeOf(lpen), out lpen); 
			else
			{
				// An extended pen's width is used for both X and Y.
				sz = Win32.GetObject(hPen, Marshal.SizeOf(pxp), out pxp); 
				uint wid = pxp.elpWidth ; 
				int x  = (int) wid; 
				lpen.lopnWidthY = (int) wid; 
				lpen.lopnWidthX = x ; 
				lpen.lopnColor = pxp.elpColor ; 
				lpen.lopnStyle = pxp.elpPenStyle & PS_STYLE_MASK; 
			}
			SelectObject(hMetaDC,hPen); 
			return lpen; 
		}

		/// <summary>
		/// These wrappers run against the memory DC, so they see the state the played records have
		/// set.
		/// </summary>
		internal bool LPtoDP(OP_POINT[] pt, int count)
		{
			hMetaDC = GetMetaDC() ; 
			return Win32.LPtoDP(hMetaDC, pt, count); 
		}

		internal LOGFONT GetLogFont()
		{
			LOGFONT lfont = new LOGFONT(); 
			IntPtr hFont; 

			hMetaDC = GetMetaDC() ; 
			hFont = SelectObject(hMetaDC,Win32.GetStockObject(SYSTEM_FONT )); 
			Win32.GetObject(hFont, Marshal.SizeOf(lfont), out lfont); 
			SelectObject(hMetaDC,hFont); 
			return lfont; 
		}

		internal void GetTextExtentPoint(ushort[] ptr, int len, out SIZE size)
		{
			hMetaDC = GetMetaDC() ; 
			Win32.GetTextExtentPoint(hMetaDC, ptr, len, out size); 
		}

		internal TEXTMETRIC GetTextMetric()
		{
			TEXTMETRIC tm = new TEXTMETRIC(); 
			hMetaDC = GetMetaDC() ; 
			Win32.GetTextMetrics(hMetaDC, out tm); 
			return tm; 
		}

		internal XFORM GetWorldTransform()
		{
			XFORM xm = new XFORM(); 
			hMetaDC = GetMetaDC() ; 
			Win32.GetWorldTransform(hMetaDC, out xm); 
			return xm; 
		}

		internal int GetTextAlign()
		{
			hMetaDC = GetMetaDC() ; 
			return (int) Win32.GetTextAlign(hMetaDC); 
		}

		internal uint GetTextColor()
		{
			hMetaDC = GetMetaDC() ; 
			return (uint) Win32.GetTextColor(hMetaDC); 
		}

		internal uint GetBkColor()
		{
			hMetaDC = GetMetaDC() ; 
			return (uint) Win32.GetBkColor(hMetaDC); 
		}

		internal uint GetBkMode()
		{
			hMetaDC = GetMetaDC() ; 
			return (uint) Win32.GetBkMode(hMetaDC); 
		}

		/// <summary>
		/// Reads the current face name into a 33-char buffer and returns the count of chars that
		/// GetTextFace reports.
		/// </summary>
		internal string GetTextFace()
		{
			char[] name1 = new char[32+1]; 
			hMetaDC = GetMetaDC(); 
			int n = Win32.GetTextFace(hMetaDC, 32+1, name1); 
			return new string(name1, 0, n); 
		}

		/// <summary>
		/// Returns hMetaDC, or takes the HDC from MetaGr when it is zero.
		/// </summary>
		internal IntPtr GetMetaDC()
		{
			if(False(hMetaDC))
				hMetaDC = MetaGr.GetHdc();
			return hMetaDC; 
		}

		/// <summary>
		/// Saves the transform and path state for the q just written. Only depths 0 to 49 are
		/// stored, but the count always increases so that PopState stays paired with each Q.
		/// </summary>
		internal bool PushState()
		{
			pc.ClsPdfOut p = pPdf;
			
			// Depths of 50 and above are counted but not saved, so popping them restores nothing.
			if(p.StateCount >= 0 && p.StateCount < 50) 
			{
				state[p.StateCount] = new pc.ClsState(); 
				state[p.StateCount].sx = this.CurSx;
				state[p.StateCount].sy = this.CurSy;
				state[p.StateCount].tx = this.CurTx;
				state[p.StateCount].ty = this.CurTy;
				state[p.StateCount].PathFlag = this.PathFlag;
				state[p.StateCount].PathWritten = this.PathWritten;
				state[p.StateCount].WritingPath = this.WritingPath;
				state[p.StateCount].PathEndWritten = this.PathEndWritten;
				state[p.StateCount].xm = CurXm; 
			}
			p.StateCount+=1;
			return true; 
		}

		/// <summary>
		/// Lowers the count first, then restores the slot at the new depth when it is within the
		/// stored range.
		/// </summary>
		internal bool PopState()
		{
			pc.ClsPdfOut p = pPdf;
			p.StateCount-=1;
			if(p.StateCount >= 0 && p.StateCount < 50) 
			{
				this.CurSx = state[p.StateCount].sx;
				this.CurSy = state[p.StateCount].sy;
				this.CurTx = state[p.StateCount].tx;
				this.CurTy = state[p.StateCount].ty;
				this.PathFlag = state[p.StateCount].PathFlag;
				this.PathWritten = state[p.StateCount].PathWritten;
				this.WritingPath = state[p.StateCount].WritingPath;
				this.PathEndWritten = state[p.StateCount].PathEndWritten;
				CurXm = state[p.StateCount].xm; 
			}
			return true; 
		}

		/// <summary>
		/// Adds the data as 32-bit words over count rounded up to 4 bytes, letting the sum wrap on
		/// overflow; 13 bytes take 4 words.
		/// </summary>
		internal uint TableCheckSum(byte[]pData, int off, int count)
		{
			uint sum = 0 ; 
			int nLongs = (count + 3)/4;
			while(nLongs>0) {
				uint val = pc.MakeUint(pData, ref off); 
				sum+=val;
				nLongs--;
			}
			return sum;
		}

		/// <summary>
		/// Swaps the byte order of a 32-bit value, for example 0x00010000 to 0x00000100; it
		/// converts between the big-endian font data and host order in both directions.
		/// </summary>
		private int FixLong(int val)
		{
			return (int) FixLong( (uint) val); 
		}

		/// <summary>
		/// Each byte moves to the mirror position.
		/// </summary>
		private uint FixLong(uint val)
		{
			uint Rc = 0;
			Rc |= (val & 0xFF000000) >>24;
			Rc |= (val & 0x00FF0000) >>8;
			Rc |= (val & 0x0000FF00) <<8;
			Rc |= (val & 0x000000FF) <<24;
			return Rc;
		}

		private short FixShort(short val)
		{
			return (short) FixShort((ushort) val); 
		}

		/// <summary>
		/// Swaps the two bytes of a 16-bit value, for example 0x0102 to 0x0201.
		/// </summary>
		private ushort FixShort(ushort val)
		{
			ushort Rc = 0;
			Rc |= (ushort) ((val & 0xFF00)>>8);
			Rc |= (ushort) ((val & 0x00FF) <<8);
			return (ushort) Rc;
		}

		/// <summary>
		/// Returns the glyph index of one character in the font selected in hDC. A result of
		/// 0xFFFF, which is also the preset returned if the call throws, makes ValidateFontData
		/// reject the string.
		/// </summary>
		private ushort GetGlyphIndex(IntPtr hDC, ushort chr)
		{
			ushort[] outptr = new ushort[1]; 
			ushort[] cmap = new ushort[1]; 
			cmap[0] = (ushort) chr; 
			outptr[0] = 0xffff; 
			try
			{
				Win32.GetGlyphIndices(hDC,cmap,1, outptr, 1);
			}
			catch(Exception)
			{
				return outptr[0]; 
			}
			return outptr[0]; 
		}

		/// <summary>
		/// Writes the record type name with RecNo into the PDF content or to OurPrintf.
		/// </summary>
		internal void DispMetaRecType(EmfPlusRecordType id, bool WriteToPdf)
		{
			string MetaIds=null; 
			pc.ClsPdfOut pPdf = this.pPdf;
			MetaIds = ((Enum) id).ToString(); 
			if(WriteToPdf)
			{
				WritePdfText(pPdf, " ", true);
				WritePdfText(pPdf, MetaIds + " ("  + RecNo.ToString()+")", true);
			}
			else
			{
				OurPrintf(MetaIds);
			}
		}

		/// <summary>
		/// Forwards messages to the misc helper or to CMisc.
		/// </summary>
		public bool OurPrintf(params object[] msg)
		{
			return misc.OurPrintf(msg);
		}

		public bool LogPrintf(params object[] msg)
		{
			return misc.LogPrintf(msg);
		}

		public static bool StcPrintf(params object[] msg)
		{
			return CMisc.StcPrintf(msg);
		}

	}

}
