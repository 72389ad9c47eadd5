/*
 * Defines an application exception type with the usual constructor set, including the
 * serialization constructor that rebuilds an instance from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace Talvenia.Security
{
	public class WebSvcException : ApplicationException
	{
		#region Public Constructors
		/// <summary>
		/// With no message supplied, the type's own name becomes the message text.
		/// </summary>
		public WebSvcException ()
            : base("WebSvcException"){ }

		public WebSvcException(string message) 
            :base(message){}

		public WebSvcException(string message, Exception inner) 
            : base(message, inner){ }
        #endregion Public Constructors

        #region Protected Constructors
		protected WebSvcException(SerializationInfo info, StreamingContext context) 
            : base(info, context){ }
        #endregion Protected Constructors
	}
}
