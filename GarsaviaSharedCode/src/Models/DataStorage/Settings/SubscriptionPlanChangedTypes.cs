using System;

namespace GarsaviaSharedCode.Models.DataStorage.Settings
{
	/// <summary>
	/// What a subscription sync found changed.
	/// </summary>
	[Flags]
	public enum SubscriptionPlanChangedTypes
	{
		None = 0,
		Changed = 1,
		FirstSubscriptionSync = 2,
	}
}
