using System;

using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// IDateTimeProvider over DateTime.
	/// </summary>
	public class DateTimeProvider : IDateTimeProvider
	{
		public DateTime Now => DateTime.Now;
		/// <summary>
		/// Now and Today are local time. Records such as CompromiseDetectedAt take UtcNow.
		/// </summary>
		public DateTime UtcNow => DateTime.UtcNow;
		public DateTime Today => DateTime.Today;
	}
}
