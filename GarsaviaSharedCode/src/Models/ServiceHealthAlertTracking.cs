using System;

namespace GarsaviaSharedCode.Models
{
	/// <summary>
	/// When a health problem was first seen, and how it looked then.
	/// </summary>
	public class ServiceHealthAlertTracking
	{
		/// <summary>
		/// UTC.
		/// </summary>
		public DateTime? DetectionTimestamp { get; set; }

		public ServiceHealthError OriginalError { get; set; }
	}
}
