using System;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Keeps the subscription of the product key and answers licence questions from it.
	/// </summary>
	public interface IGarsaviaLicenseManager
	{
		/// <summary>
		/// Raised when the product key in the settings changes.
		/// </summary>
		event EventHandler ProductKeyChanged;

		/// <summary>
		/// Raised after a sync when the subscription details changed.
		/// </summary>
		event EventHandler<SubscriptionDetailsChangedEventArgs> SubscriptionDetailsChanged;

		/// <summary>
		/// The plan of the last known subscription.
		/// </summary>
		SubscriptionPlan Plan { get; }

		/// <summary>
		/// The product key's status at the last sync.
		/// </summary>
		ApiKeyStatus KeyStatus { get; }

		/// <summary>
		/// The available licence count as shown to the user.
		/// </summary>
		string SubscriptionAvailableLicenseCountText { get; }

		/// <summary>
		/// Reads the account status of the product key from the API.
		/// </summary>
		void SynchronizeAccountStatus();

		/// <summary>
		/// True if the user count is more than the plan allows.
		/// </summary>
		bool ExceedsAvailableLicenseCount(int userCount);

		/// <summary>
		/// How many of the users are over the plan's licence count; 0 if none.
		/// </summary>
		int GetSubscriptionAvailableLicenseCountOverage(int userCount);

		/// <summary>
		/// True if the last reported policy user count is over the licence count.
		/// </summary>
		bool IsLastKnownPolicyUserCountOverLicenseCount();
	}
}
