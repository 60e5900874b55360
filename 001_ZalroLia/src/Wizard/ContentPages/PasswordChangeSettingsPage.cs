using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using ZalroLia.Pages.ContentControls.Monitoring;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Wizard.ContentPages
{
	public partial class PasswordChangeSettingsPage : UserControl, IWizardPageContent, ISaveablePage, IPasswordChangeSettingsPageView
	{
		#region Private fields
		private readonly IOpener<WebHelpDocsType> webHelpDocOpener;
		/// <summary>
		/// Not readonly because OnDisposed nulls it; after disposal, every member that reads the
		/// controller must no longer be called.
		/// </summary>
		private IPasswordChangeSettingsPageController controller;
		#endregion

		#region Ctor
		public PasswordChangeSettingsPage(IPasswordChangeSettingsPageController controller, IOpener<WebHelpDocsType> webHelpDocOpener)
		{
			this.controller = controller;
			this.webHelpDocOpener = webHelpDocOpener;
			// Subscribed before InitializeComponent, but PageLoaded still runs only when the
			// window handle is created, which happens after construction.
			HandleCreated += PasswordChangeSettingsPage_HandleCreated;
			Disposed += OnDisposed;
			
			InitializeComponent();
			// ViewContext is set only after InitializeComponent has run, so the controller never
			// reaches a property whose embedded control is still null.
			this.controller.ViewContext = this;
			HookEvents();
		}
		#endregion

		#region Event Handlers

		public event EventHandler ValidationExecuted;
		private void OnDisposed(object sender, EventArgs e)
		{
			// Unhooks itself, disposes the controller, then detaches the view and drops the
			// reference.
			Disposed -= OnDisposed;
			this.controller.Dispose();
			this.controller.ViewContext = null;
			this.controller = null;
		}

		#region Event Subscriptions

		private void HookEvents()
		{
			this.passwordChangeSettings.SettingChanged += PasswordChangeSettings_SettingChanged;
			this.passwordChangeSettings.EnforceOnPasswordChangeChanged += PasswordChangeSettings_EnforceOnPasswordChangeChanged;
			this.passwordChangeSettings.OpenWebHelp += OnOpenWebHelp;
		}

		private void PasswordChangeSettings_EnforceOnPasswordChangeChanged(object sender, EventArgs e)
		{
			this.controller.EnforceOnPasswordChangeChanged();
		}

		private void PasswordChangeSettings_SettingChanged(object sender, EventArgs e)
		{
			this.controller.SettingChanged();
		}

		#endregion

		#region Additional Event Handlers

		private void PasswordChangeSettingsPage_HandleCreated(object sender, EventArgs e)
		{
			// Removing the handler first means PageLoaded fires once, even if the handle is
			// recreated later.
			HandleCreated -= PasswordChangeSettingsPage_HandleCreated;
			this.controller.PageLoaded();
		}
		private void OnOpenWebHelp(object sender, EventArgs e)
		{
			webHelpDocOpener.Open(WebHelpDocsType.PasswordChangeOnRotation);
		}
		#endregion

		#endregion

		#region IWizardPageContent
		public PageContentType ContentType => PageContentType.PasswordChangeSettings;
		public bool IsValid => this.controller.IsValid;
		public bool CanGoBack => IsValid;
		public bool HasUnsavedChanges => this.controller.IsDirty;
		public UserControl AsUserControl => this;
		public bool EnforceOnPasswordChange
		{
			get => this.passwordChangeSettings.EnforceOnPasswordChange;
			set => this.passwordChangeSettings.EnforceOnPasswordChange = value;
		}
		public bool EnforceOnPasswordReset
		{
			get => this.passwordChangeSettings.EnforceOnPasswordReset;
			set => this.passwordChangeSettings.EnforceOnPasswordReset = value;
		}
		/// <summary>
		/// The controller calls these through the view interface; they map to the embedded
		/// control's PasswordChangeOptions methods.
		/// </summary>
		public void EnableEnforceOnPasswordChangeControls()
		{
			this.passwordChangeSettings.EnablePasswordChangeOptions();
		}
		public void DisableEnforceOnPasswordChangeControls()
		{
			this.passwordChangeSettings.DisablePasswordChangeOptions();
		}

		/// <summary>
		/// Nothing here needs changing for wizard use, so any contentType is accepted and ignored.
		/// </summary>
		public void ConfigureForWizard(PageContentType contentType)
		{
		}
		#endregion
		#region Public methods
		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}
		public void Invoke(Action action) => this.DoInvoke(action);
		/// <summary>
		/// This is the only place ValidationExecuted is raised; SaveChanges does not raise it, so
		/// the controller or caller has to call this method to notify listeners.
		/// </summary>
		public void FireValidationExecuted()
		{
			ValidationExecuted?.Invoke(this, EventArgs.Empty);
		}

		public void RevertChanges()
		{
			this.controller.LoadSettings();
		}

		/// <summary>
		/// When the page is invalid, this returns false and nothing is saved; otherwise the
		/// controller persists the settings and the method returns true.
		/// </summary>
		public bool SaveChanges(bool wait = false)
		{
			if (!IsValid) return false;
			this.controller.SaveSettings();
			return true;
		}
		public void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			this.controller.LoadSettings(settings);
		}

		/// <summary>
		/// Same IsValid gate as SaveChanges, but the controller writes into the caller's composite
		/// settings for the given wizard direction.
		/// </summary>
		public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			if (!IsValid) return false;
			this.controller.SaveSettings(settings, direction);
			return true;
		}
		#endregion
	}
}
