using System;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// What one password check works on; the checker reports its progress through Notification.
	/// </summary>
	public class CheckPasswordOperationContext
	{
		public CheckPasswordOperationContext(GarsaviaForAdCompositeSettings compositeSettings, MonitoringPolicy homeDomainMonitoringPolicy,
			ActiveDirectoryUserCredentials user, string passwordToCheck, bool skipCheckingEnabledMonitoringPolicies, bool skipLogging)
		{
			CompositeSettings = compositeSettings;
			HomeDomainMonitoringPolicy = homeDomainMonitoringPolicy;
			User = user;
			PasswordToCheck = passwordToCheck;
			SkipCheckingEnabledMonitoringPolicies = skipCheckingEnabledMonitoringPolicies;
			SkipLogging = skipLogging;
		}

		public GarsaviaForAdCompositeSettings CompositeSettings { get; set; }

		/// <summary>
		/// The policy to check against; null to use the user's effective policy.
		/// </summary>
		public MonitoringPolicy HomeDomainMonitoringPolicy { get; }

		/// <summary>
		/// The user; its Password is checked when PasswordToCheck is null.
		/// </summary>
		public ActiveDirectoryUserCredentials User { get; set; }

		public string PasswordToCheck { get; }

		public bool SkipCheckingEnabledMonitoringPolicies { get; }

		public bool SkipLogging { get; }

		public event EventHandler<CheckPasswordOperationNotificationEventArgs> Notification;

		/// <summary>
		/// Raises Notification.
		/// </summary>
		public void Notify(CheckPasswordOperationNotificationType type, string message)
		{
			Notification?.Invoke(this, new CheckPasswordOperationNotificationEventArgs(type, message));
		}
	}
}
