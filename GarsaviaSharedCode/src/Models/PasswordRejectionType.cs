namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Why a password was rejected.
	/// </summary>
	public enum PasswordRejectionType
	{
		None,
		Compromised,
		PolicyNoncompliant,
		WellKnown,
	}
}
