namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// How a compromise was detected.
	/// </summary>
	public enum CompromiseDetectionMethod
	{
	}
}
