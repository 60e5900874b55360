using System;
using System.Collections.Generic;
using System.Linq;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// The health items a server keeps in its health container, by item id.
	/// </summary>
	public class ServiceHealthStatusData
	{
		public IDictionary<string, ServiceHealthStatusDataItem> ErrorItems { get; set; } = new Dictionary<string, ServiceHealthStatusDataItem>();

		public IDictionary<string, ServiceHealthStatusDataItem> HealthCheckItems { get; set; } = new Dictionary<string, ServiceHealthStatusDataItem>();

		public IDictionary<string, ServiceHealthStatusDataItem> WarningItems { get; set; } = new Dictionary<string, ServiceHealthStatusDataItem>();

		/// <summary>
		/// True when a health check has an open problem.
		/// </summary>
		public bool HasOpenHealthIssues()
		{
			return HealthCheckItems.Values.Any(IsOpen);
		}

		/// <summary>
		/// True when an open error is neither dismissed nor to be ignored.
		/// </summary>
		public bool HasReportedErrors(Func<ServiceHealthStatusDataItem, bool> isDismissed, Func<ServiceHealthStatusDataItem, bool> ignore)
		{
			return ErrorItems.Values.Any(x => IsOpen(x) && !isDismissed(x) && !ignore(x));
		}

		private static bool IsOpen(ServiceHealthStatusDataItem item)
		{
			return item?.AlertTracking?.DetectionTimestamp != null && !string.IsNullOrWhiteSpace(item.AlertTracking.OriginalError?.Message);
		}
	}
}
