using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using ZalroLia.Pages.ContentControls.Monitoring;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Wizard.ContentPages
{
	/// <summary>
	/// The wizard step for the administrators' notification addresses and the periodic summary,
	/// around the AdminNotificationSettings content control. Valid addresses are needed to go on.
	/// </summary>
	public class AdminNotificationSettingsPage : UserControl, IAdminNotificationSettingsPageView, IWizardPageContent
	{
		private readonly IAdminNotificationsSettingsPageController controller;
		private readonly AdminNotificationSettings adminNotificationSettings = new AdminNotificationSettings { Dock = DockStyle.Fill };

		public AdminNotificationSettingsPage(IAdminNotificationsSettingsPageController controller)
		{
			this.controller = controller;
			controller.ViewContext = this;
			Controls.Add(adminNotificationSettings);
			adminNotificationSettings.SettingChanged += (s, e) => controller.SettingChanged();
			adminNotificationSettings.NotificationEmailsChanged += (s, e) => controller.NotificationEmailsTextChanged();
			adminNotificationSettings.ValidationTimerExpired += (s, e) => controller.ValidationTimerExpired();
			Load += (s, e) => controller.PageLoaded();
			Disposed += (s, e) => controller.Dispose();
		}

		public event EventHandler ValidationExecuted;
		public UserControl AsUserControl => this;
		public PageContentType ContentType => PageContentType.AdminNotificationSettings;
		public bool IsValid => controller.IsValid;
		public bool CanGoBack => true;
		public bool HasUnsavedChanges => controller.IsDirty;
		public IControl TextBoxNotificationEmailAddresses => adminNotificationSettings.TextBoxNotificationEmailAddresses;
		public IControl LabelValidating => adminNotificationSettings.LabelValidating;
		public IControl CheckBoxPeriodicSummary => adminNotificationSettings.CheckBoxPeriodicSummary;
		public IControl ComboBoxPeriodicSummaryPeriod => adminNotificationSettings.ComboBoxPeriodicSummaryPeriod;

		public bool ValidationTimerEnabled
		{
			get => adminNotificationSettings.ValidationTimerEnabled;
			set => adminNotificationSettings.ValidationTimerEnabled = value;
		}

		public bool PeriodicSummaryEmailEnabled
		{
			get => adminNotificationSettings.PeriodicSummaryEmailEnabled;
			set => adminNotificationSettings.PeriodicSummaryEmailEnabled = value;
		}

		public JobSchedule PeriodicSummaryEmailPeriod
		{
			get => adminNotificationSettings.PeriodicSummaryEmailPeriod;
			set => adminNotificationSettings.PeriodicSummaryEmailPeriod = value;
		}

		public string Timezone
		{
			get => adminNotificationSettings.Timezone;
			set => adminNotificationSettings.Timezone = value;
		}

		public void ClearToolTip() => adminNotificationSettings.ClearToolTip();
		public void SetValidationToolTipText(IControl control, string text) => adminNotificationSettings.SetValidationToolTipText(control, text);
		public void ShowValidationToolTip(IControl control, Point point, int duration, string text) => adminNotificationSettings.ShowValidationToolTip(control, point, duration, text);
		public void FireValidationExecuted() => ValidationExecuted?.Invoke(this, EventArgs.Empty);

		public void ConfigureForWizard(PageContentType contentType)
		{
		}

		public void LoadSettings(GarsaviaForAdCompositeSettings settings) => controller.LoadSettings(settings);

		public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			controller.SaveSettings(settings, direction);
			return direction == SetupWizardDirectionType.Back || controller.IsValid;
		}

		public bool SaveChanges(bool wait = false)
		{
			controller.SaveSettings();
			return controller.IsValid;
		}

		public void RevertChanges() => controller.LoadSettings();

		public void InvokeAsync(Action action) => this.DoInvokeAsync(action);

		public void Invoke(Action action) => this.DoInvoke(action);
	}
}
