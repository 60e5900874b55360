using System;

namespace ZalroLia.Helpers
{
	/// <summary>
	/// Text forms of time spans for the logs.
	/// </summary>
	public static class TimeSpanExtensions
	{
		/// <summary>
		/// The span as hours:minutes:seconds.milliseconds, e.g. 00:00:01.250.
		/// </summary>
		public static string GetElapsedText(this TimeSpan elapsed)
		{
			return ((int)elapsed.TotalHours).ToString("00") + elapsed.ToString(@"\:mm\:ss\.fff");
		}
	}
}
