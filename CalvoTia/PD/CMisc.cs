/*
 * Provides helpers for a document component: number formatting and parsing, file length lookup,
 * flag setting, debug output, error reporting and evaluation-license checks. Most methods read or
 * write shared state on e, such as PdcFlags, LastError and the eval and expired flags. CheckEval
 * sets e.eval and e.expired, and DrawEval later uses them to decide whether to show the evaluation
 * notice and whether drawing may go on. The three public print methods join their arguments with
 * spaces and pass the text to one private OurPrintf, which either appends it to a log file or
 * sends it to a debug window, with a message box as the fallback.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CalvoTia.PD
{
	/// <summary>
	/// Summary description for CMisc.
	/// </summary>
	internal class CMisc:COp
	{
		internal CMisc(Pdn Pdn):
			base(Pdn){
		}

		internal string FloatToStr(float nbr)
		{
			return(FloatToStr(nbr,5)); //default to get a 5-decimal return str
		} //FloatToStr

		/// <summary>
		/// Splits the value into an integer part and a dec-digit fraction rounded half up. A carry
		/// drops the fraction: 2.9999996 with dec 5 gives I=99999, and the remainder of at least
		/// 0.5 makes it 100000, so I0 becomes 3 and "3" is returned. A zero integer part is left
		/// out, so 0.25 gives ".25000", and a zero fraction gives no decimal point.
		/// </summary>
		internal string FloatToStr(float nbr, int dec)
		{ //used internally only, so we are assuming a correct dec parameter value
			int W, WW, I0, I1, I;
			string Ws;
			string Result="";
			if (nbr < 0) {
				Result += "-";
				nbr = -nbr;
			}
			I0 = (int)nbr;
			if (dec > 0)
			{
				nbr -= I0;
				I1 = 1;
				for (W = 0; W < dec; W++)
					I1 *= 10;
				float f = nbr * I1;
				I = (int)f;
				nbr = f - I;
				if (nbr >= 0.5)
					I++;
				if (I >= I1) {
					I0++;
					I = 0;
				}
				if (I0 > 0) {
					Ws = I0.ToString();
					Result += Ws;
				}
				if (I > 0) {
					Result += ".";
					Ws = I.ToString();
					W = Ws.Length;
					if (W < dec)
						Ws = new string('0',dec-W) + Ws;
					Result += Ws;
				}
			} else {
				if (I0 > 0) {
					Ws = I0.ToString();
					Result += Ws;
				}
			}
			// A negative value that rounds to nothing leaves only the sign, so -0.000001 returns
			// "0" rather than "-".
			if (Result == "-")
				Result = "";
			if (Result == "")
				Result = "0";
			return(Result);
		} //FloatToStr

		/// <summary>
		/// Returns -1 when the file cannot be opened; otherwise seeking to the end gives the length
		/// in bytes, cast to int.
		/// </summary>
		internal int GetFileLength(string FlName)
		{
			StreamReader sr;
			Stream s;
			int L= -1;
			try {
				sr = new StreamReader(FlName);
			} catch {
				return(L);
			}
			s = sr.BaseStream;
			L = (int)s.Seek(0,SeekOrigin.End);
			sr.Close();
			return(L);
		} //GetFileLength

		/// <summary>
		/// Setting ORs the bits in, and clearing goes through pc.ResetUintFlag; either way the
		/// updated flag word is returned.
		/// </summary>
		public int PdcSetFlags(bool set, int flags)
		{
			if (set)
				e.PdcFlags |= flags;
			else
				e.PdcFlags = pc.ResetUintFlag(ref e.PdcFlags, flags);
			return(e.PdcFlags);
		} //PdcSetFlags

		/// <summary>
		/// The error flag is thrown away into pc.SkipBool, so bad text and "0" both return 0.
		/// </summary>
		internal int ToInt(string txt)
		{
			return(ToInt(txt,out pc.SkipBool));
		}

		/// <summary>
		/// Convert.ToInt32 returns 0 for a null string without raising, so null does not set error.
		/// </summary>
		internal int ToInt(string txt, out bool error)
		{
			error=false;
			try {
				return(Convert.ToInt32(txt));
			} catch {
				error=true;
				return(0);
			} //try
		} //ToInt

		internal double ToDouble(string txt)
		{
			return(ToDouble(txt,out pc.SkipBool));
		}

		internal double ToDouble(string txt, out bool error)
		{
			error=false;
			try {
				return(Convert.ToDouble(txt));
			} catch {
				error=true;
				return(0);
			} //try
		} //ToDouble

		/// <summary>
		/// Null arguments appear as "null object" in the joined text.
		/// </summary>
		public bool OurPrintf(params object [] msg)
		{
			string S="";
			foreach(object O in msg)
			{
				if (S.Length > 0)
					S += " ";
				if (O != null)
					S += O.ToString();
				else
					S += "null object";
			}
			return(OurPrintf(S,false));
		} //OurPrintf 

		public bool LogPrintf(params object[] msg)
		{
			string S="";
			foreach (object O in msg)
			{
				if (S.Length > 0)
					S += " ";
				if (O != null)
					S += O.ToString();
				else
					S += "null object";
			}
			return(OurPrintf(S,true));
		} //LogPrintf 

		/// <summary>
		/// Static, so it can be called without an instance; it only shows the text and never logs
		/// it.
		/// </summary>
		public static bool StcPrintf(params object [] msg)
		{
			string S="";
			foreach(object O in msg)
			{
				if (S.Length > 0)
					S += " ";
				if (O != null)
					S += O.ToString();
				else
					S += "null object";
			}
			return(OurPrintf(S,false));
		} //StcPrintf

		/// <summary>
		/// With LogIt, appends one line made of a timestamp, " --&gt; " and the message in ASCII,
		/// and returns false if the file cannot be opened. Otherwise it looks for a window of class
		/// "DBWin" and, if there is none, shows a message box.
		/// </summary>
		private unsafe static bool OurPrintf(object msg, bool LogIt)
		{
			string Msg;
			bool r;
			IntPtr Wnd;
			string Logfile="c:\\temp\\ter.log";

			Msg = msg.ToString();
			if (LogIt) {
				StreamWriter sw=null;
				try
				{
					sw = new StreamWriter(Logfile, true, Encoding.ASCII);
				}
				catch (Exception)
				{
					return false;
				} //try
				DateTime DT = DateTime.Now;
				string S = DT.ToString();
				sw.Write(S);
				sw.Write(" --> ");
				sw.WriteLine(Msg);
				sw.Close();
				r=true;
			}
			else
			{
				Wnd = IntPtr.Zero;
				Wnd = Win32.FindWindow("DBWin",null);
				if (IntPtr.Zero != Wnd)
				{
					Wnd = Win32.GetWindow(Wnd,5);
					if (IntPtr.Zero != Wnd)
					{
						bool ctl=false;
						int sL = Msg.Length;
						for (int W=0; W<sL; W++)
						{
							// A message that holds any control character is sent as it is,
							// followed by a separate CRLF; other messages get CRLF appended first.
							if (Msg[W] < 32)
							{
								ctl=true;
								break;
							} //if
						} //for
						if (ctl == false)
							Msg += "\r\n";
						Win32.SendMessage(Wnd, 0xb1, (IntPtr)0x7fff, (IntPtr)0x7fff);
						Win32.SendMessage(Wnd, 0xc2, (IntPtr)0, Msg);
						Win32.SendMessage(Wnd, 0xb7, (IntPtr)0, (IntPtr)0);
						if (ctl == true)
						{
							Msg="\r\n";
							Win32.SendMessage(Wnd, 0xb1, (IntPtr)0x7fff, (IntPtr)0x7fff);
							Win32.SendMessage(Wnd, 0xc2, (IntPtr)0, Msg);
							Win32.SendMessage(Wnd, 0xb7, (IntPtr)0, (IntPtr)0);
						} //if
					} //if
				}
				else
				{
					MessageBox.Show(Msg,"", MessageBoxButtons.OK);
				}
				r=true;
			} //if
			return(r);
		} //OurPrintf

		/// <summary>
		/// Returns true at once when not evaluating, or when a notice is already open, so that
		/// nested calls do not stack message boxes.
		/// </summary>
		internal bool DrawEval()
		{
			if (false == e.eval) return(true);
			if (true == e.InDrawEval) return(true);
			if (false == e.expired)
			{
				e.EvalCounter++;
				if (e.EvalCounter < 1)
					return(true);
				e.EvalCounter=0;
			}
			e.InDrawEval=true;
			String Msg="";
			Msg += "License key not set! This product is now running in the demo mode.\n\n";
			Msg += "Please visit our web site: www.vendor.example to purchase the product.\n";
			Msg += "\n";
			Msg += "If you have already purchased a license for this product, please use the \n";
			Msg += "LicenseKey property to set your license key.  The license key is available\n";
			Msg += "in the distribution file called key.txt.";
			Msg += "\n";
			Msg += "\n";
			Msg += "\n";
			Msg += "Thank you.";

			ShowMessage(Msg, e.expired?"Evaluation Session Expired!":"Evaluation Message", MessageBoxButtons.OK);
			e.InDrawEval=false;
			// Drawing is refused only once the evaluation has expired.
			return(!e.expired);
		} //DrawEval

		internal DialogResult ShowMessage(String msg1, String msg2, MessageBoxButtons buttons)
		{
			DialogResult Res = MessageBox.Show(msg1, msg2, buttons);
			return(Res);
		} //ShowMessage

		/// <summary>
		/// Always records the code. When flag bit 1 is set or e.InServer is true, the text is
		/// stored in LastMsgText instead of being shown. Always returns false, so callers can
		/// return its result directly.
		/// </summary>
		internal bool PrintError(int code, String desc)
		{
			bool printedErr=false;
			if ( 0 != (e.PdcFlags & 1) )
				printedErr=true;
			else if (true == e.InServer)
				printedErr=true;
			e.LastError = code;
			if (true == printedErr)
			{
				e.LastMsgText=desc;
			}
			else
			{
				MessageBox.Show(desc, "Error", MessageBoxButtons.OK);
			}
			return(false);
		}

		internal bool CheckEval(bool KeyProvided, String key)
		{
			if (false == e.eval) return(true);

			// An empty key counts as no key, and then, outside IE, a key file is read instead and
			// cut to LicKey's length.
			if (null == key || 0 == key.Length)
				KeyProvided = false;

			if (false == KeyProvided)
			{
				if (false == e.InIE)
				{
					const string FileName = "k:\\pdn\\key.txt";
					if (true == File.Exists(FileName))
					{
						StreamReader sr=null;
						if (null != (sr = new StreamReader(FileName)))
						{
							key = sr.ReadToEnd();
							sr.Close();
							if (key.Length > e.LicKey.Length)
								key = key.Substring(0, e.LicKey.Length);
						} //if
					} //if
				} //if
			} //if

			bool validKey = false;
			// A key is accepted if its length equals LicKey's and characters 0-3, 5-9 and 11-15
			// match it.
			if (null != key && key.Length == e.LicKey.Length)
			{
				validKey = key.Substring(0,4) == e.LicKey.Substring(0,4)
					&& key.Substring(5,5) == e.LicKey.Substring(5,5)
					&& key.Substring(11,5) == e.LicKey.Substring(11,5);
			}
			if (validKey)
			{
				//all checks passed, it is a valid key, we can turn off the evaluation flag forever.
				e.eval = false;
				e.expired = false;
				return(true);
			}

			//if invalid key is given, the normal evaluation variables are checked
			if (true == e.InIE) return(false);

			const string SubKeyName = @"Software\CalvoTia\Pdn2\Eval";
			RegistryKey key1 = Registry.CurrentUser, key2=null;
			object obj= null;
			DateTime DT = DateTime.Now;

			try
			{
				key2 = key1.OpenSubKey(SubKeyName,true);
				obj = key2.GetValue("Date");
				DT = new DateTime(Convert.ToInt64(obj.ToString()));
			}
			catch (Exception)
			{
			} //try

			// On first use, or when the value is missing, today's date is stored as ticks and
			// becomes the start of evaluation.
			if ( null == key2 || null == obj)
			{
				key2 = key1.CreateSubKey(SubKeyName);
				DT = DateTime.Today;
				key2.SetValue("Date", DT.Ticks);
			} //if
			key2.Close();

			e.EvalDaysUsed = (DateTime.Today - DT).Days;
			// Gives a 15-day trial: a start date 15 days back leaves 0 days remaining and sets
			// expired.
			e.EvalDaysRemaining = 15-e.EvalDaysUsed;
			e.expired = (e.EvalDaysRemaining <= 0)?true:false;
			return(false);
		} //CheckEval

		internal bool SetLicenseKey (string key)
		{ //calling this function implies that we are provided a key. So eval to be off and not be expired even if given a null key
			CheckEval(true, key);
			// A null key also triggers the message, since null differs from "".
			if (true == e.eval && key != "" )
				MessageBox.Show("Invalid Product License Key!");
			return ( false == e.eval );
		}
	}
}
