/*
 * Outcome of a session check; a valid session is zero, the default value.
 */
namespace Talvenia.InternalEntities
{
    public enum SessionCheckResultEnum
    {
        SuccessValidSession,
        FailureSessionExpired
    }
}
