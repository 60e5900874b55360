namespace GarsaviaSharedCode.Models.Logging
{
	/// <summary>
	/// How much is logged. The values follow the order shown in the console.
	/// </summary>
	public enum LogVerbosity
	{
		Minimal = 0,
		Normal = 1,
		Diagnostic = 2,
	}
}
