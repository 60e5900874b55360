using System.Collections.Generic;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace GarsaviaSharedCode.Abstract.PolicyEnforcement
{
	/// <summary>
	/// Turns the matches of a password check into rejection reasons.
	/// </summary>
	public interface IPasswordRejectionReasonTranslator
	{
		IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> GetRejectionReasons(PasswordCheckMatchType[] matchResults);
	}
}
