using System;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// Sizes shared by the paged reports.
	/// </summary>
	public static class ReportUtils
	{
		/// <summary>
		/// Rows per cached page: two screens, so one page covers a scroll of a full screen.
		/// </summary>
		public static int CalculatePageCacheSize(int visibleRowCount)
		{
			return Math.Max(visibleRowCount, 1) * 2;
		}
	}
}
