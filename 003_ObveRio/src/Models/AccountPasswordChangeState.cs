namespace ObveRio.Models
{
  /// <summary>
  /// Pending password change state of an account. NoChange is 0, so it is the default value.
  /// </summary>
  public enum AccountPasswordChangeState
  {
    /// <summary>
    /// The account does not have a pending change to perform.
    /// </summary>
    NoChange = 0,

    /// <summary>
    /// The account has a pending change to perform.
    /// </summary>
    Pending,

    /// <summary>
    /// The account has a pending change that did not match the credential cache, so we can't check against it.
    /// </summary>
    DidNotCheck,

    /// <summary>
    /// The account has a pending change to a password that was checked and accepted by the policy.
    /// </summary>
    PasswordOk,

    /// <summary>
    /// The account has a pending change to a password that was checked and did not meet the policy.
    /// </summary>
    PasswordBad,

    /// <summary>
    /// Something went wrong when attempting to check the account.
    /// </summary>
    Error,

    /// <summary>
    /// The account cannot be checked because no protection has been set.
    /// </summary>
    Unprotected,
  }
}
