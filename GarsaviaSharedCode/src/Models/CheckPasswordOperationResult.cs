using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Result of checking one password.
	/// </summary>
	public class CheckPasswordOperationResult
	{
		/// <summary>
		/// True when the password was not checked (for example no policy applies).
		/// </summary>
		public bool DidNotCheck { get; set; }

		public PasswordIntegrityStatus PasswordIntegrity { get; set; }

		/// <summary>
		/// The kinds of match found; the rejection reasons are worked out from them.
		/// </summary>
		public PasswordCheckMatchType[] MatchResults { get; set; }
	}
}
