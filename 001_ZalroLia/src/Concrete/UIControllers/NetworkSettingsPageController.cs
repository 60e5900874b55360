using System;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// The API timeout, the API endpoint and the proxy (a machine setting) of the network settings step.
	/// </summary>
	public class NetworkSettingsPageController : BaseWizardPageController<INetworkSettingsPageView>, INetworkSettingsPageController
	{
		/// <summary>
		/// Set while LoadSettings fills the view, so any MarkDirty call made during the fill is
		/// ignored and a fresh load leaves Save and Revert disabled.
		/// </summary>
		private bool loading;

		public NetworkSettingsPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
		}

		public void LoadSettings()
		{
			var settings = TryLoadSettings();
			if (settings != null)
			{
				LoadSettings(settings);
			}
		}

		/// <summary>
		/// Rereads the stored settings and overwrites only this page's fields before saving. If the
		/// read fails, nothing is saved. If the write fails, Save and Revert stay enabled.
		/// </summary>
		public void SaveSettings()
		{
			var settings = TryLoadSettings();
			if (settings == null)
			{
				return;
			}
			Gather(settings);
			if (TrySaveSettings(settings))
			{
				SetDirty(false);
			}
		}

		public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			var general = settings.SharedSettings.General;
			var proxy = settings.LocalSettings.ProxySettings;
			// Reset in finally so that a throwing view setter cannot leave MarkDirty silenced for
			// the life of the page.
			loading = true;
			try
			{
				ViewContext.TimeoutValue = general.ApiTimeout;
				ViewContext.GarsaviaApiEndpoint = general.GarsaviaApiEndpoint;
				ViewContext.GarsaviaApiBypassProxy = general.GarsaviaApiEndpointBypassProxy;
				ViewContext.TextBoxProxyAddress.Text = proxy.ServerHost;
				ViewContext.TextBoxProxyPort.Text = proxy.ServerPort.ToString();
				ViewContext.TextBoxProxyUser.Text = proxy.Username;
				ViewContext.TextBoxProxyPassword.Text = proxy.Password;
				// Clears a test result that belonged to the values shown before the reload.
				ViewContext.LabelTestGarsaviaApiConnectionStatus.Text = string.Empty;
			}
			finally
			{
				loading = false;
			}
			SetDirty(false);
		}

		/// <summary>
		/// Wizard path: this only copies the view into the caller's settings and stores nothing,
		/// whatever the direction.
		/// </summary>
		public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			Gather(settings);
			SetDirty(false);
		}

		/// <summary>
		/// Inside the wizard the page has no Save or Revert of its own.
		/// </summary>
		public void ConfigureForWizard()
		{
			ViewContext.ButtonSave.Visible = false;
			ViewContext.ButtonRevert.Visible = false;
		}

		public void MarkDirty()
		{
			if (!loading)
			{
				SetDirty(true);
			}
		}

		/// <summary>
		/// An empty endpoint is tested as the default one.
		/// </summary>
		public void TestGarsaviaApiConnection()
		{
			// Only the tested address falls back to the default; Gather still stores an empty
			// field as empty.
			string endpoint = string.IsNullOrWhiteSpace(ViewContext.GarsaviaApiEndpoint) ? ExternalNetworkAccessChecker.DefaultApiEndpoint : ViewContext.GarsaviaApiEndpoint;
			bool connected;
			try
			{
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
			MarkDirty();
		}

		/// <summary>
		/// A port that is not a number keeps the stored port.
		/// </summary>
		private void Gather(GarsaviaForAdCompositeSettings settings)
		{
			var general = settings.SharedSettings.General;
			var proxy = settings.LocalSettings.ProxySettings;
			general.ApiTimeout = ViewContext.TimeoutValue;
			general.GarsaviaApiEndpoint = ViewContext.GarsaviaApiEndpoint;
			general.GarsaviaApiEndpointBypassProxy = ViewContext.GarsaviaApiBypassProxy;
			// Only the host is trimmed; the user name and password are stored exactly as typed.
			proxy.ServerHost = ViewContext.TextBoxProxyAddress.Text.Trim();
			// Typing "3128" stores 3128; an empty or non-numeric field keeps the previously stored
			// port.
			proxy.ServerPort = int.TryParse(ViewContext.TextBoxProxyPort.Text, out int port) ? port : proxy.ServerPort;
			proxy.Username = ViewContext.TextBoxProxyUser.Text;
			proxy.Password = ViewContext.TextBoxProxyPassword.Text;
		}

		/// <summary>
		/// Save and Revert are always enabled and disabled together.
		/// </summary>
		private void SetDirty(bool dirty)
		{
			ViewContext.ButtonSave.Enabled = dirty;
			ViewContext.ButtonRevert.Enabled = dirty;
		}
	}
}
