/*
 * Fills a dashboard view with six status widgets: monitoring, compromised passwords, out-of-policy
 * passwords, compromised credentials, NIST compliance and license. Reload runs once at a time,
 * reads settings on a background task, then starts each widget's loader on the UI thread; a loader
 * either updates its controls at once or hands slow work to TaskFactory and marshals results back
 * through InvokeAsync. A shared counter (loadTaskCount, guarded by the static syncObj) holds one
 * unit per pending piece of work, and the refresh timer is switched back on only when it returns
 * to zero. A cancel event, set when the app terminates, lets background loops stop early. The
 * compromised-user list is cached in a field, and effectivePolicies is rebuilt from the enabled
 * policies each time a loader needs it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Concrete.UIControllers
{
    public class DashboardPageController : BasePageController<IDashboardPageView>, IDashboardPageController
    {

        #region Private Constants

        /// <summary>
        /// Caps how many usernames a password or credential widget lists, and sets the count above
        /// which its See More link is shown. With 11 matches, 8 names appear and the link is
        /// visible; with exactly 8, all show and the link stays hidden.
        /// </summary>
        private const int MaxNumberOfCompromisedUsersInWidget = 8;

        #endregion

        #region Private Fields

        /// <summary>
        /// Static, so this one lock is shared by every instance of the controller. It guards both
        /// the compromised-user cache and loadTaskCount.
        /// </summary>
        private static readonly object syncObj = new object();

        private readonly IPageLicenseContentValidator subscriptionValidator;
        private readonly IUpgradeProvider upgradeProvider;
        private readonly ICompromisedUserLoader compromisedUserLoader;
        private readonly IServerHealthDataReader serverHealthReader;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly IHealthAlertDismissal alertDismissal;
        private readonly ITerminationNotifier terminationNotifier;
        private readonly Func<IAdAccessIssueStatusReporter> adAccessIssueStatusReporterFactory;
        private readonly ITestingModeAdjustedValueProvider testingModeAdjustedValueProvider;
        private readonly IUrlOpener urlOpener;

        /// <summary>
        /// Filled on first use by LoadAllCompromisedUsers and never reset in this class, so later
        /// reloads by the same instance reuse the first list. Both password widgets and the
        /// credentials widget filter this one list.
        /// </summary>
        private IReadOnlyList<IActiveDirectoryUserCompromiseInfo> allCompromisedUsers;
        /// <summary>
        /// Replaced, not edited, by ApplyUpdatedListOfPolicies, so code holding an earlier
        /// reference keeps the older list. Dispose sets it to null.
        /// </summary>
        private IList<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> effectivePolicies = new List<GarsaviaForAdSharedSettingsV5.MonitoringPolicy>();
        /// <summary>
        /// Set by the termination handler. Background loops poll it with a zero timeout, so
        /// checking it never blocks, and the compromised-user loader also receives it.
        /// </summary>
        private IManualResetEvent cancelEvent;
        /// <summary>
        /// Number of load steps still pending. Reload adds 7, and every path through the widget
        /// loaders subtracts its share, so the value comes back to zero once every widget has
        /// finished.
        /// </summary>
        private int loadTaskCount;
        private bool autoRefresh;

        #endregion

        #region Constructors

        public DashboardPageController(
            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            IUpgradeProvider upgradeProvider,
            IMessageBoxProvider messageBoxProvider,
            ITaskFactory taskFactory,
            IMouseMover mouseMover,
            ICompromisedUserLoader compromisedUserLoader,
            Func<IManualResetEvent> resetEventFactory,
            IWaitService waitService,
            IServerHealthDataReader serverHealthReader,
            IVolatileAppState volatileAppState,
            IDateTimeProvider dateTimeProvider,
            IHealthAlertDismissal alertDismissal,
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            ITerminationNotifier terminationNotifier,
            ILoggerService loggerService,
            Func<IAdAccessIssueStatusReporter> adAccessIssueStatusReporterFactory,
            ITestingModeAdjustedValueProvider testingModeAdjustedValueProvider,
            IUrlOpener urlOpener,
            IPageLicenseContentValidator subscriptionValidator)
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
            loggerService)
        {
            // Every dependency is stored as given. None is checked for null here, so a missing one
            // fails only when a method first uses it.
            this.upgradeProvider = upgradeProvider;
            this.subscriptionValidator = subscriptionValidator;
            this.compromisedUserLoader = compromisedUserLoader;
            this.serverHealthReader = serverHealthReader;
            this.dateTimeProvider = dateTimeProvider;
            this.alertDismissal = alertDismissal;
            this.terminationNotifier = terminationNotifier;
            this.adAccessIssueStatusReporterFactory = adAccessIssueStatusReporterFactory;
            this.testingModeAdjustedValueProvider = testingModeAdjustedValueProvider;
            this.urlOpener = urlOpener;

            // Created once per controller and shared by all reloads. After it is set, each later
            // background check sees cancellation at once.
            cancelEvent = resetEventFactory();

            // The handler removes itself after its first call, so a termination signal only sets
            // the cancel event once.
            terminationNotifier.AppTerminating += TerminationNotifier_AppTerminating;

            // The backing field is set directly so the constructor does not touch
            // ViewContext.TimerRefreshEnabled, which the property setter would do.
            autoRefresh = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The setter changes the view's timer at once, even while a load is running.
        /// IncLoadTaskCount reads this value to decide whether to restart the timer when loading
        /// finishes.
        /// </summary>
        public bool AutoRefresh
        {
            get => autoRefresh;
            set
            {
                autoRefresh = value;
                ViewContext.TimerRefreshEnabled = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ignored while an earlier load is still counted as pending, so reloads never overlap. The
        /// timer stays off until the counter returns to zero.
        /// </summary>
        public void Reload()
        {
            if (IsLoading())
            {
                return;
            }

            ViewContext.TimerRefreshEnabled = false;

            // One unit for the outer background task and six for the widgets: monitoring 1,
            // compromised and out-of-policy passwords 2, credentials 1, NIST 1 and license 1. Each
            // loader releases its own units on every path that finishes.
            IncLoadTaskCount(7);

            SetWaitCursor(true);

            // Placeholder texts are set before any work starts, so stale values from the previous
            // load are not shown while the new one runs.
            ViewContext.LabelLicenseStatusDetails.Visible = false;
            ViewContext.LinkLabelEnterProductKey.Visible = false;
            ViewContext.LabelLicenseStatus.Text = @"Loading settings...";
            ViewContext.LabelCurrentSubscriptionPlanName.Text = @"Loading settings...";
            ViewContext.LabelLicenseAvailableCount.Text = @"Loading settings...";
            ViewContext.LabelInsufficientLicenseMessageEnterprise.Visible = false;
            ViewContext.LabelInsufficientLicenseMessageECommerce.Visible = false;
            ViewContext.LabelNotAllUsersProtected.Visible = false;

            ViewContext.LabelMonitoringStatusDetails.Visible = false;
            ViewContext.LinkLabelClickToSetup.Visible = false;
            ViewContext.LabelMonitoringStatus.Text = @"Loading settings...";

            ViewContext.RichTextBoxNistStatusBody.Visible = false;
            ViewContext.LabelNistStatusHeader.Text = @"Loading settings...";

            ViewContext.LabelCompromisedPasswordsStatusBody.Visible = false;
            ViewContext.LinkLabelCompromisedPasswordsStatusSeeMore.Visible = false;
            ViewContext.LabelCompromisedPasswordsStatusHeader.Text = @"Loading settings...";

            ViewContext.LabelOutOfPolicyPasswordsStatusBody.Visible = false;
            ViewContext.LinkLabelOutOfPolicyPasswordsStatusSeeMore.Visible = false;
            ViewContext.LabelOutOfPolicyPasswordsStatusHeader.Text = @"Loading settings...";

            ViewContext.LinkLabelCompromisedCredentialsStatusSeeMore.Visible = false;
            ViewContext.LabelCompromisedCredentialsStatusHeader.Text = @"Loading settings...";
            ViewContext.LabelCompromisedCredentialsStatusBody.Visible = false;

            // Settings are read off the UI thread. Every control update after that is queued back
            // through InvokeAsync.
            TaskFactory.Run(() =>
            {
                try
                {
                    // If the view is gone, InvokeAsync is skipped through the null-conditional
                    // call. The finally below still releases the outer unit, but the six widget
                    // units stay counted.
                    var settings = TryLoadSettings(true);

                    ViewContext?.InvokeAsync(() =>
                    {
                        SetWaitCursor(false);
                        // Both the composite settings and their shared part must be present,
                        // because every widget loader reads SharedSettings.
                        if (settings?.SharedSettings != null)
                        {
                            // Each loader runs on the UI thread and gives back its own units
                            // itself, either at once or from its background work.
                            LoadMonitoringStatus(settings);

                            // A new reporter is created for each reload. Begin and End bracket the
                            // two compromised-account loaders so their directory access is
                            // attributed to this dashboard section.
                            var ldapObjectSkipper = adAccessIssueStatusReporterFactory();
                            ldapObjectSkipper.Begin(AdAccessSource.DashboardWidgetsCompromisedAccountsSection);
                            try
                            {
                                LoadCompromisedPasswordsStatus(settings, ldapObjectSkipper);
                                LoadCompromisedCredentialsStatus(settings);
                            }
                            finally
                            {
                                // Runs as soon as both loaders return, which is after their
                                // background tasks have started, not after those tasks finish.
                                ldapObjectSkipper.End();
                            }

                            LoadNistComplianceStatus(settings);
                            LoadLicenseStatus(settings);
                        }
                        else
                        {
                            ViewContext.LabelLicenseStatus.Text = @"";
                            ViewContext.LabelCurrentSubscriptionPlanName.Text = @"Cannot load settings.";
                            ViewContext.LabelMonitoringStatus.Text = @"Cannot load settings.";
                            ViewContext.LabelNistStatusHeader.Text = @"Cannot load settings.";
                            ViewContext.LabelCompromisedPasswordsStatusHeader.Text = @"Cannot load settings.";

                            // No widget runs on this path, so the six widget counts are released here.
                            IncLoadTaskCount(-6);
                        }
                    });
                }
                finally
                {
                    // Runs after the UI work has only been queued. The widget units still pending
                    // keep the counter above zero, so the timer is not restarted early.
                    IncLoadTaskCount(-1);
                }
            });
        }

        /// <summary>
        /// Only shows the download link. It never hides it, so the link stays visible once an
        /// update has been found.
        /// </summary>
        public void CheckForUpdates()
        {
            if (upgradeProvider.IsUpdateAvailable())
            {
                ViewContext.LinkLabelDownloadNewVersion.Visible = true;
            }
        }

        public void DownloadNewVersion()
        {
            if (!upgradeProvider.DownloadUpdate())
            {
                // Shown only when DownloadUpdate returns false. On success nothing is shown here.
                MessageBoxProvider.Show(
                    ViewContext, 
                    "There was an error downloading the update. You can try again. If the problem continues, contact Garsavia support.", 
                    "Download Failure",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }

        public void OpenContactSales()
        {
            urlOpener.OpenUrl("https://www.vendor.example/contact-us");
        }

        public void OpenWebCustomerConsole()
        {
            // The address comes from the testing-mode provider rather than a constant, so it can
            // change with the app's mode.
            var url = testingModeAdjustedValueProvider.GetFullUrlForWebConsole();
            urlOpener.OpenUrl(url);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The cancel event is disposed only on the managed path. The policy list is cleared and
        /// set to null in both cases, so nothing should load policies after this runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                cancelEvent?.Dispose();
                cancelEvent = null;
            }

            effectivePolicies.Clear();
            effectivePolicies = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Setting the event lets loops that poll it stop at their next check. Unsubscribing keeps
        /// the notifier from holding this controller.
        /// </summary>
        private void TerminationNotifier_AppTerminating(object sender, EventArgs e)
        {
            cancelEvent?.Set();

            terminationNotifier.AppTerminating -= TerminationNotifier_AppTerminating;
        }

        /// <summary>
        /// Double use is safe to call: the first caller loads under the lock, and concurrent
        /// callers wait, then find the list already filled. The load runs inside the lock, so other
        /// users of syncObj, including IncLoadTaskCount, block until it finishes.
        /// </summary>
        private void LoadAllCompromisedUsers()
        {
            lock (syncObj)
            {
                if (allCompromisedUsers == null)
                {
                    allCompromisedUsers = compromisedUserLoader.Load(cancelEvent);
                }
            }
        }

        /// <summary>
        /// Accounts for two of Reload's seven units. With monitoring disabled, both are released at
        /// once; otherwise each call to LoadRejectionReasonTypeSpecificPasswordStatus releases one.
        /// </summary>
        private void LoadCompromisedPasswordsStatus(
            GarsaviaForAdCompositeSettings settings, 
            IAdAccessIssueStatusReporter ldapObjectSkipper)
        {
            SetWaitCursor(true);

            ViewContext.LabelCompromisedPasswordsStatusHeader.Text = @"Checking for compromised accounts...";
            ViewContext.LabelOutOfPolicyPasswordsStatusHeader.Text = @"Checking for out-of-policy accounts...";

            // Refreshes effectivePolicies on the UI thread before the background task reads it.
            ApplyUpdatedListOfPolicies(settings.SharedSettings);

            TaskFactory.Run(() =>
            {
                var compromisedAccounts = new List<Tuple<IActiveDirectoryUserCompromiseInfo, GarsaviaForAdSharedSettingsV5.MonitoringPolicy>>();
                var outOfPolicyAccounts = new List<Tuple<IActiveDirectoryUserCompromiseInfo, GarsaviaForAdSharedSettingsV5.MonitoringPolicy>>();

                // True when at least one enabled policy has password monitoring switched on. With
                // none, both widgets show the not-enabled message.
                var passwordMonitoringEnabled = effectivePolicies.FirstOrDefault(x => x.PasswordMonitoring.MonitoringEnabled) != null;
                if (passwordMonitoringEnabled)
                {
                    LoadAllCompromisedUsers();

                    // Only uncommon-password alerts are split here. Exposed-dataset alerts go to
                    // the credentials widget.
                    var compromisedUsers = allCompromisedUsers
                        .Where(x => x.CompromiseData?.CompromiseType == CompromiseAlertType.UncommonPassword)
                        .ToArray();

                    foreach (var account in compromisedUsers)
                    {
                        // Checked before each account so termination stops the scan quickly. The
                        // accounts gathered so far are still kept.
                        if (cancelEvent.WaitOne(TimeSpan.Zero))
                        {
                            break;
                        }

                        // Policy IDs are matched without regard to case. An account whose policy
                        // is no longer enabled is skipped and appears in neither widget.
                        var policy = settings.SharedSettings.EnabledMonitoringPolicies.FirstOrDefault(x => string.Equals(x.Id, account.EffectivePolicyId, StringComparison.OrdinalIgnoreCase));
                        if (policy == null)
                        {
                            continue;
                        }

                        // CompromiseData is not null here, because the filter above kept only
                        // accounts whose compromise type matched.
                        if (account.CompromiseData.PasswordRejectionType == PasswordRejectionType.Compromised)
                        {
                            compromisedAccounts.Add(new Tuple<IActiveDirectoryUserCompromiseInfo, GarsaviaForAdSharedSettingsV5.MonitoringPolicy>(account, policy));
                        }
                        else if (account.CompromiseData.PasswordRejectionType == PasswordRejectionType.PolicyNoncompliant)
                        {
                            outOfPolicyAccounts.Add(new Tuple<IActiveDirectoryUserCompromiseInfo, GarsaviaForAdSharedSettingsV5.MonitoringPolicy>(account, policy));
                        }
                        else
                        {
                            // This is not to be expected, but theoretically it is possible for PasswordRejectionType to be "None" - this method is
                            // only supposed to be loading UncommonPassword alerts, so if we see "None" here just ignore it.
                        }
                    }
                }
                else
                {
                    // This branch sets control properties on the UI thread through InvokeAsync.
                    ViewContext?.InvokeAsync(() =>
                    {
                        ViewContext.PanelCompromisedPasswordsStatusBar.BackColor = Colors.Controls.Background;
                        ViewContext.LabelCompromisedPasswordsStatusHeader.Text = @"Password Monitoring is NOT ENABLED on any policy";

                        ViewContext.PanelOutOfPolicyPasswordsStatusBar.BackColor = Colors.Controls.Background;
                        ViewContext.LabelOutOfPolicyPasswordsStatusHeader.Text = @"Password Monitoring is NOT ENABLED on any policy";
                    });

                    // Releases both password widget units at once, because the two per-type
                    // loaders below are not called on this path.
                    IncLoadTaskCount(-2);

                    return;
                }

                // Termination here leaves both widgets unfilled and their two units unreleased, so
                // the refresh timer is not restarted.
                if (cancelEvent.WaitOne(TimeSpan.Zero))
                {
                    return;
                }

                // Both calls take the full match lists. Each starts its own background task and
                // releases one unit when its UI update runs.
                LoadRejectionReasonTypeSpecificPasswordStatus(
                    PasswordRejectionType.Compromised,
                    compromisedAccounts,
                    ViewContext.PanelCompromisedPasswordsStatusBar,
                    ViewContext.LabelCompromisedPasswordsStatusHeader,
                    ViewContext.LabelCompromisedPasswordsStatusBody,
                    ViewContext.LinkLabelCompromisedPasswordsStatusSeeMore);

                LoadRejectionReasonTypeSpecificPasswordStatus(
                    PasswordRejectionType.PolicyNoncompliant,
                    outOfPolicyAccounts,
                    ViewContext.PanelOutOfPolicyPasswordsStatusBar,
                    ViewContext.LabelOutOfPolicyPasswordsStatusHeader,
                    ViewContext.LabelOutOfPolicyPasswordsStatusBody,
                    ViewContext.LinkLabelOutOfPolicyPasswordsStatusSeeMore);
            });
        }

        /// <summary>
        /// The control arguments let one method fill either the compromised or the out-of-policy
        /// widget. Its background task only checks cancellation and then queues the UI update.
        /// </summary>
        private void LoadRejectionReasonTypeSpecificPasswordStatus(
            PasswordRejectionType rejectionType,
            List<Tuple<IActiveDirectoryUserCompromiseInfo, GarsaviaForAdSharedSettingsV5.MonitoringPolicy>> accounts, 
            IControl panelStatusBar,
            IControl labelStatusHeader,
            IControl labelStatusBody, 
            IControl linkLabelSeeMore)
        {
            TaskFactory.Run(() =>
            {
                if (cancelEvent.WaitOne(TimeSpan.Zero))
                {
                    return;
                }

                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);

                    // An empty list means no matches for this rejection type, and the bar shows
                    // success rather than error.
                    var any = accounts.Any();
                    if (any)
                    {
                        var compromiseCount = accounts.Count;
                        // Only the first eight names are shown, but the header and the See More
                        // check use the full count. With 11 accounts the header reads "11 users
                        // have compromised passwords" and the link is visible.
                        var reducedCollection = accounts.Take(MaxNumberOfCompromisedUsersInWidget);
                        panelStatusBar.BackColor = Colors.Error;
                        if (compromiseCount == 1)
                        {
                            // The singular wording needs its own article. One out-of-policy
                            // account gives "1 user has an out-of-policy password".
                            var rejectionCommentPart = rejectionType == PasswordRejectionType.Compromised ? "a compromised" : "an out-of-policy";
                            labelStatusHeader.Text = @"1 user has " + rejectionCommentPart + @" password";
                        }
                        else
                        {
                            var rejectionCommentPart = rejectionType == PasswordRejectionType.Compromised ? "compromised" : "out-of-policy";
                            labelStatusHeader.Text = $@"{compromiseCount} users have {rejectionCommentPart} passwords";
                        }

                        labelStatusBody.Visible = true;
                        // Names are shown uppercased, one per line, in the order the loader
                        // returned them.
                        labelStatusBody.Text = string.Join(Environment.NewLine, reducedCollection.Select(x => x.Item1.Username.ToUpper()));
                        linkLabelSeeMore.Visible = compromiseCount > MaxNumberOfCompromisedUsersInWidget;
                    }
                    else
                    {
                        panelStatusBar.BackColor = Colors.Success;
                        var rejectionCommentPart = rejectionType == PasswordRejectionType.Compromised ? "compromised" : "out-of-policy";
                        labelStatusHeader.Text = @"No users have " + rejectionCommentPart + @" passwords";
                    }

                    // Runs only inside the queued UI update. If the view is gone, this unit is
                    // never released.
                    IncLoadTaskCount(-1);
                });
            });
        }

        /// <summary>
        /// Accounts for one of Reload's seven units. A plan without the compromised-credentials
        /// feature hides the panel and releases its unit without any loading.
        /// </summary>
        private void LoadCompromisedCredentialsStatus(GarsaviaForAdCompositeSettings settings)
        {
            if (!LicenseManager.Plan.EnabledFeatures.Contains(AdFeatureTypes.CompromisedCredentials))
            {
                ViewContext.PanelCompromisedCredentials.Visible = false;
                IncLoadTaskCount(-1);
                return;
            }

            SetWaitCursor(true);

            ViewContext.PanelCompromisedCredentials.Visible = true;

            ViewContext.LabelCompromisedCredentialsStatusHeader.Text = @"Checking for compromised accounts...";

            ApplyUpdatedListOfPolicies(settings.SharedSettings);

            TaskFactory.Run(() =>
            {
                var totalCompromisedUserCount = 0;
                var compromisedUsers = new List<Tuple<IActiveDirectoryUserCompromiseInfo, GarsaviaForAdSharedSettingsV5.MonitoringPolicy>>();

                // Read from effectivePolicies on the background thread, while the UI update below
                // checks the settings' enabled policies again to choose its message.
                var credentialMonitoringEnabled = effectivePolicies.FirstOrDefault(x => x.CredentialMonitoring.MonitoringEnabled) != null;
                if (credentialMonitoringEnabled)
                {
                    LoadAllCompromisedUsers();

                    // Only exposed-dataset alerts are counted here. Uncommon-password alerts
                    // belong to the password widgets.
                    var allExposedStuffUsers = allCompromisedUsers
                        .Where(x => x.CompromiseData?.CompromiseType == CompromiseAlertType.ExposedDataset)
                        .ToArray();

                    // The total is taken before the list is cut to eight, so the header and See
                    // More link reflect every exposed user. With 12, the header reads "12 users
                    // have compromised credentials" and the link is visible.
                    totalCompromisedUserCount = allExposedStuffUsers.Length;

                    // The cut happens before policy matching, so fewer than eight names can show
                    // if some of the first eight have no enabled policy.
                    allExposedStuffUsers = allExposedStuffUsers
                        .Take(MaxNumberOfCompromisedUsersInWidget)
                        .ToArray();

                    foreach (var account in allExposedStuffUsers)
                    {
                        if (cancelEvent.WaitOne(TimeSpan.Zero))
                        {
                            break;
                        }

                        // Same case-insensitive ID match as the password widgets. Accounts without
                        // a matching enabled policy are left out of the names list but still
                        // counted in the total.
                        var policy = settings.SharedSettings.EnabledMonitoringPolicies.FirstOrDefault(x => string.Equals(x.Id, account.EffectivePolicyId, StringComparison.OrdinalIgnoreCase));
                        if (policy != null)
                        {
                            compromisedUsers.Add(new Tuple<IActiveDirectoryUserCompromiseInfo, GarsaviaForAdSharedSettingsV5.MonitoringPolicy>(account, policy));
                        }
                    }
                }

                // Termination here skips the UI update, so this widget's unit is not released.
                if (cancelEvent.WaitOne(TimeSpan.Zero))
                {
                    return;
                }

                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);

                    // Decides between the not-enabled message and a result. Within the result, the
                    // error or success colour depends on whether any names were matched, not on
                    // the total count.
                    var credentialMonitoringIsEnabled = settings.SharedSettings.EnabledMonitoringPolicies.FirstOrDefault(x => x.CredentialMonitoring.MonitoringEnabled) != null;
                    if (credentialMonitoringIsEnabled)
                    {
                        var any = compromisedUsers.Any();
                        if (any)
                        {
                            ViewContext.PanelCompromisedCredentialsStatusBar.BackColor = Colors.Error;
                            if (totalCompromisedUserCount == 1)
                            {
                                ViewContext.LabelCompromisedCredentialsStatusHeader.Text = @"1 user has compromised credentials";
                            }
                            else
                            {
                                ViewContext.LabelCompromisedCredentialsStatusHeader.Text = $@"{totalCompromisedUserCount} users have compromised credentials";
                            }

                            ViewContext.LabelCompromisedCredentialsStatusBody.Visible = true;
                            ViewContext.LabelCompromisedCredentialsStatusBody.Text = string.Join(Environment.NewLine, compromisedUsers.Select(x => x.Item1.Username.ToUpper()));
                            ViewContext.LinkLabelCompromisedCredentialsStatusSeeMore.Visible = totalCompromisedUserCount > MaxNumberOfCompromisedUsersInWidget;
                        }
                        else
                        {
                            ViewContext.PanelCompromisedCredentialsStatusBar.BackColor = Colors.Success;
                            ViewContext.LabelCompromisedCredentialsStatusHeader.Text = @"No users have compromised credentials";
                        }
                    }
                    else
                    {
                        ViewContext.PanelCompromisedCredentialsStatusBar.BackColor = Colors.Controls.Background;
                        ViewContext.LabelCompromisedCredentialsStatusHeader.Text = @"User Credentials Monitoring is NOT ENABLED on any policy";
                    }

                    IncLoadTaskCount(-1);
                });
            });
        }

        /// <summary>
        /// Accounts for one of Reload's seven units. A blank or whitespace-only key is reported as
        /// missing at once, without a validation call.
        /// </summary>
        private void LoadLicenseStatus(GarsaviaForAdCompositeSettings settings)
        {
            if (string.IsNullOrWhiteSpace(settings.SharedSettings.ApiKey))
            {
                ViewContext.PanelLicenseStatus.BackColor = Colors.Error;
                ViewContext.LabelLicenseStatus.Text = @"Product Key is MISSING";
                ViewContext.LinkLabelEnterProductKey.Visible = true;
                ViewContext.LabelCurrentSubscriptionPlanName.Text = @"UNKNOWN";
                ViewContext.LabelLicenseAvailableCount.Text = @"UNKNOWN";

                IncLoadTaskCount(-1);

                return;
            }

            SetWaitCursor(true);

            ViewContext.LabelCurrentSubscriptionPlanName.Text = "";
            ViewContext.LabelLicenseStatus.Text = @"Validating Product Key...";

            TaskFactory.Run(() =>
            {
                // Validation runs off the UI thread. Its result is read only inside the queued UI
                // update.
                var validationResult = subscriptionValidator.Validate(settings.SharedSettings.ApiKey);

                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);

                    ViewContext.LabelLicenseStatus.Text = @"Product Key is PRESENT";
                    ViewContext.LabelLicenseStatusDetails.Visible = true;

                    if (validationResult.IsValid)
                    {
                        // Delegate data is read on the UI thread. If it, or its user counts, is
                        // null, the used count is 0, which the license manager then compares
                        // against the limit.
                        var currentDelegate = SettingsProvider.LoadCurrentDelegateData();
                        var policyUserCount = currentDelegate?.UserCounts?.PolicyUserCount ?? 0;

                        ViewContext.LabelLicenseStatusDetails.Text = @"Product Key is VALID";
                        ViewContext.LabelCurrentSubscriptionPlanName.Text = LicenseManager.Plan.PlanName ?? "UNKNOWN";
                        var todaysOveragesText = string.Empty;
                        
                        // When the count exceeds the limit, the overage label depends on the plan:
                        // with license enforcement it reads "unprotected" and the
                        // not-all-protected warning is shown; without it, it reads "unlicensed".
                        if (LicenseManager.ExceedsAvailableLicenseCount(policyUserCount))
                        {
                            string errorText;
                            if (LicenseManager.Plan.EnableLicenseEnforcement)
                            {
                                errorText = "unprotected";
                                ViewContext.LabelNotAllUsersProtected.Visible = true;
                            }
                            else
                            {
                                errorText = "unlicensed";
                                ViewContext.LabelNotAllUsersProtected.Visible = false;
                            }
                            
                            // N0 formats with the current culture's group separator and no
                            // decimals. With 1250 users and an overage of 250, the label becomes
                            // "1,250 / <available text>  (250 unprotected)".
                            todaysOveragesText = $@"  ({LicenseManager.GetSubscriptionAvailableLicenseCountOverage(policyUserCount):N0} {errorText})";
                            ViewContext.PanelLicenseStatus.BackColor = Colors.Error;
                            ViewContext.LabelLicenseAvailableCount.ForeColor = Colors.Error;

                            // Chooses which of the two insufficient-license messages is visible.
                            // Exactly one of them is shown whenever the count is exceeded.
                            var isE1 = LicenseManager.Plan.PlanType == AdPlanTypes.GarsaviaDelegateForAdEnterpriseNative; 

                            ViewContext.PanelInsufficientLicenseCount.Visible = true;
                            ViewContext.LabelInsufficientLicenseMessageEnterprise.Visible = isE1;
                            ViewContext.LabelInsufficientLicenseMessageECommerce.Visible = !isE1;
                        }
                        else
                        {
                            // Resets every over-limit indicator, because a previous reload may
                            // have turned them on.
                            ViewContext.PanelLicenseStatus.BackColor = Colors.Success;
                            ViewContext.LabelLicenseAvailableCount.ForeColor = SystemColors.ControlText;
                            ViewContext.PanelInsufficientLicenseCount.Visible = false;
                            ViewContext.LabelInsufficientLicenseMessageEnterprise.Visible = false;
                            ViewContext.LabelInsufficientLicenseMessageECommerce.Visible = false;
                            ViewContext.LabelNotAllUsersProtected.Visible = false;
                        }

                        // Built on both the over and under paths. The overage text is empty unless
                        // the limit was exceeded.
                        ViewContext.LabelLicenseAvailableCount.Text = $@"{policyUserCount:N0} / {LicenseManager.SubscriptionAvailableLicenseCountText}{todaysOveragesText}";
                    }
                    else
                    {
                        ViewContext.PanelLicenseStatus.BackColor = Colors.Error;
                        ViewContext.PanelInsufficientLicenseCount.Visible = false;
                        ViewContext.LinkLabelEnterProductKey.Visible = true;
                        // The validator's messages explain why the key failed, and the product-key
                        // link is shown so it can be entered again.
                        ViewContext.LabelLicenseStatusDetails.Text = validationResult.AllMessageText;
                        ViewContext.LabelCurrentSubscriptionPlanName.Text = @"Unknown";
                        ViewContext.LabelLicenseAvailableCount.Text = @"Unknown";
                    }

                    IncLoadTaskCount(-1);
                });
            });
        }

        /// <summary>
        /// True if any enabled policy lists at least one user, group or container. A policy with
        /// all three lists empty counts as monitoring nothing.
        /// </summary>
        private bool HasMonitoredEntity(GarsaviaForAdCompositeSettings settings)
        {
            ApplyUpdatedListOfPolicies(settings.SharedSettings);
            return effectivePolicies.SelectMany(x => x.MonitoredUsers.Users).Any()
                   || effectivePolicies.SelectMany(x => x.MonitoredUsers.Groups).Any()
                   || effectivePolicies.SelectMany(x => x.MonitoredUsers.ContainersOUs).Any();
        }

        /// <summary>
        /// Accounts for one of Reload's seven units and releases it on each of its five exits. It
        /// runs on the UI thread, so the server-health read and policy checks happen there.
        /// </summary>
        private void LoadMonitoringStatus(GarsaviaForAdCompositeSettings settings)
        {
            ViewContext.LinkLabelSeeMore.Visible = false;
            if (!HasMonitoredEntity(settings))
            {
                ViewContext.PanelMonitoringStatus.BackColor = Colors.Error;
                ViewContext.LabelMonitoringStatus.Text = @"Monitoring is DISABLED";
                ViewContext.LinkLabelClickToSetup.Visible = true;
                IncLoadTaskCount(-1);
                return;
            }

            // Server problems take priority over the list of monitored entities; when any exist,
            // the details label shows only the problem message.
            if (AnyServerHasError())
            {
                ViewContext.PanelMonitoringStatus.BackColor = Colors.Error;
                ViewContext.LabelMonitoringStatus.Text = @"Monitoring is ENABLED";
                ViewContext.LabelMonitoringStatusDetails.Visible = true;
                ViewContext.LabelMonitoringStatusDetails.Text = @"At least one domain controller is reporting a problem.";
                EnableMonitoringSeeMoreLabelForSystemHealth();
            }
            else
            {
                ViewContext.PanelMonitoringStatus.BackColor = Colors.Success;
                ViewContext.LabelMonitoringStatus.Text = @"Monitoring is ENABLED";
                ViewContext.LabelMonitoringStatusDetails.Visible = true;

                // Counts lines across all three categories together. It is increased after a line
                // is added, so the sixth entry is written and then triggers See More.
                var monitoringDetailsCount = 0;
                ViewContext.LabelMonitoringStatusDetails.Text = "Password checks enforced in " + SettingsProvider.CurrentDomainDnsName + " for the following:\n";
                ApplyUpdatedListOfPolicies(settings.SharedSettings);

                // Duplicate display names are collapsed within each category, but not across
                // users, groups and containers.
                foreach (var monitoredUser in effectivePolicies.SelectMany(x => x.MonitoredUsers.Users).Select(x => x.DisplayName).Distinct())
                {
                    ViewContext.LabelMonitoringStatusDetails.Text += $"\n  User: {monitoredUser}";
                    monitoringDetailsCount++;
                    // Greater than five means six entries are shown before stopping. With 3 users
                    // and 4 groups, the list shows all 3 users and 3 groups, then the See More
                    // link.
                    if (monitoringDetailsCount > 5)
                    {
                        EnableMonitoringSeeMoreLabelForMonitoredEntities();
                        IncLoadTaskCount(-1);
                        return;
                    }
                }
                foreach (var monitoredGroup in effectivePolicies.SelectMany(x => x.MonitoredUsers.Groups).Select(x => x.DisplayName).Distinct())
                {
                    ViewContext.LabelMonitoringStatusDetails.Text += $"\n  Group: {monitoredGroup}";
                    monitoringDetailsCount++;
                    if (monitoringDetailsCount > 5)
                    {
                        EnableMonitoringSeeMoreLabelForMonitoredEntities();
                        IncLoadTaskCount(-1);
                        return;
                    }
                }
                foreach (var monitoredContainer in effectivePolicies.SelectMany(x => x.MonitoredUsers.ContainersOUs).Select(x => x.DisplayName).Distinct())
                {
                    ViewContext.LabelMonitoringStatusDetails.Text += $"\n  Container: {monitoredContainer}";
                    monitoringDetailsCount++;
                    if (monitoringDetailsCount > 5)
                    {
                        EnableMonitoringSeeMoreLabelForMonitoredEntities();
                        IncLoadTaskCount(-1);
                        return;
                    }
                }
            }

            IncLoadTaskCount(-1);
        }

        /// <summary>
        /// A server counts as failing if its heartbeat is stale, it has open health issues, or it
        /// has reported errors. Only one failing server is needed.
        /// </summary>
        private bool AnyServerHasError()
        {
            var now = dateTimeProvider.UtcNow;
            var isOverLicenseLimit = LicenseManager.IsLastKnownPolicyUserCountOverLicenseCount();
            var allServerHealth = serverHealthReader.Read();
            // The first predicate passes the server's machine ID and each alert to the dismissal
            // service. The second matches alerts carrying one specific problem code, and only
            // while the last known policy user count is not over the license count. How these two
            // predicates combine is decided by HasReportedErrors.
            var errorExists = allServerHealth.Values.Any(
                x => ServerOffline(x, now) || x.Data.HasOpenHealthIssues()
                     || x.Data.HasReportedErrors(
                         y => alertDismissal.IsAlertDismissed(x.Server.MachineId, y),
                         item => item.AlertTracking?.OriginalError?.ProblemCode == "B1C3000E-2365-4A5B-98ED-A591E8ED0E30" && !isOverLicenseLimit));

            return errorExists;
        }

        /// <summary>
        /// Only the yes/no result is used; the value returned through the out parameter is
        /// discarded.
        /// </summary>
        private bool ServerOffline(GarsaviaAdServiceHealth healthData, DateTime now)
        {
            double unused;
            return Utilities.IsServerOffline(now, healthData.Server.LastHeartbeatUtc, out unused);
        }

        private void EnableMonitoringSeeMoreLabelForSystemHealth()
        {
            ViewContext.LinkLabelSeeMore.Text = @"See Problems";
            ViewContext.LinkLabelSeeMore.Visible = true;
            // The view uses this target name to decide where the link leads. The
            // monitored-entities variant below sets a different target with the same link control.
            ViewContext.LinkLabelSeeMoreTarget = "SystemHealth";
        }

        private void EnableMonitoringSeeMoreLabelForMonitoredEntities()
        {
            ViewContext.LinkLabelSeeMore.Text = @"See More";
            ViewContext.LinkLabelSeeMore.Visible = true;
            ViewContext.LinkLabelSeeMoreTarget = "MonitoringPolicies";
        }

        /// <summary>
        /// Accounts for one of Reload's seven units and releases it whether or not NIST compliance
        /// is selected. Compliance means the built text is empty or whitespace only.
        /// </summary>
        private void LoadNistComplianceStatus(GarsaviaForAdCompositeSettings settings)
        {
            if (settings.SharedSettings.General.NistComplianceSelected)
            {
                ViewContext.PanelNistStatus.Visible = true;

                var nonComplianceText = BuildNistNonComplianceText(settings.SharedSettings);

                var compliant = string.IsNullOrWhiteSpace(nonComplianceText);
                if (!compliant)
                {
                    ViewContext.PanelNistStatusBar.BackColor = Colors.Error;
                    ViewContext.LabelNistStatusHeader.Text = @"You ARE NOT NIST Compliant";
                    ViewContext.RichTextBoxNistStatusBody.Visible = true;
                    ViewContext.RichTextBoxNistStatusBody.Text = nonComplianceText;
                }
                else
                {
                    ViewContext.PanelNistStatusBar.BackColor = Colors.Success;
                    ViewContext.LabelNistStatusHeader.Text = @"You ARE NIST Compliant";
                    ViewContext.RichTextBoxNistStatusBody.Visible = false;
                }
            }
            else
            {
                ViewContext.PanelNistStatus.Visible = false;
            }

            IncLoadTaskCount(-1);
        }

        /// <summary>
        /// Adds one bullet line for each failing check: two global dictionary checks, then each
        /// enabled policy's own bullets. An empty result means every check passed.
        /// </summary>
        private string BuildNistNonComplianceText(GarsaviaForAdSharedSettings settings)
        {
            var sb = new StringBuilder();

            if (!settings.CustomPasswordDictionary.Enabled)
            {
                sb.AppendLine(@"• Custom Password Dictionary is DISABLED");
            }

            if (!settings.CustomPasswordDictionary.DictionaryEntries.Any())
            {
                sb.AppendLine(@"• Add your company and product names to the Custom Password Dictionary");
            }

            // Refreshes effectivePolicies from these settings, so the per-policy checks use the
            // policies enabled now.
            ApplyUpdatedListOfPolicies(settings);
            foreach (var policy in effectivePolicies)
            {
                var policyInfo = BuildNistNonComplianceTextForPolicy(policy);
                if (!string.IsNullOrWhiteSpace(policyInfo))
                {
                    sb.AppendLine(policyInfo);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Each bullet names the policy so the same failure in several policies can be told apart.
        /// ExposedPasswordsOnly being on is what reports the reject-common option as disabled.
        /// </summary>
        private string BuildNistNonComplianceTextForPolicy(GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy)
        {
            var sb = new StringBuilder();

            if (policy.PasswordPolicy.ExposedPasswordsOnly)
            {
                sb.AppendLine(@"• Reject common passwords option is DISABLED ("+ policy.Name + ")");
            }

            if (!policy.PasswordPolicy.FuzzyPasswordMatching)
            {
                sb.AppendLine(@"• Use fuzzy password matching is DISABLED (" + policy.Name + ")");
            }

            if (!policy.PasswordPolicy.EnforceOnPasswordChange)
            {
                sb.AppendLine(@"• Password change screening is DISABLED (" + policy.Name + ")");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reads the counter under the same lock IncLoadTaskCount writes it with. Reload uses this
        /// to refuse overlapping loads.
        /// </summary>
        private bool IsLoading()
        {
            lock (syncObj)
            {
                return loadTaskCount > 0;
            }
        }

        /// <summary>
        /// Negative values release units. The counter is clamped at zero, so extra releases cannot
        /// drive it below zero and block a later reload.
        /// </summary>
        private void IncLoadTaskCount(int by)
        {
            int loadTaskCountCopy;
            lock (syncObj)
            {
                loadTaskCount += by;
                if (loadTaskCount < 0)
                {
                    loadTaskCount = 0;
                }

                // The value is copied inside the lock so the check below uses a stable number
                // without holding the lock during the view call.
                loadTaskCountCopy = loadTaskCount;
            }

            // Only the call that brings the counter to zero restarts the timer. The restart is
            // queued on the UI thread, and only if auto-refresh is on at that moment.
            if (loadTaskCountCopy == 0)
            {
                if (AutoRefresh)
                {
                    ViewContext.InvokeAsync(() => ViewContext.TimerRefreshEnabled = true);
                }
            }
        }

        /// <summary>
        /// Builds a new list from the enabled policies on each call.
        /// </summary>
        private void ApplyUpdatedListOfPolicies(GarsaviaForAdSharedSettings settings)
        {
            effectivePolicies = settings.EnabledMonitoringPolicies.ToList();
        }

        #endregion

    }

}
