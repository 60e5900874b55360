using System;

namespace GarsaviaSharedCode
{
	/// <summary>
	/// Helpers on dates.
	/// </summary>
	public static class DateTimeExtensions
	{
		/// <summary>
		/// The date moved by the given number of months (back when negative).
		/// </summary>
		public static DateTime AdjustMonths(this DateTime date, int months)
		{
			return date.AddMonths(months);
		}
	}
}
