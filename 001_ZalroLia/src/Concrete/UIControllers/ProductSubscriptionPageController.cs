using System;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// Enters the product key: each edit is validated through the API once typing pauses, and the
	/// status and plan the API answers are shown. Only a key the API calls active can be saved.
	/// </summary>
	public class ProductSubscriptionPageController : BaseWizardPageController<IProductSubscriptionPageView>, IProductSubscriptionPageController
	{
		private readonly IPageLicenseContentValidator licenseValidator;
		/// <summary>
		/// Set while LoadSettings fills the key box, so ApiKeyTextChanged does not treat the stored
		/// key as an edit.
		/// </summary>
		private bool loading;

		public ProductSubscriptionPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService,
			IPageLicenseContentValidator licenseValidator)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
			this.licenseValidator = licenseValidator;
		}

		/// <summary>
		/// False until the first ValidateKey, so nothing can be saved before a check.
		/// </summary>
		public bool IsValid { get; private set; }

		public bool IsDirty { get; private set; }

		public void LoadSettings()
		{
			var settings = TryLoadSettings();
			if (settings != null)
			{
				LoadSettings(settings);
			}
		}

		public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			loading = true;
			ViewContext.TextBoxApiKey.Text = settings.SharedSettings.ApiKey ?? string.Empty;
			loading = false;
			IsDirty = false;
			// The stored key is checked right away, without waiting for the timer.
			ValidateKey();
		}

		public void SaveSettings()
		{
			// Stops a pending timer so the key is not validated twice, and validates now rather
			// than after the typing pause.
			ViewContext.ValidationTimerEnabled = false;
			ValidateKey();
			// An invalid key skips both loading and saving.
			var settings = IsValid ? TryLoadSettings() : null;
			if (settings != null)
			{
				SaveSettings(settings, SetupWizardDirectionType.None);
			}
		}

		/// <summary>
		/// Stores the key when it is valid, so the wizard reads the account's plan after this page.
		/// </summary>
		public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			// Going back stores nothing, so an unchecked or invalid key never replaces the stored
			// one.
			if (!IsValid || direction == SetupWizardDirectionType.Back)
			{
				return;
			}
			// Trimmed the same way as in ValidateKey, so the stored key is exactly the one that
			// was checked.
			settings.SharedSettings.ApiKey = ViewContext.TextBoxApiKey.Text.Trim();
			if (TrySaveSettings(settings))
			{
				IsDirty = false;
			}
			UpdateButtons();
		}

		public void ConfigureForWizard()
		{
			ViewContext.ButtonSave.Visible = false;
			ViewContext.ButtonRevert.Visible = false;
			ViewContext.ButtonSyncLicenses.Visible = false;
		}

		/// <summary>
		/// Each edit marks the key invalid until the timer expires and ValidateKey runs, so Save
		/// stays disabled while typing.
		/// </summary>
		public void ApiKeyTextChanged()
		{
			if (loading)
			{
				return;
			}
			IsDirty = true;
			IsValid = false;
			ViewContext.LabelLicenseStatus.ForeColor = Colors.TestPassword.NotChecked;
			ViewContext.LabelLicenseStatus.Text = "Validating...";
			ViewContext.ValidationTimerEnabled = true;
			UpdateButtons();
		}

		public void ApiKeyValidationTimerExpired()
		{
			ViewContext.ValidationTimerEnabled = false;
			ValidateKey();
			ViewContext.FireValidationExecuted();
		}

		public void RequestLicenseSync()
		{
			try
			{
				// A failed sync is shown as a warning, but the labels are still refreshed and the
				// key revalidated. The date shows the attempt, not a success.
				LicenseManager.SynchronizeAccountStatus();
			}
			catch (Exception ex)
			{
				MessageBoxProvider.Show(ViewContext, $"Unable to synchronize licenses.{Environment.NewLine}{Environment.NewLine}{ex.Message}",
					"Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// "g" is the short date and time of the current culture.
			ViewContext.LabelSubscriptionLastSyncLicenseDate.Text = DateTime.Now.ToString("g");
			ViewContext.LabelSubscriptionLastSyncLicenseDetails.Text = LicenseManager.SubscriptionAvailableLicenseCountText;
			ValidateKey();
		}

		private void ValidateKey()
		{
			var result = licenseValidator.Validate(ViewContext.TextBoxApiKey.Text.Trim());
			IsValid = result.IsValid;
			ViewContext.LabelLicenseStatus.ForeColor = IsValid ? Colors.Success : Colors.Error;
			ViewContext.LabelLicenseStatus.Text = IsValid ? "ACTIVE" : "NOT ACTIVE";
			ViewContext.LabelLicenseStatusDetail.Text = IsValid ? "The product key is valid." : result.AllMessageText;
			ViewContext.PanelLicenseStatusDetail.Visible = !IsValid;
			ViewContext.PanelSubscriptionDetails.Visible = IsValid;

			// The plan is shown only for an active key.
			var plan = result.AccountStatus?.Plan;
			if (IsValid && plan != null)
			{
				// An empty plan name falls back to the plan type's enum name.
				ViewContext.LabelSubscriptionPlanType.Text = string.IsNullOrWhiteSpace(plan.PlanName) ? plan.PlanType.ToString() : plan.PlanName;
				ViewContext.LabelSubscriptionLicensedUsers.Text = plan.AvailableLicenseCount.ToString();
				ViewContext.LabelSubscriptionAvailableLicenses.Text = LicenseManager.SubscriptionAvailableLicenseCountText;
				ViewContext.LabelSubscriptionFullCredMonitoring.Text = plan.EnabledFeatures.Contains(AdFeatureTypes.CredentialMonitoring) ? "Yes" : "No";
				ViewContext.LabelSubscriptionMutiPolicySupport.Text = plan.PlanType == AdPlanTypes.ENTERPRISE ? "Yes" : "No";
			}
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			// Save needs an edited, valid key; Revert needs only an edit.
			ViewContext.ButtonSave.Enabled = IsDirty && IsValid;
			ViewContext.ButtonRevert.Enabled = IsDirty;
		}
	}
}
