using System;
using System.Collections.Generic;
using ZalroLia.Abstract;
using GarsaviaSharedCode.Models;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Health alerts the user has dismissed in this console session. An alert is known by its server,
	/// problem code and detection time, so a later occurrence of the same problem shows again.
	/// </summary>
	public class HealthAlertDismissal : IHealthAlertDismissal
	{
		private readonly HashSet<string> dismissed = new HashSet<string>();

		public event EventHandler AlertDismissed;

		public void DismissAlertItem(string serverMachineId, ServiceHealthStatusDataItem item)
		{
			lock (dismissed)
			{
				dismissed.Add(Key(serverMachineId, item));
			}
			AlertDismissed?.Invoke(this, EventArgs.Empty);
		}

		public bool IsAlertDismissed(string serverMachineId, ServiceHealthStatusDataItem item)
		{
			lock (dismissed)
			{
				return dismissed.Contains(Key(serverMachineId, item));
			}
		}

		private static string Key(string serverMachineId, ServiceHealthStatusDataItem item)
		{
			return $"{serverMachineId}|{item.AlertTracking?.OriginalError?.ProblemCode}|{item.AlertTracking?.DetectionTimestamp?.Ticks}";
		}
	}
}
