/*
 * Tracks dismissed health alerts keyed by server machine id and status item, and offers an
 * AlertDismissed event for listeners.
 */
using System;
using GarsaviaSharedCode.Models;

namespace ZalroLia.Abstract
{
	public interface IHealthAlertDismissal
	{
        event EventHandler AlertDismissed;

        void DismissAlertItem(string serverMachineId, ServiceHealthStatusDataItem item);
        bool IsAlertDismissed(string serverMachineId, ServiceHealthStatusDataItem item);               
    }
}
