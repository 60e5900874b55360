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
		/// The password without its trailing digits and symbols is in that list.
		/// </summary>
		FuzzyCompromised,

		/// <summary>
		/// The password holds a word of the custom password dictionary.
		/// </summary>
		LocalDictionary,

		MinimumLength,

		MaximumLength,
	}
}
