using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace GarsaviaSharedCode.Concrete.PolicyEnforcement
{
	/// <summary>
	/// Maps each kind of match to its rejection reason; the compromise matches (exact, fuzzy, root) are one reason. The
	/// matches carry no details, so every reason comes with null attributes.
	/// </summary>
	public class PasswordRejectionReasonTranslator : IPasswordRejectionReasonTranslator
	{
		public IReadOnlyDictionary<PasswordRejectionReason, MatchAttributesBase> GetRejectionReasons(PasswordCheckMatchType[] matchResults)
		{
			var reasons = new Dictionary<PasswordRejectionReason, MatchAttributesBase>();
			foreach (var match in matchResults ?? new PasswordCheckMatchType[0])
			{
				reasons[Translate(match)] = null;
			}
			return reasons;
		}

		/// <summary>
		/// Each policy match is the reason of the same name; the others are compromise matches.
		/// </summary>
		private static PasswordRejectionReason Translate(PasswordCheckMatchType match)
		{
			return Enum.TryParse(match.ToString(), out PasswordRejectionReason reason) ? reason : PasswordRejectionReason.Compromised;
		}
	}
}
