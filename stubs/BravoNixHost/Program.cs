// Stands in for SYMETRO's plug-in host: the host's part of the BravoNix contract and no more.
using System;
using System.IO;
using System.Linq;
using BravoNix.Entities;
using BravoNix.Processes;

namespace BravoNixHost
{
    public static class Program
    {
        /// <summary>
        /// BravoNixHost user password memorable launch
        /// BravoNixHost user password memorable send EMail|Text|EMailAndText subject personId...
        /// BravoNixHost user password memorable sendhtml file.html subject personId...
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 4 || (args[3] != "launch" && args.Length < 6))
            {
                Console.Error.WriteLine("usage: BravoNixHost user password memorable launch | send EMail|Text|EMailAndText subject personId... | sendhtml file.html subject personId...");
                return 2;
            }

            try
            {
                return Call(new BravoNixProcess(), args);
            }
            catch (BravoNix.Exceptions.Exception)
            {
                Console.WriteLine("The plug-in failed.");
                return 1;
            }
        }

        private static int Call(BravoNixProcess plugin, string[] args)
        {
            // Login hands back a session credential in place of the one given, so the host gives
            // each call the user's credential afresh.
            object credentials = new LoginCredential(args[0], args[1], args[2]);
            LoginResultEnum result = plugin.Login(ref credentials);
            Console.WriteLine("Login: " + result);
            if (result != LoginResultEnum.Successful)
            {
                return 1;
            }

            credentials = new LoginCredential(args[0], args[1], args[2]);
            if (args[3] == "launch")
            {
                plugin.Launch(ref credentials, ref result);
                Console.WriteLine("Launch: " + result);
            }
            else
            {
                Recipients recipients = new Recipients();
                recipients.AddRange(args.Skip(6).Select(int.Parse));
                if (args[3] == "sendhtml")
                {
                    plugin.SendHtml(recipients, File.ReadAllText(args[4]), new HtmlBinarys(), ref credentials, args[5], ref result);
                    Console.WriteLine("SendHtml: " + result);
                }
                else
                {
                    plugin.Send(recipients, (Devices)Enum.Parse(typeof(Devices), args[4]), ref credentials, args[5], ref result);
                    Console.WriteLine("Send: " + result);
                }
            }
            return result == LoginResultEnum.Successful ? 0 : 1;
        }
    }
}
