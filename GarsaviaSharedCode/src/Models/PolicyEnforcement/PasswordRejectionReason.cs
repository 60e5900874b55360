namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// A reason a password was rejected.
	/// </summary>
	public enum PasswordRejectionReason
	{
	}
}
