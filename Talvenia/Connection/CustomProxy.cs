/*
 * Holds a proxy host and port, set once by the constructor and read-only afterwards, and joins
 * them into a single "host:port" string.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Web.Services.Protocols;

using Microsoft.Win32;

using BravoNix.Entities;

using Talvenia.Merge;

 
namespace Talvenia
{
	namespace Connection
	{

        public class CustomProxy
        {
            #region "Constructors"
            public CustomProxy(string url, int port)
            {
                _url = url;
                _port = port;
            }
            #endregion

            #region "Properties"
            public string URL
            {
                get { return _url; }
            }

            public int Port
            {
                get { return _port; }
            }

            public string FormattedProxy
            {
                // Example: URL "host" with port 8080 gives "host:8080". A null URL concatenates as
                // an empty string, giving ":8080". No check is made that the port is in range.
                get
                {
                    return this.URL + ":" + this.Port.ToString();
                }
            }
            #endregion

            #region "Private variables"
            string _url;
            int _port;
            #endregion
        }
	}
}
