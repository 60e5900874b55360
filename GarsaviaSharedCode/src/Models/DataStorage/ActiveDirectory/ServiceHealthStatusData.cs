using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// The open health problems of a server, by kind, each keyed by the problem.
	/// </summary>
	public class ServiceHealthStatusData
	{
		public Dictionary<string, ServiceHealthStatusDataItem> ErrorItems { get; set; } = new Dictionary<string, ServiceHealthStatusDataItem>();

		/// <summary>
		/// Failed checks of connectivity; they cannot be dismissed.
		/// </summary>
		public Dictionary<string, ServiceHealthStatusDataItem> HealthCheckItems { get; set; } = new Dictionary<string, ServiceHealthStatusDataItem>();

		public Dictionary<string, ServiceHealthStatusDataItem> WarningItems { get; set; } = new Dictionary<string, ServiceHealthStatusDataItem>();

		public bool HasOpenHealthIssues() => HealthCheckItems.Values.Any(IsOpen);

		/// <summary>
		/// True if an error is open that is neither dismissed nor to be ignored.
		/// </summary>
		public bool HasReportedErrors(Func<ServiceHealthStatusDataItem, bool> isDismissed, Func<ServiceHealthStatusDataItem, bool> ignore)
			=> ErrorItems.Values.Any(x => IsOpen(x) && !isDismissed(x) && !ignore(x));

		private static bool IsOpen(ServiceHealthStatusDataItem item)
			=> item.AlertTracking?.DetectionTimestamp != null && !string.IsNullOrWhiteSpace(item.AlertTracking.OriginalError?.Message);
	}
}
