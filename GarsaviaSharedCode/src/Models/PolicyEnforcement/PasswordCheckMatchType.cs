namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// A kind of match found when checking a password.
	/// </summary>
	public enum PasswordCheckMatchType
	{
		/// <summary>
		/// The password itself is in the list of compromised passwords.
		/// </summary>
		Compromised,

		/// <summary>
		/// The password, with case and common leet substitutions undone, is in that list.
		/// </summary>
		FuzzyCompromised,

		/// <summary>
		/// The password holds a word of the custom password dictionary.
		/// </summary>
		LocalDictionary,

		MinimumLength,

		MaximumLength,

		/// <summary>
		/// The password without its leading and trailing digits and symbols is in the list of compromised passwords.
		/// </summary>
		RootPassword,

		AtLeastOneLowercaseCharacter,

		AtLeastOneUppercaseCharacter,

		AtLeastOneNumber,

		AtLeastOneSymbol,

		/// <summary>
		/// The password holds the user's login name or a part of it.
		/// </summary>
		Username,

		/// <summary>
		/// The password holds the user's first or last name.
		/// </summary>
		DisplayName,

		/// <summary>
		/// The password holds the user's email address or the part before the @.
		/// </summary>
		Email,

		/// <summary>
		/// One character repeats in a row more often than the policy allows.
		/// </summary>
		RepeatingCharacters,
	}
}
