using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete.Validators;
using ZalroLia.Models;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.Logging;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// Drives the general settings page: loads the shared settings from the directory and the proxy
	/// from this machine's local settings, checks the notification addresses and credential provider
	/// GUIDs after typing pauses, and saves every tab at once. The log verbosity belongs to this
	/// machine and is applied when saved.
	/// </summary>
	public class GeneralSettingsPageController : BasePageController<IGeneralSettingsPageView>, IGeneralSettingsPageController
	{
		private const string Caption = "Garsavia for Active Directory";
		/// <summary>
		/// Same separators as the notification page, so both pages read a text box into the same
		/// list.
		/// </summary>
		private static readonly char[] AddressSeparators = { '\r', '\n', ';', ',' };
		private readonly AdminNotificationSettingsContentValidator notificationSettingsValidator;
		private bool loading;
		/// <summary>
		/// The verbosity as read from this machine. It is applied on save only when the page value
		/// differs.
		/// </summary>
		private LogVerbosity loadedLogVerbosity;

		public GeneralSettingsPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService,
			AdminNotificationSettingsContentValidator notificationSettingsValidator)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
			this.notificationSettingsValidator = notificationSettingsValidator;
		}

		/// <summary>
		/// True before anything is typed, so a freshly loaded page can be saved once it is dirty.
		/// </summary>
		public bool IsValid { get; private set; } = true;

		public bool IsDirty { get; private set; }

		public void PageLoaded() => LoadSettings();

		public void LoadSettings()
		{
			var settings = TryLoadSettings();
			if (settings == null)
			{
				return;
			}

			var shared = (GarsaviaForAdSharedSettingsV5)settings.SharedSettings;
			var general = shared.General;
			// The proxy lives in this machine's local settings, not in the shared ones.
			var proxy = settings.LocalSettings.ProxySettings;
			// Set before the view is filled, so the change handlers neither mark the page dirty
			// nor start the timer.
			loading = true;
			try
			{
				ViewContext.SetKnownServers(GetServerList(settings));
				// An empty id leaves the delegate choice unset instead of selecting an empty
				// value.
				if (!string.IsNullOrEmpty(general.DelegateServerMachineId))
				{
					ViewContext.DelegateServer = general.DelegateServerMachineId;
				}
				ViewContext.TextBoxNotificationEmailAddresses.Text = string.Join(Environment.NewLine, shared.Administration.AdministrativeNotificationEmailAddresses);
				ViewContext.PeriodicSummaryEmailEnabled = shared.Administration.PeriodicSummaryEmailEnabled;
				ViewContext.PeriodicSummaryEmailPeriod = shared.Administration.PeriodicSummaryEmailPeriod;
				ViewContext.AdminTimezone = shared.Administration.Timezone;
				ViewContext.CustomPasswordDictionaryEnabled = shared.CustomPasswordDictionary.Enabled;
				ViewContext.CustomPasswordDictionaryEntries = shared.CustomPasswordDictionary.DictionaryEntries ?? new string[0];
				ViewContext.EnsureNistCompliance = general.NistComplianceSelected;
				ViewContext.DisableGarsaviaPasswordCredProvider = general.DisableGarsaviaPasswordCredProvider;
				ViewContext.AlternateCredentialProviderGuid = general.AlternateCredentialProviderGuid ?? string.Empty;
				ViewContext.WhitelistedCredentialProviderGuids = general.WhitelistedCredentialProviderGuids;
				ViewContext.CrowdstrikeSiemApiUrl = general.CrowdstrikeSiemApiUrl ?? string.Empty;
				ViewContext.CrowdstrikeSiemApiKey = general.CrowdstrikeSiemApiKey ?? string.Empty;
				ViewContext.CrowdstrikeSiemEnabled = general.CrowdstrikeSiemEnabled;
				ViewContext.TimeoutValue = general.ApiTimeout;
				ViewContext.GarsaviaApiEndpoint = general.GarsaviaApiEndpoint;
				ViewContext.GarsaviaApiEndpointBypassProxy = general.GarsaviaApiEndpointBypassProxy;
				ViewContext.TextBoxProxyAddress.Text = proxy.ServerHost;
				ViewContext.TextBoxProxyPort.Text = proxy.ServerPort.ToString();
				ViewContext.TextBoxProxyUser.Text = proxy.Username;
				ViewContext.TextBoxProxyPassword.Text = proxy.Password;
				ViewContext.ApplyEmailServerSettings(general.EmailServerSettings);
				ViewContext.LabelTestGarsaviaApiConnectionStatus.Text = string.Empty;
				loadedLogVerbosity = Utilities.ReadLogVerbosity();
				ViewContext.UpdateLogVerbositySilent(loadedLogVerbosity);
				UpdateDependentControls();
			}
			finally
			{
				loading = false;
			}

			// Stored values count as valid until the next check, and any tooltip from before is
			// removed.
			IsDirty = false;
			IsValid = true;
			ViewContext.ClearToolTip();
			UpdateButtons();
		}

		/// <summary>
		/// Nothing is saved while a field is invalid; the first invalid field's tab is shown with its tooltip.
		/// </summary>
		public void SaveSettings()
		{
			// Stops a pending timed check, so it cannot run after this full check.
			ViewContext.ValidationTimerEnabled = false;
			if (!Validate(true))
			{
				UpdateButtons();
				return;
			}

			// The page values are written onto freshly loaded settings, so anything the page does
			// not cover is kept as stored.
			var settings = TryLoadSettings();
			if (settings == null)
			{
				return;
			}
			Gather(settings);
			try
			{
				// If the save fails, the verbosity is not applied and the page stays dirty.
				if (!TrySaveSettings(settings))
				{
					return;
				}
				// The verbosity is applied only after the settings were saved, and only when it
				// changed.
				if (ViewContext.LogVerbosity != loadedLogVerbosity)
				{
					Utilities.ApplyLogVerbosity(ViewContext.LogVerbosity);
					loadedLogVerbosity = ViewContext.LogVerbosity;
				}
			}
			catch (Exception ex)
			{
				LoggerService.Error(LogEventCategory.Settings, LogEventFunctionalArea.Settings, ex, $"Failed to save the general settings: {ex.Message}");
				MessageBoxProvider.Show(ViewContext, $"Unable to save settings.{Environment.NewLine}{Environment.NewLine}Details:{Environment.NewLine}{ex.Message}",
					Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			IsDirty = false;
			UpdateButtons();
		}

		public void NotificationEmailsTextChanged()
		{
			SettingChanged();
			StartValidationTimer(ViewContext.LabelValidatingNotifications);
		}

		public void ValidationTimerExpired()
		{
			ViewContext.ValidationTimerEnabled = false;
			// A timed check shows the tooltip but does not switch tabs away from the one the user
			// is on.
			Validate(false);
			ViewContext.FireValidationExecuted();
			UpdateButtons();
		}

		public void SettingChanged()
		{
			if (!loading)
			{
				IsDirty = true;
				UpdateButtons();
			}
		}

		public void DisableGarsaviaPasswordCredProviderChanged()
		{
			UpdateDependentControls();
			SettingChanged();
		}

		public void AlternateCredentialProviderGuidChanged()
		{
			SettingChanged();
			StartValidationTimer(ViewContext.LabelValidatingAlternateCredentialProvider);
		}

		/// <summary>
		/// Both GUID fields share one "validating" label.
		/// </summary>
		public void WhitelistedCredentialProviderGuidsChanged()
		{
			SettingChanged();
			StartValidationTimer(ViewContext.LabelValidatingAlternateCredentialProvider);
		}

		public void CustomPasswordDictionaryEnabledChanged()
		{
			UpdateDependentControls();
			SettingChanged();
		}

		public void LogVerbosityChanged() => SettingChanged();

		public void EmailServerSettingChanged() => SettingChanged();

		public void VerifyEmailServerSettings(GarsaviaApiEmailServerSettingsData smtpServerData)
		{
			string problem;
			try
			{
				// A null result means the settings were verified. Any text, or an exception's
				// message, is the problem shown to the user.
				problem = ApiClient.VerifyEmailServerSettings(smtpServerData);
			}
			catch (Exception ex)
			{
				problem = ex.Message;
			}

			MessageBoxProvider.Show(ViewContext,
				problem == null ? "The email server settings were verified." : $"The email server settings could not be verified.{Environment.NewLine}{Environment.NewLine}{problem}",
				Caption, MessageBoxButtons.OK, problem == null ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
		}

		public void CurrentPageChanged() => ViewContext.ClearToolTip();

		/// <summary>
		/// An empty endpoint is tested as the default one.
		/// </summary>
		public void TestGarsaviaApiConnection()
		{
			string endpoint = string.IsNullOrWhiteSpace(ViewContext.GarsaviaApiEndpoint) ? ExternalNetworkAccessChecker.DefaultApiEndpoint : ViewContext.GarsaviaApiEndpoint;
			bool connected;
			try
			{
				// An exception counts as a failed connection.
				connected = ApiClient.TestConnection(endpoint);
			}
			catch (Exception ex)
			{
				LoggerService.Error(LogEventCategory.Settings, LogEventFunctionalArea.ExternalCommunication, ex, $"Connection test to {endpoint} failed: {ex.Message}");
				connected = false;
			}

			ViewContext.LabelTestGarsaviaApiConnectionStatus.ForeColor = connected ? Colors.Success : Colors.Error;
			ViewContext.LabelTestGarsaviaApiConnectionStatus.Text = connected ? "Connection successful." : $"Unable to connect to {endpoint}.";
		}

		public void UseDefaultGarsaviaApiEndpoint()
		{
			ViewContext.GarsaviaApiEndpoint = ExternalNetworkAccessChecker.DefaultApiEndpoint;
			SettingChanged();
		}

		private void StartValidationTimer(IControl validatingLabel)
		{
			// Filling the view during load starts no check.
			if (!loading)
			{
				validatingLabel.Visible = true;
				ViewContext.ValidationTimerEnabled = true;
			}
		}

		/// <summary>
		/// Checks the notification addresses with the page validator and the credential provider GUIDs;
		/// each invalid field gets its message as tooltip, and the first one is shown.
		/// </summary>
		private bool Validate(bool navigate)
		{
			ViewContext.LabelValidatingNotifications.Visible = false;
			ViewContext.LabelValidatingAlternateCredentialProvider.Visible = false;
			// Each entry holds the control, the tab it is on, and its message.
			var problems = new List<Tuple<IControl, int, string>>();

			var scratchSettings = new GarsaviaForAdCompositeSettings();
			((GarsaviaForAdSharedSettingsV5)scratchSettings.SharedSettings).Administration.AdministrativeNotificationEmailAddresses = EmailAddresses();
			var result = notificationSettingsValidator.Validate(scratchSettings);
			if (!result.IsValid)
			{
				problems.Add(Tuple.Create(ViewContext.TextBoxNotificationEmailAddresses, GeneralSettingsPageTabIds.AdminNotifications, result.AllMessageText));
			}
			// An empty or blank alternate GUID is allowed.
			string alternate = ViewContext.AlternateCredentialProviderGuid?.Trim();
			if (!string.IsNullOrEmpty(alternate) && !Guid.TryParse(alternate, out _))
			{
				problems.Add(Tuple.Create(ViewContext.TextBoxAlternateCredentialProviderGuid, GeneralSettingsPageTabIds.ClientSettings, $"The following is not a GUID: {alternate}"));
			}
			// Every entry must parse as a GUID, and an empty list passes. For example,
			// ["{...valid...}", "abc"] reports "abc".
			var notGuids = ViewContext.WhitelistedCredentialProviderGuids.Where(x => !Guid.TryParse(x, out _)).ToList();
			if (notGuids.Any())
			{
				problems.Add(Tuple.Create(ViewContext.TextBoxWhitelistedCredentialProviderGuids, GeneralSettingsPageTabIds.ClientSettings, $"The following are not GUIDs: {string.Join("; ", notGuids)}"));
			}

			ViewContext.ClearToolTip();
			foreach (var problem in problems)
			{
				ViewContext.SetValidationToolTipText(problem.Item1, problem.Item3);
			}
			// The first problem found wins: addresses, then the alternate GUID, then the allowed
			// GUIDs.
			var first = problems.FirstOrDefault();
			if (first != null)
			{
				if (navigate)
				{
					ViewContext.NavigateToPage(first.Item2);
				}
				ViewContext.ShowValidationToolTip(first.Item1, new Point(0, first.Item1.Height), 5000, first.Item3);
			}
			IsValid = first == null;
			return IsValid;
		}

		private void Gather(GarsaviaForAdCompositeSettings settings)
		{
			var shared = (GarsaviaForAdSharedSettingsV5)settings.SharedSettings;
			var general = shared.General;
			var proxy = settings.LocalSettings.ProxySettings;
			shared.Administration.AdministrativeNotificationEmailAddresses = EmailAddresses();
			shared.Administration.PeriodicSummaryEmailEnabled = ViewContext.PeriodicSummaryEmailEnabled;
			shared.Administration.PeriodicSummaryEmailPeriod = ViewContext.PeriodicSummaryEmailPeriod;
			shared.Administration.Timezone = ViewContext.AdminTimezone;
			shared.CustomPasswordDictionary.Enabled = ViewContext.CustomPasswordDictionaryEnabled;
			shared.CustomPasswordDictionary.DictionaryEntries = ViewContext.CustomPasswordDictionaryEntries.ToArray();
			general.NistComplianceSelected = ViewContext.EnsureNistCompliance;
			// An empty choice keeps the stored delegate server.
			if (!string.IsNullOrEmpty(ViewContext.DelegateServer))
			{
				general.DelegateServerMachineId = ViewContext.DelegateServer;
			}
			general.DisableGarsaviaPasswordCredProvider = ViewContext.DisableGarsaviaPasswordCredProvider;
			// Trimmed the same way Validate checks it.
			general.AlternateCredentialProviderGuid = ViewContext.AlternateCredentialProviderGuid?.Trim();
			general.WhitelistedCredentialProviderGuids = ViewContext.WhitelistedCredentialProviderGuids;
			general.CrowdstrikeSiemApiUrl = ViewContext.CrowdstrikeSiemApiUrl;
			general.CrowdstrikeSiemApiKey = ViewContext.CrowdstrikeSiemApiKey;
			general.CrowdstrikeSiemEnabled = ViewContext.CrowdstrikeSiemEnabled;
			general.ApiTimeout = ViewContext.TimeoutValue;
			general.GarsaviaApiEndpoint = ViewContext.GarsaviaApiEndpoint;
			general.GarsaviaApiEndpointBypassProxy = ViewContext.GarsaviaApiEndpointBypassProxy;
			general.EmailServerSettings = ViewContext.GatherSmtpServerSettings();
			proxy.ServerHost = ViewContext.TextBoxProxyAddress.Text.Trim();
			// Unparsable text keeps the previous port. For example, "80a" leaves the stored port
			// unchanged.
			proxy.ServerPort = int.TryParse(ViewContext.TextBoxProxyPort.Text, out int port) ? port : proxy.ServerPort;
			proxy.Username = ViewContext.TextBoxProxyUser.Text;
			proxy.Password = ViewContext.TextBoxProxyPassword.Text;
		}

		private List<string> EmailAddresses()
		{
			return ViewContext.TextBoxNotificationEmailAddresses.Text.Split(AddressSeparators, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
		}

		private void UpdateDependentControls()
		{
			if (ViewContext.DisableGarsaviaPasswordCredProvider)
			{
				ViewContext.DisableWhitelistAndAlternateProviderFields();
			}
			else
			{
				ViewContext.EnableWhitelistAndAlternateProviderFields();
			}
			if (ViewContext.CustomPasswordDictionaryEnabled)
			{
				ViewContext.EnableCustomDictionaryControls();
			}
			else
			{
				ViewContext.DisableCustomDictionaryControls();
			}
		}

		private void UpdateButtons()
		{
			// Save needs unsaved changes that pass validation. Revert needs only unsaved changes.
			ViewContext.ButtonSave.Enabled = IsDirty && IsValid;
			ViewContext.ButtonRevert.Enabled = IsDirty;
		}
	}
}
