/*
 * Resolves this machine's host name through DNS and joins all the addresses it resolves to into
 * one string; both properties are static, so the empty constructor is never needed to use them.
 * ConnectionType, a three-value enum, shares the namespace.
 */
using System.Net;
namespace Talvenia.Connection
{
    public class Net
	{

        
		#region Constructors

		public Net()
		{
		}

		#endregion

        #region public static string GetIPAddresses

		public static string GetIPAddresses 
		{
			get 
			{ 
				string strIPAddresses ="";
				IPHostEntry hostInfo  = Dns.GetHostByName(GetHostName);
				IPAddress[] theArray  = hostInfo.AddressList;
				// keep array of ipaddress as a string for logging
				for (int i=0; i<theArray.Length; ++i)
				{
					// The separator goes before every address but the first, so two addresses give
					// "a; b", and none give an empty string.
					if(i>0)
					{
						strIPAddresses+= "; ";
					}
					strIPAddresses+=theArray[i].ToString();
				}
				return strIPAddresses;
			}
		}

		#endregion

        #region public static string GetHostName

		public static string GetHostName 
		{
			get 
			{ 
				string strHostName =  Dns.GetHostName();
				return strHostName;
			}
		}

		#endregion

	}

    #region enum ConnectionType

    public enum ConnectionType
	{
		LivePooled,
	    LiveUnPooled,
	    Test
	};

	#endregion
}
