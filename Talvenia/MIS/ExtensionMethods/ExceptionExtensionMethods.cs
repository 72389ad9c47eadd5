using System;
using System.Linq;
using SYMETRO.Processes;

namespace Talvenia.MIS.ExtensionMethods
{
    public static class ExceptionExtensionMethods
    {
        /// <summary>
        /// Determines whether the specified exception is a ProcessUnavailableException or PermissionsNotSuppliedException; these casucally 
        /// result if the passed SYMETRO credentials do not grant access to the appropriate SYMETRO operations.
        /// 
        /// Should this check determine that the specified exception is of this class the specific behaviour is to simply not log the exception
        /// noting that this nominally safe outcome is expected if the specified SYMETRO credentials do not include access to the appropriate SYMETRO 
        /// or SYMETRO X operations.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static bool IsSYMETROPermissionsError(this Exception e)
        {
            // Either exception type alone counts as a permissions error.
            if(e is ProcessUnavailableException || e is PermissionsNotSuppliedException)
            {
                return true;
            }

            // An aggregate counts only when every inner exception is a permissions error; one
            // other failure makes this false so the aggregate still gets logged. With no inner
            // exceptions All returns true.
            if (e is AggregateException)
            {
                return ((AggregateException) e).InnerExceptions.All(ie => ie is ProcessUnavailableException || ie is PermissionsNotSuppliedException);
            }

            return false;
        }
    }
}
