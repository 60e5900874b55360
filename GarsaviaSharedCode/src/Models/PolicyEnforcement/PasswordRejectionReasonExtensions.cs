using System.Collections.Generic;
using System.Linq;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// Helpers on rejection reasons.
	/// </summary>
	public static class PasswordRejectionReasonExtensions
	{
		/// <summary>
		/// Compromised when a reason is a compromise, PolicyNoncompliant when only policy rules failed, None when there is no reason.
		/// </summary>
		public static PasswordRejectionType GetCompromisedOrOutOfPolicyType(this IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> reasons)
		{
			if (reasons == null || reasons.Count == 0)
			{
				return PasswordRejectionType.None;
			}
			return reasons.Keys.Contains(PasswordRejectionReason.Compromised) ? PasswordRejectionType.Compromised : PasswordRejectionType.PolicyNoncompliant;
		}
	}
}
