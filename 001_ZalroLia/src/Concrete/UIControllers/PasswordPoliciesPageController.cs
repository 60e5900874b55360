using System;
using System.Drawing;
using System.Linq;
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
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// The default policy's password rules. The policy validator's length check must pass (the
	/// minimum below the maximum when both are on).
	/// </summary>
	public class PasswordPoliciesPageController : BaseWizardPageController<IPasswordPoliciesPageView>, IPasswordPoliciesPageController
	{
		/// <summary>
		/// Checks a policy built from the current view on every change and before saving.
		/// </summary>
		private readonly IPagePolicyContentValidator validator;
		/// <summary>
		/// Set while LoadSettings fills the view, so SettingChanged neither marks the page dirty
		/// nor validates half-loaded values.
		/// </summary>
		private bool loading;

		public PasswordPoliciesPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService, IPagePolicyContentValidator validator)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
			this.validator = validator;
		}

		/// <summary>
		/// True until the first Validate call.
		/// </summary>
		public bool IsValid { get; private set; } = true;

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
		/// Saves only when a default policy exists and the page passed its last validation;
		/// SaveSettings below validates again.
		/// </summary>
		public void SaveSettings()
		{
			var settings = TryLoadSettings();
			if (settings?.SharedSettings.DefaultMonitoringPolicy != null && IsValid)
			{
				SaveSettings(settings, SetupWizardDirectionType.None);
				TrySaveSettings(settings);
			}
		}

		public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			// Without a default policy, the view shows a fresh PasswordPolicySettings, that is,
			// its defaults.
			var rules = settings.SharedSettings.DefaultMonitoringPolicy?.PasswordPolicy ?? new PasswordPolicySettings();
			var view = ViewContext;
			loading = true;
			try
			{
				// The view asks whether common passwords are rejected, while the store keeps the
				// opposite flag, so both load and Gather negate it.
				view.RejectCommonPasswords = !rules.ExposedPasswordsOnly;
				view.FuzzyPasswordMatching = rules.FuzzyPasswordMatching;
				view.RequireOneLowercaseChar = rules.RequireOneLowercaseChar;
				view.RequireOneUppercaseChar = rules.RequireOneUppercaseChar;
				view.RequireOneNumber = rules.RequireOneNumber;
				view.RequireOneSymbol = rules.RequireOneSymbol;
				view.RootPasswordDetection = rules.RootPasswordDetection;
				view.UserDisplayNameBlocking = rules.UserDisplayNameBlocking;
				view.UserNameBlocking = rules.UserNameBlocking;
				view.UserEmailBlocking = rules.UserEmailBlocking;
				view.EnablePasswordSimilarityBlocking = rules.PasswordSimilarityBlockingEnabled;
				view.PasswordSimilarityMinimumRequiredDistance = rules.PasswordSimilarityMinimumRequiredDistance;
				view.PasswordSimilarityNormalizePasswordFirst = rules.PasswordSimilarityNormalizePasswordFirst;
				view.RepeatingCharacterBlockingEnabled = rules.RepeatingCharacterBlockingEnabled;
				// The spinner takes 2 to 100 and throws outside that.
				view.RepeatingCharacterBlockingMaxAllowed = Math.Min(100, Math.Max(2, rules.RepeatingCharacterBlockingMaxAllowed));
				view.MaximumPasswordLength = rules.MaximumPasswordLengthPolicy.MaximumLength;
				view.MinimumPasswordLength = rules.MinimumPasswordLengthPolicy.MinimumLength;
				view.MinimumPasswordLengthEnabled = rules.MinimumPasswordLengthPolicy.Enabled;
				view.MaximumPasswordLengthEnabled = rules.MaximumPasswordLengthPolicy.Enabled;
			}
			finally
			{
				loading = false;
			}
			// Validating once here covers the whole load, since SettingChanged was suppressed
			// during the fill.
			IsDirty = false;
			Validate();
		}

		public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			var policy = settings.SharedSettings.DefaultMonitoringPolicy;
			// An invalid page changes nothing in the policy and stays dirty.
			if (policy != null && Validate())
			{
				Gather(policy.PasswordPolicy);
				IsDirty = false;
			}
		}

		public void PageLoaded()
		{
		}

		public void SettingChanged()
		{
			if (!loading)
			{
				IsDirty = true;
				Validate();
			}
		}

		/// <summary>
		/// Validates a throwaway default policy that only carries the view's password rules and is
		/// never stored. Only PasswordPolicyPageValidationError messages count, so errors about
		/// other parts of that policy are ignored.
		/// </summary>
		private bool Validate()
		{
			var policy = new MonitoringPolicy { Name = "Default", IsDefault = true };
			policy.MonitoredUsers.Users = new[] { new ActiveDirectoryPathV5() };
			Gather(policy.PasswordPolicy);
			var problems = validator.Validate(policy, null).ValidationErrors.OfType<PasswordPolicyPageValidationError>().Select(x => x.Message).ToList();
			IsValid = !problems.Any();
			ViewContext.ClearToolTip();
			if (!IsValid)
			{
				// All problems, one per line, are shown on the minimum-length field, both as its
				// tooltip and as a 5000 ms popup below it.
				var field = ViewContext.NumericUpDownMinimumPasswordLength;
				ViewContext.SetToolTipText(field, string.Join(Environment.NewLine, problems));
				ViewContext.ShowToolTip(field, new Point(0, field.Height), string.Join(Environment.NewLine, problems), 5000);
			}
			// Raised on every validation, valid or not.
			ViewContext.FireValidationExecuted();
			return IsValid;
		}

		/// <summary>
		/// Shared by validation and saving, so both see the same values.
		/// </summary>
		private void Gather(PasswordPolicySettings rules)
		{
			var view = ViewContext;
			rules.ExposedPasswordsOnly = !view.RejectCommonPasswords;
			rules.FuzzyPasswordMatching = view.FuzzyPasswordMatching;
			rules.RequireOneLowercaseChar = view.RequireOneLowercaseChar;
			rules.RequireOneUppercaseChar = view.RequireOneUppercaseChar;
			rules.RequireOneNumber = view.RequireOneNumber;
			rules.RequireOneSymbol = view.RequireOneSymbol;
			rules.RootPasswordDetection = view.RootPasswordDetection;
			rules.UserDisplayNameBlocking = view.UserDisplayNameBlocking;
			rules.UserNameBlocking = view.UserNameBlocking;
			rules.UserEmailBlocking = view.UserEmailBlocking;
			rules.PasswordSimilarityBlockingEnabled = view.EnablePasswordSimilarityBlocking;
			rules.PasswordSimilarityMinimumRequiredDistance = view.PasswordSimilarityMinimumRequiredDistance;
			rules.PasswordSimilarityNormalizePasswordFirst = view.PasswordSimilarityNormalizePasswordFirst;
			rules.RepeatingCharacterBlockingEnabled = view.RepeatingCharacterBlockingEnabled;
			// Writes back the clamped spinner value, so a stored 1 becomes 2 once this page saves.
			rules.RepeatingCharacterBlockingMaxAllowed = view.RepeatingCharacterBlockingMaxAllowed;
			rules.MinimumPasswordLengthPolicy.Enabled = view.MinimumPasswordLengthEnabled;
			rules.MinimumPasswordLengthPolicy.MinimumLength = view.MinimumPasswordLength;
			rules.MaximumPasswordLengthPolicy.Enabled = view.MaximumPasswordLengthEnabled;
			rules.MaximumPasswordLengthPolicy.MaximumLength = view.MaximumPasswordLength;
		}
	}
}
