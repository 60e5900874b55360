namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// A kind of match found when checking a password.
	/// </summary>
	public enum PasswordCheckMatchType
	{
	}
}
