namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// A reason a password was rejected.
	/// </summary>
	public enum PasswordRejectionReason
	{
		/// <summary>
		/// The password is known from a breach.
		/// </summary>
		Compromised,

		/// <summary>
		/// The password holds a word of the custom password dictionary.
		/// </summary>
		LocalDictionary,

		MinimumLength,

		MaximumLength,
	}
}
