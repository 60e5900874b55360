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

		AtLeastOneLowercaseCharacter,

		AtLeastOneUppercaseCharacter,

		AtLeastOneNumber,

		AtLeastOneSymbol,

		/// <summary>
		/// The password holds the user's login name.
		/// </summary>
		Username,

		/// <summary>
		/// The password holds the user's first or last name.
		/// </summary>
		DisplayName,

		/// <summary>
		/// The password holds the user's email address.
		/// </summary>
		Email,

		RepeatingCharacters,
	}
}
