namespace Talvenia.Security
{
    /// <summary>
    /// The session check found the user lacks permission for the form.
    /// </summary>
    public class InvalidPermissions : WebSvcException
    {
        public InvalidPermissions() : base("InvalidPermissions") { }
    }

    /// <summary>
    /// The session check found the user name, session id or memorable data wrong.
    /// </summary>
    public class InvalidCredentials : WebSvcException
    {
        public InvalidCredentials() : base("InvalidCredentials") { }
    }

    /// <summary>
    /// The session check found the session expired.
    /// </summary>
    public class InvalidSessionExpire : WebSvcException
    {
        public InvalidSessionExpire() : base("InvalidSessionExpire") { }
    }
}
