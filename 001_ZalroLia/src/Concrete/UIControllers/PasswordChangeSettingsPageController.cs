using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// Whether the default policy screens password changes and resets; the reset option follows the
	/// change option.
	/// </summary>
	public class PasswordChangeSettingsPageController : BaseWizardPageController<IPasswordChangeSettingsPageView>, IPasswordChangeSettingsPageController
	{
		public PasswordChangeSettingsPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
		}

		/// <summary>
		/// The page has no field that can be invalid.
		/// </summary>
		public bool IsValid => true;

		public bool IsDirty { get; private set; }

		public void LoadSettings()
		{
			var settings = TryLoadSettings();
			if (settings != null)
			{
				LoadSettings(settings);
			}
		}

		/// <summary>
		/// Nothing is saved when there is no default policy, since its PasswordPolicy is the only
		/// thing this page edits.
		/// </summary>
		public void SaveSettings()
		{
			var settings = TryLoadSettings();
			if (settings?.SharedSettings.DefaultMonitoringPolicy != null)
			{
				SaveSettings(settings, SetupWizardDirectionType.None);
				TrySaveSettings(settings);
			}
		}

		public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			// Without a default policy the checkboxes keep what they already show, and the
			// dependent controls still follow them.
			var rules = settings.SharedSettings.DefaultMonitoringPolicy?.PasswordPolicy;
			if (rules != null)
			{
				ViewContext.EnforceOnPasswordChange = rules.EnforceOnPasswordChange;
				ViewContext.EnforceOnPasswordReset = rules.EnforceOnPasswordReset;
			}
			// Runs on load as well as on toggle, so the reset controls start in the state that
			// matches the change option.
			UpdateDependentControls();
			IsDirty = false;
			ViewContext.FireValidationExecuted();
		}

		public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			// With no password policy nothing is written, yet the page is still marked clean.
			var rules = settings.SharedSettings.DefaultMonitoringPolicy?.PasswordPolicy;
			if (rules != null)
			{
				rules.EnforceOnPasswordChange = ViewContext.EnforceOnPasswordChange;
				rules.EnforceOnPasswordReset = ViewContext.EnforceOnPasswordReset;
			}
			IsDirty = false;
		}

		public void PageLoaded()
		{
		}

		public void SettingChanged()
		{
			IsDirty = true;
			ViewContext.FireValidationExecuted();
		}

		/// <summary>
		/// The dependent controls change before the page is marked dirty and validation is
		/// announced.
		/// </summary>
		public void EnforceOnPasswordChangeChanged()
		{
			UpdateDependentControls();
			SettingChanged();
		}

		private void UpdateDependentControls()
		{
			if (ViewContext.EnforceOnPasswordChange)
			{
				ViewContext.EnableEnforceOnPasswordChangeControls();
			}
			else
			{
				ViewContext.DisableEnforceOnPasswordChangeControls();
			}
		}
	}
}
