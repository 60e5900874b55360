using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete.Validators;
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
	/// The administrators' notification addresses and periodic summary. The addresses are checked
	/// once typing pauses; until they pass, the page is not valid.
	/// </summary>
	public class AdminNotificationsSettingsPageController : BaseWizardPageController<IAdminNotificationSettingsPageView>, IAdminNotificationsSettingsPageController
	{
		/// <summary>
		/// Entries may be split by line breaks, semicolons or commas. A "\r\n" pair yields an empty
		/// entry, which is dropped.
		/// </summary>
		private static readonly char[] AddressSeparators = { '\r', '\n', ';', ',' };
		private readonly AdminNotificationSettingsContentValidator validator;
		/// <summary>
		/// True while the view is filled from settings, so the text-changed handler neither marks
		/// the page dirty nor starts the timer.
		/// </summary>
		private bool loading;

		public AdminNotificationsSettingsPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService,
			AdminNotificationSettingsContentValidator validator)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
			this.validator = validator;
		}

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

		public void SaveSettings()
		{
			var settings = TryLoadSettings();
			if (settings == null)
			{
				return;
			}
			// Validates with the tooltip shown, because None is not Back. The addresses are
			// written only if they pass.
			SaveSettings(settings, SetupWizardDirectionType.None);
			// An invalid page is never written, so IsDirty stays true.
			if (IsValid && TrySaveSettings(settings))
			{
				IsDirty = false;
			}
		}

		public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			var administration = ((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).Administration;
			// Set before the text box is filled, because filling it raises
			// NotificationEmailsTextChanged.
			loading = true;
			try
			{
				ViewContext.TextBoxNotificationEmailAddresses.Text = string.Join(Environment.NewLine, administration.AdministrativeNotificationEmailAddresses ?? new List<string>());
				ViewContext.PeriodicSummaryEmailEnabled = administration.PeriodicSummaryEmailEnabled;
				ViewContext.PeriodicSummaryEmailPeriod = administration.PeriodicSummaryEmailPeriod;
				ViewContext.Timezone = administration.Timezone;
			}
			finally
			{
				loading = false;
			}
			IsDirty = false;
			// Stored addresses are checked quietly: the tooltip text is set, but no tooltip pops
			// up.
			Validate(false);
			ViewContext.FireValidationExecuted();
		}

		/// <summary>
		/// Only valid addresses are kept; invalid ones leave the settings as they were.
		/// </summary>
		public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			// Stops a pending timed check, so it cannot run again after this save.
			ViewContext.ValidationTimerEnabled = false;
			// Going Back does not pop up the tooltip, but invalid addresses are still not written.
			if (!Validate(direction != SetupWizardDirectionType.Back))
			{
				return;
			}
			var administration = ((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).Administration;
			administration.AdministrativeNotificationEmailAddresses = EmailAddresses();
			administration.PeriodicSummaryEmailEnabled = ViewContext.PeriodicSummaryEmailEnabled;
			administration.PeriodicSummaryEmailPeriod = ViewContext.PeriodicSummaryEmailPeriod;
			administration.Timezone = ViewContext.Timezone;
			IsDirty = false;
		}

		public void PageLoaded()
		{
		}

		/// <summary>
		/// The page is not valid while its check waits for the timer.
		/// </summary>
		public void NotificationEmailsTextChanged()
		{
			if (loading)
			{
				return;
			}
			SettingChanged();
			// The page stays invalid until ValidationTimerExpired runs the real check.
			IsValid = false;
			ViewContext.LabelValidating.Visible = true;
			ViewContext.ValidationTimerEnabled = true;
			ViewContext.FireValidationExecuted();
		}

		public void ValidationTimerExpired()
		{
			ViewContext.ValidationTimerEnabled = false;
			Validate(true);
			ViewContext.FireValidationExecuted();
		}

		public void SettingChanged()
		{
			if (!loading)
			{
				IsDirty = true;
			}
		}

		private bool Validate(bool showProblem)
		{
			ViewContext.LabelValidating.Visible = false;
			// A throwaway settings object holding only the addresses, so the validator judges
			// nothing else.
			var scratch = new GarsaviaForAdCompositeSettings();
			((GarsaviaForAdSharedSettingsV5)scratch.SharedSettings).Administration.AdministrativeNotificationEmailAddresses = EmailAddresses();
			var result = validator.Validate(scratch);
			IsValid = result.IsValid;
			ViewContext.ClearToolTip();
			if (!IsValid)
			{
				var textBox = ViewContext.TextBoxNotificationEmailAddresses;
				ViewContext.SetValidationToolTipText(textBox, result.AllMessageText);
				if (showProblem)
				{
					ViewContext.ShowValidationToolTip(textBox, new Point(0, textBox.Height), 5000, result.AllMessageText);
				}
			}
			return IsValid;
		}

		private List<string> EmailAddresses()
		{
			return ViewContext.TextBoxNotificationEmailAddresses.Text.Split(AddressSeparators, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
		}
	}
}
