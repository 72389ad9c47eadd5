// Stands in for SYMETRO's plug-in host contract (BravoNix.Exceptions.Exception).
namespace BravoNix.Exceptions
{
    /// <summary>
    /// Thrown by a plug-in to tell the host a call failed.
    /// </summary>
    public class Exception : System.Exception
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }
}
