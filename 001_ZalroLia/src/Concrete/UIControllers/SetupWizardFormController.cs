/*
 * Runs a step-by-step setup wizard whose position is an index into a page flow. The flow is
 * rebuilt on every use from the cached settings (the NIST choice) and the licensed features. Next
 * and Back move the index first and then call UpdatePage. UpdatePage saves the current content
 * page, disposes it, builds the outer or inner page for the new position and loads settings into
 * it; if the save refuses or anything throws, the index is put back. Validation events from the
 * active content page enable or disable the Back and Next buttons. On close, settings are saved
 * unless the system closed the form or the user declined, and once the end page has been reached
 * the close marks initial setup complete.
 */
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using ZalroLia.Wizard;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Concrete.UIControllers
{
	public class SetupWizardFormController :
		BasePageController<ISetupWizardFormView>,
		ISetupWizardFormController
	{
		public SetupWizardFormController(
			Func<PageContentType, IContentPage> pageFactory,
			ICompositeSettingsProvider settingsProvider,
			ISecurityProblemHandler securityProblemHandler,
			Func<IOuterWizardPage> outerPageFactory,
			Func<IInnerWizardPage> innerPageFactory,
			IMessageBoxProvider messageBoxProvider,
			ITaskFactory taskFactory,
			IMouseMover mouseMover,
			IWaitService waitService,
			IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient,
			IGarsaviaLicenseManager licenseManager,
			ILoggerService loggerService
		) : base(
			settingsProvider,
			securityProblemHandler,
			messageBoxProvider,
			mouseMover,
			taskFactory,
			waitService,
			volatileAppState,
			apiClient,
			licenseManager,
			loggerService
		)
		{
			this.pageFactory = pageFactory;
			this.outerPageFactory = outerPageFactory;
			this.innerPageFactory = innerPageFactory;
		}

		/// <summary>
		/// Null when the active page is an outer page (welcome or end) or holds no wizard content;
		/// the code here treats null as no page to save, load or validate.
		/// </summary>
		public IWizardPageContent ActiveContentPage => (ActivePage as IInnerWizardPage)?.Content;

		public int ActivePageIndex { get; private set; }

		public IContentPage ActivePage
		{
			get => activePage;
			// Swapping pages detaches the validation handler from the old content, removes the old
			// control from the host panel and disposes it, then attaches the handler to the new
			// content. ActiveContentPage reads the field, so the unsubscribe must run before the
			// field changes. Assigning null only tears down the current page.
			set
			{
				if (activePage != null)
				{
					if (ActiveContentPage != null)
					{
						ActiveContentPage.ValidationExecuted -= ActiveContentPageValidationExecuted;
					}

					ViewContext.PanelPageHost.RemoveControl(activePage.AsUserControl);
					activePage.Dispose();
				}

				activePage = value;

				if (activePage != null)
				{
					if (ActiveContentPage != null)
					{
						ActiveContentPage.ValidationExecuted += ActiveContentPageValidationExecuted;
					}
				}
			}
		}

		public void Shown()
		{
			UpdatePage(SetupWizardDirectionType.None);
		}

		public void Back()
		{
			if (ActivePageIndex > 0)
			{
				if (CanGoBack())
				{
					// The index is moved before UpdatePage because UpdatePage builds the page for
					// the new index; this saved value is restored if the save refuses or an
					// exception is thrown.
					var expectedPageIndex = ActivePageIndex;

					var pageChangeFailed = false;

					try
					{
						RetractPageIndex();

						var updateSuccess = UpdatePage(SetupWizardDirectionType.Back);

						pageChangeFailed = !updateSuccess;
					}
					catch (Exception)
					{
						pageChangeFailed = true;
					}

					if (pageChangeFailed)
					{
						RollBackPageIndexChangeTo(expectedPageIndex);
					}
				}
			}
		}

		public void Next()
		{
			// Derived from the current flow: 11 for the 12-page custom flow, or 10 when credential
			// monitoring is unlicensed; on the last page Next acts as Finish and closes the view.
			var endIndex = GetPageFlow().Length - 1;

			if (ActivePageIndex < endIndex)
			{
				if (CanGoForward())
				{
					var expectedPageIndex = ActivePageIndex;

					var pageChangeFailed = false;

					try
					{
						AdvancePageIndex();

						var updateSuccess = UpdatePage(SetupWizardDirectionType.Forward);

						pageChangeFailed = !updateSuccess;
					}
					catch (Exception)
					{
						pageChangeFailed = true;
					}

					if (pageChangeFailed)
					{
						RollBackPageIndexChangeTo(expectedPageIndex);
					}
				}
			}
			else if (ActivePageIndex == endIndex)
			{
				ViewContext.Close();
			}
		}

		public SetupWizardCloseResult BeforeFormClose(CloseReason reason)
		{
			// System-initiated closes return Incomplete at once, with no prompt and no save.
			if (reason == CloseReason.WindowsShutDown || reason == CloseReason.TaskManagerClosing)
			{
				return SetupWizardCloseResult.Incomplete;
			}

			// Set once UpdatePage has shown the WizardEnd page; closing after that marks setup
			// complete instead of asking.
			if (wizardCompleted)
			{
				SetInitialSetupComplete();

				return SetupWizardCloseResult.WizardComplete;
			}

			if (MessageBoxProvider.Show(
				ViewContext,
				"Are you sure you want to exit the configuration wizard?",
				"Garsavia for Active Directory",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question
			) != DialogResult.Yes)
			{
				return SetupWizardCloseResult.Cancel;
			}

			// The user confirmed leaving early, so the current settings are still saved and the
			// result stays Incomplete.
			ReloadSettingsIfNull();

			TrySaveSettings(settings);

			return SetupWizardCloseResult.Incomplete;
		}

		protected override void Dispose(bool disposing)
		{
			// Going through the property setter detaches the validation handler and disposes the
			// current page.
			ActivePage = null;
			settings = null;

			base.Dispose(disposing);
		}

		private void AdvancePageIndex()
		{
			ActivePageIndex++;
		}

		private void RetractPageIndex()
		{
			ActivePageIndex--;
		}

		private void RollBackPageIndexChangeTo(int expectedPageIndex)
		{
			ActivePageIndex = expectedPageIndex;
		}

		private bool NistComplianceFlow()
		{
			// False while settings are not loaded; otherwise reads the NIST choice from the shared
			// settings, which must be the V5 type or the cast throws.
			return settings?.SharedSettings != null && ((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).General.NistComplianceSelected;
		}

		private IContentPage CreateOuterPage(
			string headerText,
			string details,
			string additionalDetails = ""
		)
		{
			var outerPage = outerPageFactory();

			ViewContext.PanelPageHost.AddControl(outerPage.AsUserControl);

			outerPage.Dock = DockStyle.Fill;
			outerPage.HeaderText = headerText;
			outerPage.Details = details;
			outerPage.AdditionalDetails = additionalDetails;

			return outerPage;
		}

		private IContentPage CreateInnerPage(PageContentType pageType, string title, string headerText)
		{
			var pageNumber = ActivePageIndex;
			// Welcome and end pages are not counted: in the 12-page custom flow totalPages is 10,
			// and NetworkSettings at index 1 gets [SNUM]=1 and [SCOUNT]=10.
			var totalPages = GetPageFlow().Length - 2;

			var innerPage = innerPageFactory();

			ViewContext.PanelPageHost.AddControl(innerPage.AsUserControl);

			innerPage.Dock = DockStyle.Fill;
			innerPage.Content = null;
			innerPage.Title = title;
			innerPage.HeaderText = headerText
				.Replace("[SNUM]", pageNumber.ToString())
				.Replace("[SCOUNT]", totalPages.ToString());

			// Only content implementing IWizardPageContent is linked to the inner page, so other
			// content gets no save, load or validation through ActiveContentPage.
			var contentPage = pageFactory(pageType);

			if (contentPage is IWizardPageContent wizardContent)
			{
				innerPage.Content = wizardContent;

				wizardContent.ConfigureForWizard(pageType);
			}

			innerPage.PanelContentArea.AddControl(contentPage.AsUserControl);

			contentPage.Dock = DockStyle.Fill;

			return innerPage;
		}

		private bool UpdatePage(SetupWizardDirectionType direction)
		{
			ReloadSettingsIfNull();

			SetWaitCursor(true);

			try
			{
				// With no content page the comparison is false == null, which is false, so outer
				// pages never block the change; only an explicit false from SaveSettings stops it,
				// leaving the old page in place.
				if (false == ActiveContentPage?.SaveSettings(settings, direction))
					return false;
			}
			finally
			{
				SetWaitCursor(false);
			}

			// After the subscription page saves, settings are reloaded from storage, so later
			// pages and GetPageFlow see the stored values.
			if (ActiveContentPage?.ContentType == PageContentType.ProductSubscription)
			{
				ReloadSettings();
			}

			// The old page is torn down only after a successful save.
			ActivePage = null;
			ResetWizardControls();

			var pageFlow = GetPageFlow();
			// An index beyond the current flow shows ErrorPage instead of throwing.
			var pageType = ActivePageIndex < pageFlow.Length ? pageFlow[ActivePageIndex] : PageContentType.ErrorPage;

			var pageText = WizardText.TextForPage(pageType);

			if (pageType == PageContentType.WizardWelcome)
			{
				ActivePage = CreateOuterPage(
					pageText.HeaderText,
					pageText.Details
				);

				ViewContext.ButtonBack.Enabled = false;
			}
			else if (pageType == PageContentType.WizardEnd)
			{
				// The extra message is shown only when password or credential monitoring is
				// enabled in the default policy.
				var additionalDetails = PmOrCmIsEnabled() ? pageText.CmpPostDeploymentMessage : string.Empty;

				ActivePage = CreateOuterPage(
					pageText.HeaderText,
					pageText.Details,
					additionalDetails
				);

				ViewContext.ButtonNext.Text = "&Finish";
				ViewContext.ButtonBack.Visible = true;

				wizardCompleted = true;
			}
			else
			{
				ActivePage = CreateInnerPage(pageType, pageText.Title, pageText.HeaderText);
			}

			SetWaitCursor(true);

			try
			{
				ActiveContentPage?.LoadSettings(settings);
			}
			finally
			{
				SetWaitCursor(false);
			}

			return true;
		}

		private bool PmOrCmIsEnabled()
		{
			return settings.SharedSettings.DefaultMonitoringPolicy.PasswordMonitoring.MonitoringEnabled
				|| settings.SharedSettings.DefaultMonitoringPolicy.CredentialMonitoring.MonitoringEnabled;
		}

		private PageContentType[] GetPageFlow()
		{
			// Both flows share their first five pages (WizardWelcome to OneClickNist), so
			// switching flows on the OneClickNist page keeps the current index on the same page.
			var pages = NistComplianceFlow()
				? pageIndicesNistFlow.ToList()
				: pageIndicesCustomFlow.ToList();

			// Removing the unlicensed page shortens the flow by one, shifting every later index
			// and the page count.
			if (!LicenseManager.Plan.EnabledFeatures.Contains(AdFeatureTypes.CredentialMonitoring))
			{
				pages.Remove(PageContentType.CredentialMonitoringSettings);
			}

			return pages.ToArray();
		}


		private void ResetWizardControls()
		{
			ViewContext.ButtonNext.Text = "&Next >";

			ViewContext.ButtonBack.Visible = true;
			ViewContext.ButtonBack.Enabled = true;
			ViewContext.ButtonNext.Enabled = true;
		}

		private void ActiveContentPageValidationExecuted(object sender, EventArgs e)
		{
			// Runs on each validation of the active content; outer pages have no content and keep
			// the defaults set by ResetWizardControls.
			ViewContext.ButtonBack.Enabled = CanGoBack();
			ViewContext.ButtonNext.Enabled = CanGoForward();
		}

		private void SetInitialSetupComplete()
		{
			SetWaitCursor(true);

			try
			{
				ReloadSettingsIfNull();

				// The account status is synchronised only when an API key is set; the flag is set
				// and saved either way.
				if (!string.IsNullOrWhiteSpace(((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).ApiKey))
				{
					LicenseManager.SynchronizeAccountStatus();
				}

				((GarsaviaForAdSharedSettingsV5)settings.SharedSettings).InitialSetupComplete = true;

				TrySaveSettings(settings);
			}
			finally
			{
				SetWaitCursor(false);
			}
		}

		private bool CanGoBack()
		{
			// Pages without wizard content never block navigation in either direction.
			return ActiveContentPage?.CanGoBack ?? true;
		}

		private bool CanGoForward()
		{
			return ActiveContentPage?.IsValid ?? true;
		}

		private void ReloadSettings()
		{
			SetWaitCursor(true);

			try
			{
				// Replaces the cached object rather than refreshing it, so pages loaded afterwards
				// get the new instance.
				settings = TryLoadSettings(false);
			}
			finally
			{
				SetWaitCursor(false);
			}
		}

		private void ReloadSettingsIfNull()
		{
			if (settings == null)
			{
				ReloadSettings();
			}
		}

		private readonly Func<PageContentType, IContentPage> pageFactory;
		private readonly Func<IOuterWizardPage> outerPageFactory;
		private readonly Func<IInnerWizardPage> innerPageFactory;

		private IContentPage activePage;
		private bool wizardCompleted;

		/// <summary>
		/// Content pages save into and load from this one object. It is loaded lazily and replaced
		/// after the subscription page.
		/// </summary>
		private GarsaviaForAdCompositeSettings settings;

		private readonly PageContentType[] pageIndicesNistFlow = new[]
		{
			PageContentType.WizardWelcome,
			PageContentType.NetworkSettings,
			PageContentType.ProductSubscription,
			PageContentType.MonitoredEntities,
			PageContentType.OneClickNist,
			PageContentType.SpecificBusinessWords,
			PageContentType.PasswordMonitoringSettings,
			PageContentType.CredentialMonitoringSettings,
			PageContentType.AdminNotificationSettings,
			PageContentType.Testing,
			PageContentType.WizardEnd,
		};

		/// <summary>
		/// Differs from the NIST flow by having PasswordChangeSettings and PasswordPolicySettings
		/// in place of SpecificBusinessWords, which gives 12 pages against 11.
		/// </summary>
		private readonly PageContentType[] pageIndicesCustomFlow = new[]
		{
			PageContentType.WizardWelcome,
			PageContentType.NetworkSettings,
			PageContentType.ProductSubscription,
			PageContentType.MonitoredEntities,
			PageContentType.OneClickNist,
			PageContentType.PasswordChangeSettings,
			PageContentType.PasswordMonitoringSettings,
			PageContentType.CredentialMonitoringSettings,
			PageContentType.PasswordPolicySettings,
			PageContentType.AdminNotificationSettings,
			PageContentType.Testing,
			PageContentType.WizardEnd,
		};
	}
}
