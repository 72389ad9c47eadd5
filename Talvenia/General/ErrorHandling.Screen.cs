using System;
using System.Web.Services.Protocols;
using LorleNo;

namespace Talvenia.General
{
    /// <summary>
    /// A screen's or worker's error handler: logs the error under the screen's name and tells the user, over the main window.
    /// </summary>
    public partial class ErrorHandling
    {
        private readonly string screenName;
        private readonly UserVariables mUV;

        public ErrorHandling(string screenName, UserVariables userVariables)
        {
            this.screenName = screenName;
            mUV = userVariables;
        }

        /// <summary>A fault from a Talvenia web service (its message is the server's).</summary>
        public void fHandleSoapException(SoapException ex, string methodName, bool rethrow = false)
        {
            Handle(ex, methodName, "The Talvenia server could not complete the request: " + ex.Message, rethrow);
        }

        public void fHandleOtherException(Exception ex, string methodName, bool rethrow = false)
        {
            Handle(ex, methodName, "An error has occurred: " + ex.Message, rethrow);
        }

        /// <summary>With rethrow the error goes on to the caller (e.g. a BackgroundWorker, which then ends with it).</summary>
        private void Handle(Exception ex, string methodName, string message, bool rethrow)
        {
            fWriteErrorLog(screenName + "." + methodName + ": " + ex);
            MessageBox.ShowSimpleAlertBox(mUV == null ? null : mUV.Dashboard, message);
            if (rethrow) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex).Throw();
        }
    }
}
