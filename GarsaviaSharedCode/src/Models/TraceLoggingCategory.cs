namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// Categories of trace logging.
	/// </summary>
	public enum TraceLoggingCategory
	{
		E2E
	}
}
