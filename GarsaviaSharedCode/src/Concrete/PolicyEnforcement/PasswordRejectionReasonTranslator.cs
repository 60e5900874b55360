using System.Collections.Generic;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Models.PolicyEnforcement;

namespace GarsaviaSharedCode.Concrete.PolicyEnforcement
{
	/// <summary>
	/// Maps each kind of match to its rejection reason; both compromise matches are one reason. The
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

		private static PasswordRejectionReason Translate(PasswordCheckMatchType match)
		{
			switch (match)
			{
				case PasswordCheckMatchType.LocalDictionary:
					return PasswordRejectionReason.LocalDictionary;
				case PasswordCheckMatchType.MinimumLength:
					return PasswordRejectionReason.MinimumLength;
				case PasswordCheckMatchType.MaximumLength:
					return PasswordRejectionReason.MaximumLength;
				default:
					return PasswordRejectionReason.Compromised;
			}
		}
	}
}
