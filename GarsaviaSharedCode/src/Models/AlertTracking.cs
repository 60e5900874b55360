using System;

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// When a health problem was first seen and what it was then.
	/// </summary>
	public class AlertTracking
	{
		/// <summary>
		/// Null while no problem is open.
		/// </summary>
		public DateTime? DetectionTimestamp { get; set; }

		public HealthErrorData OriginalError { get; set; }
	}
}
