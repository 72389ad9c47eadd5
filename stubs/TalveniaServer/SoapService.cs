using System;

namespace TalveniaServer
{
    /// <summary>
    /// Base of a SOAP web service of the server stand-in. Mark the class [SoapService("wsName")] and it is served at
    /// /wsName.asmx; each public method declared on it is an operation, with the proxy's parameter names and types.
    /// A method whose first parameter is object[] (the session credential) runs only for a known session, which it finds
    /// in Session; an unknown session is a SOAP fault. Throwing an exception sends a SOAP fault with its message.
    /// A new instance serves each call.
    /// </summary>
    public abstract class SoapService
    {
        public Store Store { get; internal set; }

        /// <summary>The caller's session (null for operations without a credential or marked [NoSession]).</summary>
        public Session Session { get; internal set; }

        /// <summary>The caller's account and school.</summary>
        public Account Account { get { return Session == null ? null : Store.FindAccount(Session.UserName); } }
        public School School { get { return Account == null ? null : Store.Schools.Find(s => s.Id == Account.SchoolId); } }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SoapServiceAttribute : Attribute
    {
        public SoapServiceAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    /// <summary>The operation takes a credential object[] but checks it itself (e.g. a sign-in).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class NoSessionAttribute : Attribute
    {
    }
}
