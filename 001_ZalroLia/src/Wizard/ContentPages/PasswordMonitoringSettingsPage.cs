/*
 * Hosts the password monitoring settings control as a wizard page and serves as the view for a
 * monitoring controller. Construction hands the page to the controller as ViewContext. After that,
 * monitoring toggles, setting edits, email customisation and test-email clicks are all passed to
 * the controller, and the help link goes to a web help opener. The controller drives the control
 * through pass-through properties that keep no state in the page. Saving and loading are done by
 * the controller behind an IsValid check, and the controller learns of PageLoaded once the handle
 * exists. It is disposed together with the page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using ZalroLia.Pages.ContentControls.Monitoring;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Wizard.ContentPages
{
	public partial class PasswordMonitoringSettingsPage : UserControl, IWizardPageContent, ISaveablePage, IMonitoringSettingsPageView
	{
		#region Private fields
		/// <summary>
		/// Used only to open the password monitoring help topic when the embedded control raises
		/// OpenWebHelp.
		/// </summary>
		private readonly IOpener<WebHelpDocsType> webHelpDocOpener;
		/// <summary>
		/// Typed as the shared monitoring controller interface, so the password-specific controller
		/// passed in must convert to it. It is set to null on disposal, which ends the page's
		/// usable life.
		/// </summary>
		private IMonitoringSettingsPageController controller;
		#endregion

		#region Ctor
		public PasswordMonitoringSettingsPage(IPasswordMonitoringSettingsPageController controller, IOpener<WebHelpDocsType> webHelpDocOpener)
		{
			this.controller = controller;
			this.webHelpDocOpener = webHelpDocOpener;
			// The page waits for handle creation before signalling PageLoaded, so the controller
			// starts work on a page that has a window, not on one that is merely constructed.
			HandleCreated += PasswordMonitoringSettingsPage_HandleCreated;
			Disposed += OnDisposed;
			InitializeComponent();
			// The order matters: controls exist after InitializeComponent, then the controller
			// gets its view, then the events are hooked. No forwarded event can reach a controller
			// that lacks a view.
			this.controller.ViewContext = this;
			HookEvents();
		}
		#endregion

		#region Event Handlers
		public event EventHandler ValidationExecuted;
		private void OnDisposed(object sender, EventArgs e)
		{
			// Disposes the controller before clearing its ViewContext and dropping the field.
			Disposed -= OnDisposed;
			this.controller.Dispose();
			this.controller.ViewContext = null;
			this.controller = null;
		}

		#region Event Subscriptions

		private void HookEvents()
		{
			this.passwordMonitoringSettings.SettingChanged += PasswordMonitoringSettings_SettingChanged;
			this.passwordMonitoringSettings.MonitoringEnabledChanged += PasswordMonitoringSettings_MonitoringEnabledChanged;
			this.passwordMonitoringSettings.CustomizeEmailClicked += PasswordMonitoringSettings_CustomizeEmailClicked;
			this.passwordMonitoringSettings.SendTestEmailClicked += PasswordMonitoringSettings_SendTestEmailClicked;
			this.passwordMonitoringSettings.OpenWebHelp += OnOpenWebHelp;
		}

		private void PasswordMonitoringSettings_SendTestEmailClicked(object sender, EventArgs e)
		{
			this.controller.SendTestEmailClicked();
		}

		private void PasswordMonitoringSettings_CustomizeEmailClicked(object sender, EventArgs e)
		{
			this.controller.CustomizeEmailClicked();
		}

		private void PasswordMonitoringSettings_MonitoringEnabledChanged(object sender, EventArgs e)
		{
			this.controller.MonitoringEnabledChanged();
		}

		private void PasswordMonitoringSettings_SettingChanged(object sender, EventArgs e)
		{
			this.controller.SettingChanged();
		}

		#endregion

		#region Additional Event Handlers

		private void PasswordMonitoringSettingsPage_HandleCreated(object sender, EventArgs e)
		{
			// Self-unsubscribing keeps PageLoaded to a single call.
			HandleCreated -= PasswordMonitoringSettingsPage_HandleCreated;
			this.controller.PageLoaded();
		}
		private void OnOpenWebHelp(object sender, EventArgs e)
		{
			webHelpDocOpener.Open(WebHelpDocsType.AdPasswordMonitoring);
		}
		#endregion

		#endregion

		#region IWizardPageContent
		public PageContentType ContentType => PageContentType.PasswordMonitoringSettings;
		public bool IsValid => this.controller.IsValid;
		/// <summary>
		/// Backward navigation uses the same validity test as saving, so the user cannot go back
		/// while the controller reports errors.
		/// </summary>
		public bool CanGoBack => IsValid;
		public bool HasUnsavedChanges => this.controller.IsDirty;
		public UserControl AsUserControl => this;
		/// <summary>
		/// Each property reads and writes the embedded control directly. Until settings are loaded,
		/// the designer leaves MonitoringEnabled false and RemediationActionIndex at -1.
		/// </summary>
		public bool MonitoringEnabled { get => this.passwordMonitoringSettings.MonitoringEnabled; set => this.passwordMonitoringSettings.MonitoringEnabled = value; }
		public int RemediationActionIndex { get => this.passwordMonitoringSettings.RemediationActionIndex; set => this.passwordMonitoringSettings.RemediationActionIndex = value;}
		public int RemediationDelay { get => this.passwordMonitoringSettings.RemediationDelay; set => this.passwordMonitoringSettings.RemediationDelay = value; }
		public bool RemediationDelayVisible { get => this.passwordMonitoringSettings.RemediationDelayVisible; set => this.passwordMonitoringSettings.RemediationDelayVisible = value;}
		public bool NotifyAccountUser { get => this.passwordMonitoringSettings.NotifyAccountUser; set => this.passwordMonitoringSettings.NotifyAccountUser = value;}

		public string DelegateServer { get => this.passwordMonitoringSettings.DelegateServer; set => this.passwordMonitoringSettings.DelegateServer = value;}
		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}
		public void Invoke(Action action) => this.DoInvoke(action);
		#endregion
		#region IMonitoringSettingsPageView
		/// <summary>
		/// Pass-throughs the controller calls on its view to enable or disable the monitoring
		/// inputs and to fill the server list.
		/// </summary>
		public void DisableMonitoringControls() => this.passwordMonitoringSettings.DisableMonitoringControls();
		public void EnableMonitoringControls() => this.passwordMonitoringSettings.EnableMonitoringControls();
		public void SetKnownServers(IEnumerable<GarsaviaAdServer> servers) => this.passwordMonitoringSettings.SetKnownServers(servers);
		#endregion
		#region IWizardPageContent support methods
		/// <summary>
		/// An invalid page returns false with no event and no save. A valid one raises
		/// ValidationExecuted first and then saves through the controller.
		/// </summary>
		public bool SaveChanges(bool wait = false)
		{
			if (!IsValid) return false;
			ValidationExecuted?.Invoke(this, EventArgs.Empty);
			this.controller.SaveSettings();
			return true;
		}

		public void RevertChanges()
		{
			this.controller.LoadSettings();
		}
		public void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			this.controller.LoadSettings(settings);
		}

		/// <summary>
		/// Unlike SaveChanges, this raises no ValidationExecuted; the controller writes into the
		/// supplied composite settings for the wizard direction.
		/// </summary>
		public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			if (!IsValid) return false;
			this.controller.SaveSettings(settings, direction);
			return true;
		}

		public void ConfigureForWizard(PageContentType contentType)
		{
			this.passwordMonitoringSettings.ConfigureForWizard();
		}
		#endregion
	}
}
