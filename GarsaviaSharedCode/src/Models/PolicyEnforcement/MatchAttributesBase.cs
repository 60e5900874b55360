namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// Base of the details that come with a rejection reason.
	/// </summary>
	public abstract class MatchAttributesBase
	{
	}
}
