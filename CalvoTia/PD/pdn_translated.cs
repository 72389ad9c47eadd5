/*
 * Builds a PDF file in memory and derives the keys and strings for the PDF standard security
 * handler's password encryption. CEnc hashes the padded owner and user passwords, the permission
 * value and the file ID with its own MD5 routines to make a 5-byte document key in e.EncKey. It
 * then derives a per-object key from that document key to encrypt strings through RC4. CPdo writes
 * the header, object and dictionary markers and values, gathering text one line at a time in
 * pdf.text. FlushPdfLine moves each finished line into the content, resource or main buffer chosen
 * by pdf.StreamType, and FlushPdfContent and FlushPdfResource later append those side buffers to
 * the main buffer.
 */
using System.Windows.Forms;
using pc = Ab3d.Pdn;

namespace CalvoTia.PD
{
	partial class CEnc : COp
	{
		/// <summary>
		/// Set by EncError together with MsgDesc to the code of the reported failure.
		/// </summary>
		internal int ErrorCode;

		/// <summary>
		/// Thirty-two padding bytes: a password shorter than 32 characters is filled out with the
		/// first 32 minus its length of them, and GetUserStr encrypts a copy of all 32.
		/// </summary>
		private byte[] PaddingStr = new byte[]
		{
		(byte)'(', 0xBF, (byte)'N', (byte)'^', (byte)'N', (byte)'u', 0x8A, (byte)'A',
		(byte)'d', (byte)'\0', (byte)'N', (byte)'V', 0xFF, 0xFA, 0x01, 0x08,
		(byte)'.', (byte)'.', (byte)'\0', 0xB6, 0xD0, (byte)'h', (byte)'>', 0x80,
		(byte)'/', (byte)'\f', 0xA9, 0xFE, (byte)'d', (byte)'S', (byte)'i', (byte)'z'
		};

		internal string MsgDesc = "";

		internal CEnc(Pdn Pdn)
			: base(Pdn)
		{
		}

		/// <summary>
		/// Narrows each char to its low byte, encrypts the bytes with the byte overload, then
		/// widens them back, so chars above 255 lose their high byte.
		/// </summary>
		internal void EncryptString(char[] str, int StrLen, uint obj, uint rev)
		{
			byte[] bytes = new byte[StrLen];
			for (int i = 0; i < StrLen; i++)
				bytes[i] = (byte)str[i];

			EncryptString(bytes, StrLen, obj, rev);

			for (int i = 0; i < StrLen; i++)
				str[i] = (char)bytes[i];
		}

		/// <summary>
		/// Per-object key: MD5 of the 5-byte document key, the low three bytes of obj and the low
		/// two bytes of rev, each least significant first. The first 10 hash bytes (5 key bytes
		/// plus 5) are the RC4 key, so e.EncKey must already be set. Example: obj 0x012345 passes
		/// 0x45, 0x23, 0x01, and any higher byte is ignored.
		/// </summary>
		internal void EncryptString(byte[] str, int StrLen, uint obj, uint rev)
		{
			byte[] hash = new byte[16];

			ClsMd5 md = MdBegin();

			for (int i = 0; i < 5; i++)
				MdPass(md, e.EncKey[i]);

			MdPass(md, (byte)(obj & 0xFF));
			MdPass(md, (byte)((obj >> 8) & 0xFF));
			MdPass(md, (byte)((obj >> 16) & 0xFF));
			MdPass(md, (byte)(rev & 0xFF));
			MdPass(md, (byte)((rev >> 8) & 0xFF));

			MdEnd(md, hash);

			RC4(str, StrLen, hash, 10);
		}

		/// <summary>
		/// The owner string is built first because MakeEncKey hashes it, and e.FileId must already
		/// be filled by SetFileId; results land in e.UserString and e.EncKey.
		/// </summary>
		internal void SetPasswordStrings(string OwnPass, string UserPass)
		{
			GetOwnerStr(OwnPass, UserPass, e.OwnerString);
			GetUserStr(UserPass, e.PermFlagsOrg, e.OwnerString, e.FileId, 16, e.UserString, e.EncKey);
		}

		/// <summary>
		/// The file ID is the 16-byte MD5 of the output file name, each char narrowed to its low
		/// byte; it must exist before SetPasswordStrings hashes it into the key.
		/// </summary>
		internal void SetFileId()
		{
			ClsMd5 md = MdBegin();

			for (int i = 0; i < e.OutFile.Length; i++)
				MdPass(md, (byte)e.OutFile[i]);

			MdEnd(md, e.FileId);
		}

		/// <summary>
		/// MD5 of the padded owner password gives a hash whose first 5 bytes are the RC4 key for
		/// encrypting the padded user password into the 32-byte owner string. An empty owner
		/// password falls back to the user password, and only the first 32 bytes of Pass are used.
		/// </summary>
		internal void GetOwnerStr(string OwnPass, string UserPass, byte[] OwnStr)
		{
			byte[] Pass = new byte[32 + 18];
			byte[] Hash = new byte[16];
			int i, j;
			ClsMd5 md;
			int EncKeyLen = 5;

			if (OwnPass.Length == 0)
				OwnPass = UserPass;

			// At most 32 chars are taken, each narrowed to a byte; j ends as the count copied.
			for (j = 0; j < OwnPass.Length && j < 32; j++)
				Pass[j] = (byte)OwnPass[j];

			i = j;

			// With a 3-char password, Pass[3..31] gets PaddingStr[0..28].
			for (j = i; j < 32; j++)
				Pass[j] = PaddingStr[j - i];

			md = MdBegin();

			for (j = 0; j < 32; j++)
				MdPass(md, Pass[j]);

			MdEnd(md, Hash);

			// All 32 bytes are overwritten, so nothing of the owner password stays in Pass.
			for (j = 0; j < UserPass.Length && j < 32; j++)
				Pass[j] = (byte)(UserPass[j]);

			i = j;

			for (j = i; j < 32; j++)
				Pass[j] = PaddingStr[j - i];

			// Only 5 of the 16 hash bytes form the key.
			RC4(Pass, 32, Hash, EncKeyLen);

			for (j = 0; j < 32; j++)
				OwnStr[j] = Pass[j];
		}

		/// <summary>
		/// Derives the document key into key, then encrypts a copy of the 32 padding bytes with it,
		/// so PaddingStr itself stays unchanged.
		/// </summary>
		internal void GetUserStr(string UserPass, uint PermVal, byte[] OwnStr, byte[] id, int IdLen, byte[] UserStr, byte[] key)
		{
			int j;
			int EncKeyLen = 5;

			MakeEncKey(UserPass, PermVal, OwnStr, id, IdLen, key);

			for (j = 0; j < 32; j++)
				UserStr[j] = PaddingStr[j];

			RC4(UserStr, 32, key, EncKeyLen);
		}

		/// <summary>
		/// MD5 runs over the padded password, the 32-byte owner string, PermVal as four bytes least
		/// significant first, and IdLen bytes of the file ID; the first 5 hash bytes are kept.
		/// Example: PermVal 0xFFFFFFC4 passes 0xC4, 0xFF, 0xFF, 0xFF.
		/// </summary>
		internal void MakeEncKey(string password, uint PermVal, byte[] OwnStr, byte[] id, int IdLen, byte[] key)
		{
			byte[] Pass = new byte[32 + 18];
			byte[] Hash = new byte[16];
			int i, j;
			ClsMd5 md;
			int EncKeyLen = 5;

			for (j = 0; j < password.Length && j < 32; j++)
				Pass[j] = (byte)password[j];

			i = j;

			for (j = i; j < 32; j++)
				Pass[j] = PaddingStr[j - i];

			md = MdBegin();

			for (j = 0; j < 32; j++)
				MdPass(md, Pass[j]);

			for (j = 0; j < 32; j++)
				MdPass(md, OwnStr[j]);

			MdPass(md, (byte)(PermVal & 0xFF));
			MdPass(md, (byte)((PermVal >> 8) & 0xFF));
			MdPass(md, (byte)((PermVal >> 16) & 0xFF));
			MdPass(md, (byte)((PermVal >> 24) & 0xFF));

			for (j = 0; j < IdLen; j++)
				MdPass(md, id[j]);

			MdEnd(md, Hash);

			for (j = 0; j < EncKeyLen; j++)
				key[j] = Hash[j];
		}

		/// <summary>
		/// Running hash state: buf holds the four chaining words, count the length that MdEnd
		/// appends, data one 64-byte block as 16 words, and pos the byte position in that block.
		/// </summary>
		internal class ClsMd5
		{
			internal int pos;
			internal uint[] buf = new uint[4];
			internal uint[] count = new uint[2];
			internal uint[] data = new uint[16];
		}

		/// <summary>
		/// Starts a fresh hash with the standard MD5 initial words and zeroed counters; each hash
		/// needs its own instance.
		/// </summary>
		internal ClsMd5 MdBegin()
		{
			int i;

			ClsMd5 md = new ClsMd5();

			md.buf[0] = (uint)0x67452301;
			md.buf[1] = (uint)0xefcdab89;
			md.buf[2] = (uint)0x98badcfe;
			md.buf[3] = (uint)0x10325476;

			md.count[0] = md.count[1] = (uint)0;

			for (i = 0; i < 16; i++)
				md.data[i] = (uint)0;

			md.pos = 0;

			return md;
		}

		/// <summary>
		/// The counters are copied before padding so the padding bytes passed afterwards aren't
		/// counted in the appended length. A 0x80 byte and zeros run until pos is 56, leaving 8
		/// bytes for the length, and the four words are then written least significant byte first.
		/// </summary>
		void MdEnd(ClsMd5 md, byte[] hash)
		{
			int i;

			uint[] bits = new uint[2];
			for (i = 0; i < 2; i++)
				bits[i] = md.count[i];

			MdPass(md, (byte)0x80);

			while (md.pos != 56)
				MdPass(md, (byte)0);

			/* Append length (before padding) */
			for (i = 0; i < 2; i++)
			{
				MdPass(md, (byte)(bits[i] & 0xFF));
				MdPass(md, (byte)((bits[i] >> 8) & 0xFF));
				MdPass(md, (byte)((bits[i] >> 16) & 0xFF));
				MdPass(md, (byte)((bits[i] >> 24) & 0xFF));
			}

			for (i = 0; i < 4; i++)
			{
				hash[4 * i] = (byte)(md.buf[i] & 0xFF);
				hash[4 * i + 1] = (byte)((md.buf[i] >> 8) & 0xFF);
				hash[4 * i + 2] = (byte)((md.buf[i] >> 16) & 0xFF);
				hash[4 * i + 3] = (byte)((md.buf[i] >> 24) & 0xFF);
			}
		}

		/// <summary>
		/// First-round function: takes bits of y where x is 1 and of z where x is 0.
		/// </summary>
		internal uint F1(uint x, uint y, uint z)
		{
			return z ^ (x & (y ^ z));
		}

		/// <summary>
		/// Built by rotating arguments: takes bits of x where z is 1 and of y where z is 0.
		/// </summary>
		internal uint F2(uint x, uint y, uint z)
		{
			return F1(z, x, y);
		}

		internal uint F3(uint x, uint y, uint z)
		{
			return x ^ y ^ z;
		}

		/// <summary>
		/// Fourth-round function; ~z inverts every bit of z.
		/// </summary>
		internal uint F4(uint x, uint y, uint z)
		{
			return y ^ (x | ~z);
		}

		/// <summary>
		/// Adds the round function and the message word with its constant into w, rotates w left by
		/// s (bits pushed out the top re-enter at the bottom), then adds x; all sums wrap modulo
		/// 2^32.
		/// </summary>
		internal void MD5STEP1(ref uint w, uint x, uint y, uint z, uint data, uint s)
		{
			w += F1(x, y, z) + data;
			w = (w << (int)s) | ((w & 0xFFFFFFFF) >> (int)(32 - s));
			w += x;
		}

		/// <summary>
		/// MD5STEP1 with the second-round function; MD5STEP3 and MD5STEP4 differ only in their
		/// functions as well.
		/// </summary>
		internal void MD5STEP2(ref uint w, uint x, uint y, uint z, uint data, uint s)
		{
			w += F2(x, y, z) + data;
			w = (w << (int)s) | ((w & 0xFFFFFFFF) >> (int)(32 - s));
			w += x;
		}

		internal void MD5STEP3(ref uint w, uint x, uint y, uint z, uint data, uint s)
		{
			w += F3(x, y, z) + data;
			w = (w << (int)s) | ((w & 0xFFFFFFFF) >> (int)(32 - s));
			w += x;
		}

		internal void MD5STEP4(ref uint w, uint x, uint y, uint z, uint data, uint s)
		{
			w += F4(x, y, z) + data;
			w = (w << (int)s) | ((w & 0xFFFFFFFF) >> (int)(32 - s));
			w += x;
		}

		/// <summary>
		/// Mixes one 16-word block into buf: four rounds of 16 steps, each with its own word order,
		/// constant and rotation.
		/// </summary>
		void MdTransform(uint[] buf, uint[] data)
		{
			uint a = buf[0];
			uint b = buf[1];
			uint c = buf[2];
			uint d = buf[3];

			MD5STEP1(ref a, b, c, d, data[0] + 0xd76aa478, 7);
			MD5STEP1(ref d, a, b, c, data[1] + 0xe8c7b756, 12);
			MD5STEP1(ref c, d, a, b, data[2] + 0x242070db, 17);
			MD5STEP1(ref b, c, d, a, data[3] + 0xc1bdceee, 22);
			MD5STEP1(ref a, b, c, d, data[4] + 0xf57c0faf, 7);
			MD5STEP1(ref d, a, b, c, data[5] + 0x4787c62a, 12);
			MD5STEP1(ref c, d, a, b, data[6] + 0xa8304613, 17);
			MD5STEP1(ref b, c, d, a, data[7] + 0xfd469501, 22);
			MD5STEP1(ref a, b, c, d, data[8] + 0x698098d8, 7);
			MD5STEP1(ref d, a, b, c, data[9] + 0x8b44f7af, 12);
			MD5STEP1(ref c, d, a, b, data[10] + 0xffff5bb1, 17);
			MD5STEP1(ref b, c, d, a, data[11] + 0x895cd7be, 22);
			MD5STEP1(ref a, b, c, d, data[12] + 0x6b901122, 7);
			MD5STEP1(ref d, a, b, c, data[13] + 0xfd987193, 12);
			MD5STEP1(ref c, d, a, b, data[14] + 0xa679438e, 17);
			MD5STEP1(ref b, c, d, a, data[15] + 0x49b40821, 22);

			// Second round reads words starting at 1 and stepping by 5 modulo 16.
			MD5STEP2(ref a, b, c, d, data[1] + 0xf61e2562, 5);
			MD5STEP2(ref d, a, b, c, data[6] + 0xc040b340, 9);
			MD5STEP2(ref c, d, a, b, data[11] + 0x265e5a51, 14);
			MD5STEP2(ref b, c, d, a, data[0] + 0xe9b6c7aa, 20);
			MD5STEP2(ref a, b, c, d, data[5] + 0xd62f105d, 5);
			MD5STEP2(ref d, a, b, c, data[10] + 0x02441453, 9);
			MD5STEP2(ref c, d, a, b, data[15] + 0xd8a1e681, 14);
			MD5STEP2(ref b, c, d, a, data[4] + 0xe7d3fbc8, 20);
			MD5STEP2(ref a, b, c, d, data[9] + 0x21e1cde6, 5);
			MD5STEP2(ref d, a, b, c, data[14] + 0xc33707d6, 9);
			MD5STEP2(ref c, d, a, b, data[3] + 0xf4d50d87, 14);
			MD5STEP2(ref b, c, d, a, data[8] + 0x455a14ed, 20);
			MD5STEP2(ref a, b, c, d, data[13] + 0xa9e3e905, 5);
			MD5STEP2(ref d, a, b, c, data[2] + 0xfcefa3f8, 9);
			MD5STEP2(ref c, d, a, b, data[7] + 0x676f02d9, 14);
			MD5STEP2(ref b, c, d, a, data[12] + 0x8d2a4c8a, 20);

			// Third round starts at word 5 and steps by 3.
			MD5STEP3(ref a, b, c, d, data[5] + 0xfffa3942, 4);
			MD5STEP3(ref d, a, b, c, data[8] + 0x8771f681, 11);
			MD5STEP3(ref c, d, a, b, data[11] + 0x6d9d6122, 16);
			MD5STEP3(ref b, c, d, a, data[14] + 0xfde5380c, 23);
			MD5STEP3(ref a, b, c, d, data[1] + 0xa4beea44, 4);
			MD5STEP3(ref d, a, b, c, data[4] + 0x4bdecfa9, 11);
			MD5STEP3(ref c, d, a, b, data[7] + 0xf6bb4b60, 16);
			MD5STEP3(ref b, c, d, a, data[10] + 0xbebfbc70, 23);
			MD5STEP3(ref a, b, c, d, data[13] + 0x289b7ec6, 4);
			MD5STEP3(ref d, a, b, c, data[0] + 0xeaa127fa, 11);
			MD5STEP3(ref c, d, a, b, data[3] + 0xd4ef3085, 16);
			MD5STEP3(ref b, c, d, a, data[6] + 0x04881d05, 23);
			MD5STEP3(ref a, b, c, d, data[9] + 0xd9d4d039, 4);
			MD5STEP3(ref d, a, b, c, data[12] + 0xe6db99e5, 11);
			MD5STEP3(ref c, d, a, b, data[15] + 0x1fa27cf8, 16);
			MD5STEP3(ref b, c, d, a, data[2] + 0xc4ac5665, 23);

			// Fourth round starts at word 0 and steps by 7.
			MD5STEP4(ref a, b, c, d, data[0] + 0xf4292244, 6);
			MD5STEP4(ref d, a, b, c, data[7] + 0x432aff97, 10);
			MD5STEP4(ref c, d, a, b, data[14] + 0xab9423a7, 15);
			MD5STEP4(ref b, c, d, a, data[5] + 0xfc93a039, 21);
			MD5STEP4(ref a, b, c, d, data[12] + 0x655b59c3, 6);
			MD5STEP4(ref d, a, b, c, data[3] + 0x8f0ccc92, 10);
			MD5STEP4(ref c, d, a, b, data[10] + 0xffeff47d, 15);
			MD5STEP4(ref b, c, d, a, data[1] + 0x85845dd1, 21);
			MD5STEP4(ref a, b, c, d, data[8] + 0x6fa87e4f, 6);
			MD5STEP4(ref d, a, b, c, data[15] + 0xfe2ce6e0, 10);
			MD5STEP4(ref c, d, a, b, data[6] + 0xa3014314, 15);
			MD5STEP4(ref b, c, d, a, data[13] + 0x4e0811a1, 21);
			MD5STEP4(ref a, b, c, d, data[4] + 0xf7537e82, 6);
			MD5STEP4(ref d, a, b, c, data[11] + 0xbd3af235, 10);
			MD5STEP4(ref c, d, a, b, data[2] + 0x2ad7d2bb, 15);
			MD5STEP4(ref b, c, d, a, data[9] + 0xeb86d391, 21);

			// Adding into buf rather than replacing it carries earlier blocks into the result.
			buf[0] += a; buf[1] += b; buf[2] += c; buf[3] += d;
		}

		/// <summary>
		/// Stores the code and text, shows the text in a message box with an empty caption, and
		/// returns false so callers can return its result directly.
		/// </summary>
		private bool EncError(int msg, string desc)
		{
			ErrorCode = msg;
			MsgDesc = desc;
			MessageBox.Show(MsgDesc, "");

			return false;
		}
	}

	class CPdo : COp
	{
		internal CPdo(Pdn Pdn)
			: base(Pdn)
		{
		}

		/// <summary>
		/// Allocates the main buffer, then writes the version line and a comment line of four chars
		/// above 127 that marks the file as binary.
		/// </summary>
		internal bool PdfNewDoc()
		{
			pc.ClsPdfOut pdf = e.pPdf;

			string BinaryHint = "%" + '\u00e2' + '\u00e3' + '\u00cf' + '\u00d3';
			char c;

			// UNICHAR_DEF_WIDTH is only the starting size; FlushPdfLine grows the buffer.
			pdf.BufLen = UNICHAR_DEF_WIDTH;
			pdf.buf = new char[pdf.BufLen];

			pdf.BufIndex = 0;

			WritePdfText(pdf, "%PDF-1.4", true);

			WritePdfText(pdf, BinaryHint, true);

			// Chars cycle through 128 to 255: i = 0 gives 128, i = 127 gives 255, and i = 128
			// wraps back to 128.
			if (True(e.PropBinaryHint))
			{
				string s = "";
				for (int i = 0; i < MAX_EXT_FONTS; i++)
				{
					c = (char)(128 + i % 128);
					s = s + c;
				}

				WritePdfText(pdf, s, true);
			}

			return true;
		}

		/* Begin "New" style objects that get tracked by total object and len. */
		internal int BeginPdfObject()
		{
			return BeginPdfObject2(-1);
		}

		/// <summary>
		/// A negative obj takes the next tracked number; otherwise obj is a 1-based number whose
		/// pObjectLoc slot must already exist, and TotalObjects stays unchanged. Either way the
		/// offset is stored, "N 0 obj" is written, the depth grows by 2, and the 1-based number is
		/// returned.
		/// </summary>
		internal int BeginPdfObject2(int obj)
		{
			string s;
			pc.ClsPdfOut pdf = e.pPdf;

			if (obj < 0)
			{
				// NEW OBJECT STYLE. Mark where we are now -- where the object will get written.

				obj = pdf.TotalObjects;
				// MaxObjects 8 with TotalObjects 7 meets 7 + 1 >= 8 and becomes 10. Starting from
				// 0, it stays 0, fails the next test and becomes TotalObjects + 50.
				if (pdf.TotalObjects + 1 >= pdf.MaxObjects)
				{
					// Allocate a bit more each time to keep this interactive for the user:
					pdf.MaxObjects = (pdf.MaxObjects * 5) / 4;
					if (pdf.MaxObjects <= pdf.TotalObjects + 1) // Little objects give small steps:
						pdf.MaxObjects = pdf.TotalObjects + 50;

					if (pdf.pObjectLoc == null)
						pdf.pObjectLoc = new int[pdf.MaxObjects];
					else
						pdf.pObjectLoc = ReAlloc(pdf.pObjectLoc, pdf.MaxObjects);
				}

				// This is the main buffer's fill position, so text still pending in the line
				// buffer or sent to the content or resource buffer isn't counted in it.
				pdf.pObjectLoc[obj] = pdf.BufIndex;
				pdf.TotalObjects++;
			}
			else
			{
				// OLD OBJECT STYLE -- NON TRACKED!!!!!
				// Just put the object info out: assume that the caller knows what they are doing.

				obj--;
				pdf.pObjectLoc[obj] = pdf.BufIndex;
			}

			// Slot 0 is written as "1 0 obj", with generation 0.
			s = string.Format("{0} 0 obj", obj + 1);

			WritePdfText(pdf, s, true);
			pdf.indents += 2;

			return obj + 1;
		}

		/// <summary>
		/// Flushing before reducing indents ends the open line at the inner depth; endobj then
		/// starts two spaces shallower. The count of tracked objects is returned.
		/// </summary>
		internal int EndPdfObject()
		{
			pc.ClsPdfOut pdf = e.pPdf;
			FlushPdfLine(pdf);
			pdf.indents -= 2;

			WritePdfText(pdf, "endobj", true);

			return pdf.TotalObjects;
		}

		/// <summary>
		/// &lt;&lt; goes on its own line, and the entries after it are indented 2 more.
		/// </summary>
		internal bool BeginPdfDict()
		{
			pc.ClsPdfOut pdf = e.pPdf;
			WritePdfText(pdf, "<<", true);
			pdf.indents += 2;

			return true;
		}

		/// <summary>
		/// Same order as EndPdfObject: the pending line ends at the inner depth before &gt;&gt; is
		/// written at the outer one.
		/// </summary>
		internal bool EndPdfDict()
		{
			pc.ClsPdfOut pdf = e.pPdf;
			FlushPdfLine(pdf);
			pdf.indents -= 2;
			WritePdfText(pdf, ">>", true);

			return true;
		}

		/// <summary>
		/// Writes one /name entry on the current line without ending it. A null pVal writes val
		/// after a space; otherwise pVal is written as a string, encrypted and hex-coded only when
		/// both DoEncrypt and e.encrypt are set, with obj as the object number and revision 0.
		/// </summary>
		internal bool WritePdfDict(string name, string pVal, int val, bool DoEncrypt, int obj)
		{
			string s;
			pc.ClsPdfOut pdf = e.pPdf;

			WritePdfText(pdf, "/", false);
			WritePdfText(pdf, name, false);

			if (!e.encrypt)
				DoEncrypt = false;

			if (pVal != null)
			{
				if (DoEncrypt)
				{
					int StrLen = pVal.Length;
					byte[] buffer = new byte[StrLen];

					// Each char is narrowed to its low byte before encryption.
					for (int i = 0; i < StrLen; i++)
						buffer[i] = (byte)pVal[i];

					enc.EncryptString(buffer, StrLen, (uint)obj, 0);

					WritePdfHexString(buffer, StrLen);
				}
				else
				{
					WritePdfText(pdf, "(", false);
					// Backslashes are escaped first so the ones added before parentheses aren't
					// doubled: a(b)\ becomes a\(b\)\\.
					WritePdfText(pdf, pVal.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)"), false);
					WritePdfText(pdf, ")", false);
				}
			}
			else
			{
				WritePdfText(pdf, " ", false);
				s = string.Format("{0}", val);
				WritePdfText(pdf, s, false);
			}

			return true;
		}

		/// <summary>
		/// Two lowercase hex digits per byte, closed by &gt; and a space that separates the next
		/// token.
		/// </summary>
		internal bool WritePdfHexString(byte[] ptr, int len)
		{
			pc.ClsPdfOut pdf = e.pPdf;

			WritePdfText(pdf, "<", false);

			for (int i = 0; i < len; i++)
				PutPdfHexChar(pdf, (char)ptr[i]);

			WritePdfText(pdf, "> ", false);
			return true;
		}

		/// <summary>
		/// Writes nothing and returns true.
		/// </summary>
		internal bool WritePdfFont(int FontId, int PointSize, uint style, bool set)
		{
			// Now handled completely by the content stream.

			pc.ClsPdfOut pdf = e.pPdf;

			return true;
		}

		/// <summary>
		/// Widens each of the first len bytes to a char.
		/// </summary>
		internal bool WritePdfText(pc.ClsPdfOut pdf, byte[] bytes, int len, bool flush)
		{
			char[] s = new char[len];

			for (int i = 0; i < len; i++)
				s[i] = (char)bytes[i];

			return WritePdfText(pdf, new string(s, 0, len), flush);
		}

		internal bool WritePdfText(pc.ClsPdfOut pdf, string text, bool flush)
		{
			return WritePdfText2(pdf, text, flush, pdf.StreamType);
		}

		/// <summary>
		/// Switching stream first flushes the pending line into the old stream, so lines never mix
		/// buffers; empty text only switches the stream. Indentation goes in only when the line is
		/// still empty, and flush ends the line.
		/// </summary>
		internal bool WritePdfText2(pc.ClsPdfOut pdf, string text, bool flush, int StreamType)
		{
			int i;
			int len = text.Length;

			if (StreamType != pdf.StreamType)
				FlushPdfLine(pdf);

			pdf.StreamType = StreamType;

			if (len == 0)
				return true;

			if (pdf.TextLen == 0)
			{
				for (i = 0; i < pdf.indents; i++)
					PutPdfChar(pdf, ' ');
			}

			for (i = 0; i < len; i++)
				PutPdfChar(pdf, text[i]);

			if (flush)
				FlushPdfLine(pdf);

			// Any write while PathFlag is 1 marks PathWritten.
			if (e.PathFlag == 1)
				e.PathWritten = true;

			return true;
		}

		// Puts out a character as two hex nibble chars ie: 0x61.
		//
		internal bool PutPdfSpecChar(pc.ClsPdfOut pdf, char CurChar)
		{
			// Writes a backslash, a quote and CurChar's two hex digits, with bit 2 of flags set
			// while the digits are written and then passed to ResetUintFlag.
			if (!PutPdfChar(pdf, '\\'))
				return false;

			pdf.flags |= 2;

			if (!PutPdfChar(pdf, '\''))
				return false;

			if (!PutPdfHexChar(pdf, CurChar))
				return false;

			pdf.flags = pc.ResetUintFlag(ref pdf.flags, 2);

			return true;
		}

		/// <summary>
		/// High nibble first, then low, as lowercase hex: 0xB6 gives b then 6. WritingControl is
		/// forced true around the second digit and then restored.
		/// </summary>
		internal bool PutPdfHexChar(pc.ClsPdfOut pdf, char ChrCurChar)
		{
			byte Hi, Lo, CurChar;
			bool SaveVal;
			// Chars above 255 keep only their low byte.
			CurChar = (byte)ChrCurChar;

			Hi = (byte)((CurChar & 0xF0) >> 4);
			Lo = (byte)(CurChar & 0x0F);

			if (Hi <= 9)
				CurChar = (byte)(0x30 + Hi);
			else
				CurChar = (byte)(0x61 + Hi - 10);

			if (!PutPdfChar(pdf, (char)CurChar))
				return false;

			if (Lo <= 9)
				CurChar = (byte)(0x30 + Lo);
			else
				CurChar = (byte)(0x61 + Lo - 10);

			SaveVal = pdf.WritingControl;
			pdf.WritingControl = true;

			if (!PutPdfChar(pdf, (char)CurChar))
				return false;

			pdf.WritingControl = SaveVal;

			return true;
		}

		//
		// This buffers the current character into the pdf struct's buffer.
		// 
		internal bool PutPdfChar(pc.ClsPdfOut pdf, char CurChar)
		{
			// Get more mem if needed:
			if (pdf.TextLen + 1 >= pdf.MaxTextLen - 20)
			{
				// Grows by 100 once 21 or fewer slots remain, which leaves room for the \r\n that
				// FlushPdfLine appends unchecked. From MaxTextLen 0 the first char makes it 100;
				// at TextLen 79, 80 >= 80 grows it to 200.
				pdf.MaxTextLen = pdf.MaxTextLen + 100;

				if (pdf.text == null)
					pdf.text = new char[pdf.MaxTextLen];
				else
					pdf.text = ReAlloc(pdf.text, pdf.MaxTextLen);
			}

			// This makes the buffer.

			pdf.text[pdf.TextLen] = CurChar;

			pdf.TextLen++;

			return true;
		}

		//
		// This copies out the text to the buffer.
		//
		internal bool FlushPdfLine(pc.ClsPdfOut pdf)
		{
			// An empty line writes nothing, not even a line end.
			if (pdf.TextLen == 0)
				return true;

			// Unless bit 1 of flags is set, the line gets \r\n, or only \n when PropMacCompatible
			// is set.
			if (False(pdf.flags & 1))
			{
				// Put out the line feeds.

				if (!e.PropMacCompatible)
				{
					// PC, UNIX formats put out line feed
					/* + carriage return.*/

					pdf.text[pdf.TextLen] = '\r';
					pdf.TextLen++;
				}

				pdf.text[pdf.TextLen] = '\n';
				pdf.TextLen++;
			}

			// StreamType 1 goes to the content buffer, 2 to the resource buffer, and any other
			// value to the main buffer.
			if (pdf.StreamType == 1)
			{
				// Quick check to check memory:
				if (pdf.ContentLen + pdf.TextLen > pdf.ContentMaxLen - 50)
				{
					pdf.ContentMaxLen = pdf.ContentMaxLen + pdf.ContentMaxLen / 4;
					if (pdf.ContentMaxLen < pdf.ContentLen + pdf.TextLen)
						pdf.ContentMaxLen = pdf.ContentLen + pdf.TextLen;

					if (pdf.pContent == null)
						pdf.pContent = new char[pdf.ContentMaxLen + 1];
					else
						pdf.pContent = ReAlloc(pdf.pContent, pdf.ContentMaxLen + 1);

					if (pdf.pContent == null)
						return PrintError(23, "FlushPdfLine");
				}

				CopyArray(pdf.text, pdf.pContent, pdf.ContentLen, pdf.TextLen);
				pdf.ContentLen += pdf.TextLen;
			}
			else if (pdf.StreamType == 2)
			{
				// Quick check to check memory:
				if (pdf.ResourceLen + pdf.TextLen > pdf.ResourceMaxLen - 50)
				{
					pdf.ResourceMaxLen = pdf.ResourceMaxLen + pdf.ResourceMaxLen / 4;
					if (pdf.ResourceMaxLen < pdf.ResourceLen + pdf.TextLen)
						pdf.ResourceMaxLen = pdf.ResourceLen + pdf.TextLen;

					if (pdf.pResource == null)
						pdf.pResource = new char[pdf.ResourceMaxLen + 1];
					else
						pdf.pResource = ReAlloc(pdf.pResource, pdf.ResourceMaxLen + 1);

					if (pdf.pResource == null)
						return PrintError(23, "FlushPdfLine");
				}

				CopyArray(pdf.text, pdf.pResource, pdf.ResourceLen, pdf.TextLen);
				pdf.ResourceLen += pdf.TextLen;
			}
			else
			{
				// Quick check to check memory:
				if (pdf.BufIndex + pdf.TextLen > pdf.BufLen - 50)
				{
					pdf.BufLen = pdf.BufLen + pdf.BufLen / 4;
					if (pdf.BufLen < pdf.BufIndex + pdf.TextLen)
						pdf.BufLen = pdf.BufIndex + pdf.TextLen;

					if ((pdf.buf = ReAlloc(pdf.buf, pdf.BufLen + 1)) == null)
						return PrintError(23, "FlushPdfLine");
				}

				// This copies to the actual buffer.
				CopyArray(pdf.text, pdf.buf, pdf.BufIndex, pdf.TextLen);
				pdf.BufIndex += pdf.TextLen;
			}

			// Empties the line buffer for the next line and drops any pending space.
			pdf.TextLen = 0;
			pdf.SpacePending = false;

			return true;
		}

		/// <summary>
		/// Appends the collected content to the main buffer at BufIndex, then drops the content
		/// buffer and zeroes its sizes so the next stream-1 flush starts a new one. Text still in
		/// the line buffer isn't included.
		/// </summary>
		internal bool FlushPdfContent(pc.ClsPdfOut pdf)
		{
			if (pdf.ContentLen != 0)
			{
				if (pdf.BufIndex + pdf.ContentLen > pdf.BufLen)
				{
					// Sized to fit the content plus a quarter of the old length.
					pdf.BufLen = pdf.BufIndex + pdf.ContentLen + pdf.BufLen / 4;

					if (pdf.BufLen < pdf.BufIndex + pdf.ContentLen)
						pdf.BufLen = pdf.BufIndex + pdf.ContentLen + 100;

					if ((pdf.buf = ReAlloc(pdf.buf, pdf.BufLen + 1)) == null)
						return PrintError(23, "FlushPdfLine");
				}

				CopyArray(pdf.pContent, pdf.buf, pdf.BufIndex, pdf.ContentLen);
				pdf.BufIndex = pdf.BufIndex + pdf.ContentLen;
			}

			// Now mark it done:

			pdf.pContent = null;
			pdf.ContentLen = pdf.ContentMaxLen = 0;

			return true;
		}

		/// <summary>
		/// Same as FlushPdfContent for the resource buffer, except the main buffer grows by a
		/// quarter and, if that is too small, to the needed size plus 100.
		/// </summary>
		internal bool FlushPdfResource(pc.ClsPdfOut pdf)
		{
			if (pdf.ResourceLen != 0)
			{
				if (pdf.BufIndex + pdf.ResourceLen > pdf.BufLen)
				{
					pdf.BufLen = pdf.BufLen + pdf.BufLen / 4;

					if (pdf.BufLen < pdf.BufIndex + pdf.ResourceLen)
						pdf.BufLen = pdf.BufIndex + pdf.ResourceLen + 100;

					if ((pdf.buf = ReAlloc(pdf.buf, pdf.BufLen + 1)) == null)
						return PrintError(23, "FlushPdfLine");
				}

				CopyArray(pdf.pResource, pdf.buf, pdf.BufIndex, pdf.ResourceLen);
				pdf.BufIndex = pdf.BufIndex + pdf.ResourceLen;
			}

			// Now mark it done:

			pdf.pResource = null;
			pdf.ResourceLen = pdf.ResourceMaxLen = 0;

			return true;
		}
	}
}
