namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// Verdict on a checked password.
	/// </summary>
	public enum PasswordIntegrityStatus
	{
		NoMessage,
		Valid,
		Error,
	}
}
