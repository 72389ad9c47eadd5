/*
 * The outcome of a login; Locked is returned once the stored attempt count reaches three.
 */
namespace Talvenia.DesktopSecurity.Login.Models
{
    public enum LoginResult
    {
        Success,
        Failure,
        Locked
    }

}
