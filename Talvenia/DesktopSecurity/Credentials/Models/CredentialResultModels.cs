/*
 * Result codes from the validator and from the credential change methods, telling callers which
 * check rejected an input.
 */
namespace Talvenia.DesktopSecurity.Credentials.Models
{
    public enum ValidationResultModel
    {
        Success,
        EmptyCredentials,
        FailedNewValidation,
        /// <summary>
        /// Only the new-policy path returns this, before its pattern is tested.
        /// </summary>
        ContainsUsername,
        FailedOldValidation
    }

    public enum ChangeCredentialResult
    {
        Success,
        IncorrectCurrentCredential,
        InvalidNewCredentialPattern,
        CannotUsePreviousCredential,
        CannotSetCredentialToMatchOtherCredential,
        CannotSetCredentialToItself
    }
}
