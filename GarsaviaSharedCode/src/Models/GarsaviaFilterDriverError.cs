using System;

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// An error entry of the password filter's log.
	/// </summary>
	public class GarsaviaFilterDriverError
	{
		public DateTime Timestamp { get; set; }

		public string Text { get; set; }
	}
}
