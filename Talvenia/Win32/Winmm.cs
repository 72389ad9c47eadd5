using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing.Imaging; 

namespace Talvenia.Win32
{
	public class Winmm
	{
		public const uint SND_ASYNC          = 0x0001;  /* play asynchronously */ 
		public const uint SND_MEMORY         = 0x0004;  /* lpszSoundName points to a memory file */

		[DllImport("Winmm.dll", EntryPoint="PlaySound")]
		public static extern bool PlaySound(byte [] data,IntPtr hMod, uint dwFlags);

		// Keeps the buffer of the sound now playing pinned until the next sound replaces it.
		private static GCHandle soundHandle;

		/// <summary>
		/// Looks up an embedded resource named "&lt;assembly name&gt;.&lt;wav&gt;" and plays it
		/// from memory; a missing resource is silently ignored and nothing plays.
		/// </summary>
		public static void PlayWavResource(string wav)
		{
			string AppName=Assembly.GetExecutingAssembly().GetName().Name;		
			System.IO.Stream str=Assembly.GetExecutingAssembly().GetManifestResourceStream(AppName+"."+wav);
			if (str==null)return;
            
			byte[] Data=new byte[str.Length];
			str.Read(Data,0,(int)str.Length);

			// SND_ASYNC returns at once while the sound plays from the buffer passed here.
			GCHandle previous=soundHandle;
			soundHandle=GCHandle.Alloc(Data,GCHandleType.Pinned);
			PlaySound(Data,IntPtr.Zero,SND_ASYNC|SND_MEMORY);
			if (previous.IsAllocated) previous.Free();
		}
	}
}
