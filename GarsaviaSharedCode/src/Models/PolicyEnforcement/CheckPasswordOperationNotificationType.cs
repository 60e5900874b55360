namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// The kind of a message sent while a password is checked.
	/// </summary>
	public enum CheckPasswordOperationNotificationType
	{
		Good,
		Compromised,
		Error,
		Verbose,
	}
}
