/*
 * Controls the main window. Once the window is shown, it requests the Dashboard, then logs version
 * details and runs account and prerequisite checks inside a task, closing the window if the checks
 * fail. Menu changes pass through a before-change hook and then an after-change hook. The first
 * opens help or support links and settles unsaved edits; the second disposes the old page and
 * builds the new one from the page factory. The CurrentPage setter moves the Dashboard's Navigate
 * subscription, and those requests select menu nodes in the view. Health alert events redraw the
 * navigation bar, and dialogs share one lock.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Abstract.UIViews.Reporting;
using ZalroLia.Models;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Concrete.UIControllers
{
    [ExcludeFromCodeCoverage]
    public class MainFormController : BasePageController<IMainFormView>, IMainFormController
    {
        /// <summary>
        /// Builds a new page for each menu change; the controller disposes that page when the next
        /// change removes it.
        /// </summary>
        private readonly Func<PageContentType, IContentPage> pageFactory;
        private readonly IMessageBoxProvider messageBoxProvider;
        private readonly IAssemblyFileVersionExtractor versionExtractor;
        private readonly IUrlOpener urlOpener;
        private readonly ITerminationNotifier terminationNotifier;
        private readonly Func<IExternalProcessRunner> externalProcessRunnerFactory;
        private readonly IFileOperations fileOperations;
        private readonly IConsoleStartupPrerequisiteChecker prerequisiteChecker;
        private readonly IRegistryOperations registryOperations;
        private readonly IOpener<WebHelpDocsType> helpOpener;
        private readonly IServerHealthDataReader healthDataReader;
        private readonly IHealthAlertDismissal healthAlertDismissal;
        /// <summary>
        /// Serializes the startup check, which runs inside TaskFactory.Run, with the message boxes
        /// raised from the menu and closing handlers.
        /// </summary>
        private readonly object dialogSync = new object();

        /// <summary>
        /// Backing field for CurrentPage; write it only through the property so the Dashboard
        /// Navigate subscription stays in step.
        /// </summary>
        private IContentPage currentPage;

        public MainFormController(
            ILoggerService logger,
            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            Func<PageContentType, IContentPage> pageFactory,
            IMessageBoxProvider messageBoxProvider,
            IAssemblyFileVersionExtractor versionExtractor,
            ITaskFactory taskFactory,
            IMouseMover mouseMover,
            IWaitService waitService,
            ITerminationNotifier terminationNotifier,
            IVolatileAppState volatileAppState,
            IUrlOpener urlOpener,
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            Func<IExternalProcessRunner> externalProcessRunnerFactory,
            IFileOperations fileOperations,
            IConsoleStartupPrerequisiteChecker prerequisiteChecker,
            IRegistryOperations registryOperations,
            IOpener<WebHelpDocsType> helpOpener,
            IServerHealthDataReader healthDataReader,
            IHealthAlertDismissal healthAlertDismissal)
            : base(
                settingsProvider,
                securityProblemHandler,
                messageBoxProvider,
                mouseMover,
                taskFactory,
                waitService,
                volatileAppState,
                apiClient,
                licenseManager,
                logger)
        {
            this.pageFactory = pageFactory;
            this.messageBoxProvider = messageBoxProvider;
            this.versionExtractor = versionExtractor;
            this.urlOpener = urlOpener;
            this.terminationNotifier = terminationNotifier;
            this.externalProcessRunnerFactory = externalProcessRunnerFactory;
            this.fileOperations = fileOperations;
            this.prerequisiteChecker = prerequisiteChecker;
            this.registryOperations = registryOperations;
            this.healthDataReader = healthDataReader;
            this.healthAlertDismissal = healthAlertDismissal;
            this.helpOpener = helpOpener;
        }

        public IContentPage CurrentPage
        {
            get { return currentPage; }
            private set
            {
                // Only a real change runs the hooks, so assigning the same page twice cannot
                // subscribe Navigate twice. Setting null detaches the old handler and skips the
                // account sync.
                if (value != currentPage)
                {
                    CurrentPageChanging(value);
                    currentPage = value;
                    CurrentPageChanged();
                }
            }
        }

        /// <summary>
        /// Read live from the health data reader; the AlertCountChanged handler redraws the
        /// navigation bar when it changes.
        /// </summary>
        public int AlertCount
        {
            get { return healthDataReader.AlertCount; }
        }

        public void Shown()
        {
            // These subscriptions are removed only in NotifyFormClosing, and only when the close
            // goes ahead.
            healthAlertDismissal.AlertDismissed += HealthAlertDismissalOnAlertDismissed;
            healthDataReader.AlertCountChanged += HealthDataReaderOnAlertCountChanged;

            Application.DoEvents(); // Hint to .NET runtime that other resources can be serviced (for stability)

            UpdateVersionLabel();
            // The cursor stays busy until the task's final InvokeAsync clears it, after the checks
            // have finished.
            SetWaitCursor(true);

            TaskFactory.Run(() =>
            {
                // NOTE: Everything here must use asynchronous invocation to avoid the potential for a deadlock!

                // Start off with the Dashboard page being shown
                ViewContext?.InvokeAsync(() =>
                {
                    ViewContext.ExpandMenuFull();
                    NavigateToPage("Dashboard");
                    ViewContext.RedrawNavBar();
                });

                // Runs inside the task after the Dashboard request has been queued, so the first
                // page is requested before version logging and checks begin.
                GarsaviaSharedCode.Utilities.DumpVersion(
                    externalProcessRunnerFactory.Invoke(),
                    LoggerService,
                    fileOperations,
                    registryOperations);

                // Perform prerequisite checks; close the window if any errors
                var ok = EnsureOkToRun();

                // The check result is captured in ok and applied on the UI side; a failed check
                // closes the window after the wait cursor is restored.
                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);

                    if (!ok) ViewContext.Close();
                });
            });
        }

        public void MenuNodeAfterChange(string name)
        {
            // Lower-casing lets mixed-case names chosen by NavigateToPage, such as
            // nodeSystemHealth, match these cases.
            name = name.ToLower();

            IContentPage newPage = null;

            // The old page is removed and disposed before the switch, so an unrecognised name
            // leaves the panel empty with CurrentPage null.
            if (CurrentPage != null)
            {
                ViewContext.PanelContent.RemoveControl(CurrentPage.AsUserControl);
                CurrentPage.Dispose();
                // Setting null runs CurrentPageChanging, which detaches the Dashboard's Navigate
                // handler from the page just disposed.
                CurrentPage = null;
            }

            switch (name)
            {
                case "noderoot":
                    newPage = pageFactory(PageContentType.Dashboard);
                    break;
                case "nodesystemhealth":
                    newPage = pageFactory(PageContentType.SystemHealth);
                    break;
                case "nodemonitoringpolicies":
                    newPage = pageFactory(PageContentType.MonitoringPolicies);
                    break;
                case "nodesettings":
                    newPage = pageFactory(PageContentType.GeneralSettings);
                    break;
                case "nodereporting":
                    newPage = pageFactory(PageContentType.Reporting);
                    break;
                case "nodeproductsubscription":
                    newPage = pageFactory(PageContentType.ProductSubscription);
                    break;
                case "nodetest":
                    newPage = pageFactory(PageContentType.Testing);
                    break;
            }

            if (newPage != null)
            {
                // Assigning CurrentPage after the page is in the panel runs the account sync and,
                // for the Dashboard, subscribes its Navigate event.
                newPage.Dock = System.Windows.Forms.DockStyle.Fill;
                ViewContext.PanelContent.AddControl(newPage.AsUserControl);
                CurrentPage = newPage;
            }

            // Run a garbage collection after changing to a different page to help minimize memory
            // bloat (since each page can be many megabytes in size and we want to clean up all
            // memory from the previously-active page).
            Task.Run(() => GC.Collect());
        }

        /// <summary>
        /// Returns false to keep the current selection. Help and support only open external pages,
        /// and a page with unsaved edits stays when the user cancels or the save fails. Answering
        /// No reverts the edits and allows the change; pages that are not ISaveablePage always
        /// allow it.
        /// </summary>
        public bool MenuNodeBeforeChange(string name)
        {
            name = name.ToLower();

            if (name == "nodehelp") {
                helpOpener.Open(WebHelpDocsType.MAIN_LANDING_PAGE);
                return false;
            }

            if (name == "nodesupport") {
                urlOpener.OpenUrl("https://support.vendor.example/");
                return false;
            }

            if (CurrentPage != null)
            {
                var saveablePage = CurrentPage as ISaveablePage;
                if (saveablePage != null)
                {
                    if (saveablePage.HasUnsavedChanges)
                    {
                        var response = ShowMessageBox("You have unsaved changes. Do you want to save your changes first?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        switch (response)
                        {
                            case DialogResult.Yes:
                                // A false result from SaveChanges(false) blocks the change and
                                // warns that the settings are invalid, leaving the edits in place.
                                if (!saveablePage.SaveChanges(false))
                                {
                                    ShowMessageBox("The current settings cannot be saved because they are invalid. Correct the settings, then save your changes.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return false;
                                }
                                break;
                            case DialogResult.No:
                                saveablePage.RevertChanges();
                                break;
                            case DialogResult.Cancel:
                                return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true to stop the close when the user answers No or Cancel to discarding edits.
        /// With Yes, or with no unsaved edits, it detaches the health handlers, notifies
        /// termination and returns false; the edits are not reverted.
        /// </summary>
        public bool NotifyFormClosing()
        {
            if (CurrentPage != null)
            {
                var saveablePage = CurrentPage as ISaveablePage;
                if (saveablePage != null)
                {
                    if (saveablePage.HasUnsavedChanges)
                    {
                        var response = ShowMessageBox("You have unsaved changes. Are you sure you want to discard the edits and exit?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        switch (response)
                        {
                            case DialogResult.Cancel:
                            case DialogResult.No:
                                return true;
                        }
                    }
                }
            }

            healthAlertDismissal.AlertDismissed -= HealthAlertDismissalOnAlertDismissed;
            healthDataReader.AlertCountChanged -= HealthDataReaderOnAlertCountChanged;

            // Reached only after the close is confirmed, so termination is announced once the
            // handlers are detached.
            terminationNotifier.NotifyTerminating(this);

            return false;
        }

        /// <summary>
        /// Read failures are logged under the UI form area and not rethrown, so the alert-dismissed
        /// handler keeps running and still redraws.
        /// </summary>
        public void ReloadHealthData()
        {
            try {
                healthDataReader.Read();
            }
            catch (Exception ex) {
                LoggerService.Error(LogEventCategory.UI, LogEventFunctionalArea.UI_FORM, ex, ex.Message);
            }
        }

        private void HealthAlertDismissalOnAlertDismissed(object sender, EventArgs e)
        {
            ReloadHealthData();
            ViewContext.RedrawNavBar();
        }

        private void HealthDataReaderOnAlertCountChanged(object sender, EventArgs e)
        {
            ViewContext.RedrawNavBar();
        }

        /// <summary>
        /// Holds dialogSync so that the account sync and any dialog the checker shows cannot
        /// overlap a prompt from ShowMessageBox.
        /// </summary>
        private bool EnsureOkToRun()
        {
            lock(dialogSync) {
                LicenseManager.SynchronizeAccountStatus();
                return prerequisiteChecker.EnsureOkToRun(ViewContext);
            }
        }

        private DialogResult ShowMessageBox(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            lock (dialogSync) {
                return messageBoxProvider.Show(
                    ViewContext,
                    message,
                "Garsavia for Active Directory",
                    buttons,
                    icon);
            }
        }

        private void UpdateVersionLabel()
        {
            // The version comes from the entry assembly, so it reflects the running executable
            // rather than this class's assembly.
            var version = versionExtractor.ExtractVersion(Assembly.GetEntryAssembly());
            ViewContext.LabelVersion.Text = $"v{version}";

            // Centers the label vertically and uses the same gap on the right. A 40-pixel-high
            // header with a 14-pixel label gives (40-14)/2 = 13. A 600-wide header with a 50-wide
            // label puts it at x = 600-50-13 = 537; integer division drops any half pixel.
            var topMargin = (ViewContext.PanelHeader.ClientSize.Height - ViewContext.LabelVersion.Height) / 2;
            var horzPos = ViewContext.PanelHeader.ClientSize.Width - ViewContext.LabelVersion.Width - topMargin; //Use the same number for margin at top as right
            ViewContext.LabelVersion.Location = new Point(horzPos, topMargin);
        }

        private void CurrentPageChanging(IContentPage newPage)
        {
            IDashboardPage dp;
            // Detaches from the outgoing page before currentPage changes, while CurrentPage still
            // returns the old page.
            if (CurrentPageIsDashboard(out dp)) {
                dp.Navigate -= DashboardPage_Navigate;
            }

            // The account status is refreshed on every switch to a real page; clearing to null
            // skips it.
            if (newPage != null) LicenseManager.SynchronizeAccountStatus();
        }

        private void CurrentPageChanged()
        {
            IDashboardPage dp;
            // Runs after currentPage is updated, so the subscription goes to the new page when it
            // is a Dashboard.
            if (CurrentPageIsDashboard(out dp)) {
                dp.Navigate += DashboardPage_Navigate;
            }
        }

        /// <summary>
        /// The out parameter gets the Dashboard page, or null with a false result for any other
        /// page or none.
        /// </summary>
        private bool CurrentPageIsDashboard(out IDashboardPage page)
        {
            var dp = CurrentPage as IDashboardPage;
            if (CurrentPage != null && dp != null) {
                // Need this to fill the out parameter
                page = dp;
                return true;
            }
            page = null;
            return false;
        }

        /// <summary>
        /// Dashboard requests reach NavigateToPage by their page name, not by menu node name.
        /// </summary>
        private void DashboardPage_Navigate(object sender, DashboardNavigationEventArgs e)
        {
            NavigateToPage(e.PageName);
        }

        /// <summary>
        /// Maps page names to menu node names and only selects the node. Unknown names, including a
        /// null name, are logged as errors rather than thrown.
        /// </summary>
        private void NavigateToPage(string newPage)
        {
            switch(newPage) {
                case "Dashboard":
                    ViewContext.SetSelectedMenuNodeByName("noderoot");
                    break;
                case "SystemHealth":
                    ViewContext.SetSelectedMenuNodeByName("nodeSystemHealth");
                    break;
                case "License":
                    ViewContext.SetSelectedMenuNodeByName("nodeProductSubscription");
                    break;
                case "MonitoringPolicies":
                    ViewContext.SetSelectedMenuNodeByName("nodeMonitoringPolicies");
                    break;
                case "CompromisedUsersReport":
                    ViewContext.SetSelectedMenuNodeByName("nodeReporting");
                    // The report type is set only if CurrentPage is a reporting page at this
                    // point; otherwise the node is selected and nothing more happens.
                    var rp = CurrentPage as IReportingPageView;
                    if (rp != null) {
                        rp.DataTypeToDisplay = ConsoleReportType.CompromisedUsers;
                    }
                    break;
                default:
                    LoggerService.Error(LogEventCategory.UI, LogEventFunctionalArea.UI_CONTROL_BINDING, $"Attempted navigation to unknown page: {newPage}");
                    break;
            }
        }
    }
}
