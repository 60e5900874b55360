using System;
using Newtonsoft.Json;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Keeps the account status of the stored product key as the API last gave it. Until a sync, and
	/// whenever the key is not Active, the plan is "no plan": enforcement on and no licences.
	/// </summary>
	public class GarsaviaLicenseManager : IGarsaviaLicenseManager
	{
		private readonly object sync = new object();
		private readonly IGarsaviaApiClient apiClient;
		private readonly IReadOnlySharedSettingsProvider sharedSettingsProvider;
		private readonly ICompositeSettingsProvider compositeSettingsProvider;
		private readonly ILoggerService logger;
		private bool synced;
		private string syncedApiKey;

		public GarsaviaLicenseManager(IGarsaviaApiClient apiClient, IReadOnlySharedSettingsProvider sharedSettingsProvider,
			ICompositeSettingsProvider compositeSettingsProvider, ILoggerService logger)
		{
			this.apiClient = apiClient;
			this.sharedSettingsProvider = sharedSettingsProvider;
			this.compositeSettingsProvider = compositeSettingsProvider;
			this.logger = logger;
		}

		public event EventHandler ProductKeyChanged;

		public event EventHandler<SubscriptionDetailsChangedEventArgs> SubscriptionDetailsChanged;

		public SubscriptionPlan Plan { get; private set; } = NoPlan();

		public ApiKeyStatus KeyStatus { get; private set; } = ApiKeyStatus.Inactive;

		public string SubscriptionAvailableLicenseCountText => Plan.AvailableLicenseCount == -1 ? "Unlimited" : $"{Plan.AvailableLicenseCount:N0}";

		/// <summary>
		/// Asks the API about the stored key. If the settings or the API cannot be read the last known status stays.
		/// </summary>
		public void SynchronizeAccountStatus()
		{
			bool keyChanged;
			var changes = SubscriptionPlanChangedTypes.None;
			lock (sync)
			{
				string apiKey;
				AccountStatusResponse response;
				try
				{
					apiKey = sharedSettingsProvider.Load()?.ApiKey;
					response = apiClient.GetAccountStatus(apiKey);
				}
				catch (Exception e)
				{
					logger.Error(LogEventCategory.ConnectionState, LogEventFunctionalArea.Licensing, e, $"Unable to read the account status: {e.Message}");
					return;
				}

				// Only an Active key has a plan; anything else the API says counts as no plan.
				var plan = response?.KeyStatus == ApiKeyStatus.Active && response.Plan != null ? response.Plan : NoPlan();
				if (!synced)
				{
					changes = SubscriptionPlanChangedTypes.FirstSubscriptionSync;
				}
				else if (JsonConvert.SerializeObject(plan) != JsonConvert.SerializeObject(Plan))
				{
					changes = SubscriptionPlanChangedTypes.Changed;
				}

				keyChanged = synced && apiKey != syncedApiKey;
				logger.Info(LogEventCategory.Configuration, LogEventFunctionalArea.Licensing,
					$"Account status {response?.KeyStatus}, plan {plan.PlanType}, licences {plan.AvailableLicenseCount}.");
				Plan = plan;
				KeyStatus = response?.KeyStatus ?? ApiKeyStatus.InvalidApiKey;
				syncedApiKey = apiKey;
				synced = true;
			}

			if (keyChanged)
			{
				ProductKeyChanged?.Invoke(this, EventArgs.Empty);
			}

			if (changes != SubscriptionPlanChangedTypes.None)
			{
				SubscriptionDetailsChanged?.Invoke(this, new SubscriptionDetailsChangedEventArgs(changes));
			}
		}

		public bool ExceedsAvailableLicenseCount(int userCount) => GetSubscriptionAvailableLicenseCountOverage(userCount) > 0;

		public int GetSubscriptionAvailableLicenseCountOverage(int userCount)
		{
			var plan = Plan;
			return plan.AvailableLicenseCount == -1 ? 0 : Math.Max(0, userCount - plan.AvailableLicenseCount);
		}

		public bool IsLastKnownPolicyUserCountOverLicenseCount()
		{
			return ExceedsAvailableLicenseCount(compositeSettingsProvider.LoadCurrentDelegateData()?.UserCounts?.PolicyUserCount ?? 0);
		}

		private static SubscriptionPlan NoPlan() => new SubscriptionPlan { PlanType = AdPlanTypes.None, EnableLicenseEnforcement = true, AvailableLicenseCount = 0 };
	}
}
