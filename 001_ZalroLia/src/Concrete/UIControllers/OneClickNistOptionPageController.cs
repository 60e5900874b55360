using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// The NIST or custom choice of the wizard. Choosing NIST sets the default policy to what NIST
	/// 800-63b asks (common passwords rejected, fuzzy matching, screening of password changes) and
	/// makes the wizard take the NIST flow.
	/// </summary>
	public class OneClickNistOptionPageController : BaseWizardPageController<IOneClickNistOptionPageView>, IOneClickNistOptionPageController
	{
		public OneClickNistOptionPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
		}

		public bool IsDirty { get; private set; }

		public void LoadSettings()
		{
			var settings = TryLoadSettings();
			if (settings != null)
			{
				LoadSettings(settings);
			}
		}

		public void SaveSettings()
		{
			var settings = TryLoadSettings();
			if (settings != null)
			{
				SaveSettings(settings, SetupWizardDirectionType.None);
				TrySaveSettings(settings);
			}
		}

		/// <summary>
		/// Before the first setup is complete, "custom" is not yet a choice the user made, so
		/// nothing is selected.
		/// </summary>
		public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			var shared = (GarsaviaForAdSharedSettingsV5)settings.SharedSettings;
			if (shared.General.NistComplianceSelected || shared.InitialSetupComplete)
			{
				ViewContext.ConfigureForNist = shared.General.NistComplianceSelected;
			}
			else
			{
				ViewContext.Reset();
			}
			IsDirty = false;
			ViewContext.FireValidationExecuted();
		}

		public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			if (!ViewContext.OptionSelected)
			{
				return;
			}
			settings.SharedSettings.General.NistComplianceSelected = ViewContext.ConfigureForNist;
			if (ViewContext.ConfigureForNist)
			{
				var policy = settings.SharedSettings.DefaultMonitoringPolicy.PasswordPolicy;
				policy.ExposedPasswordsOnly = false;
				policy.FuzzyPasswordMatching = true;
				policy.EnforceOnPasswordChange = true;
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
	}
}
