using System;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace GarsaviaSharedCode.Models.Events
{
	/// <summary>
	/// The subscription details changed.
	/// </summary>
	public class SubscriptionDetailsChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Changes is set once here and cannot change afterwards.
		/// </summary>
		public SubscriptionDetailsChangedEventArgs(SubscriptionPlanChangedTypes changes)
		{
			Changes = changes;
		}

		public SubscriptionPlanChangedTypes Changes { get; }
	}
}
