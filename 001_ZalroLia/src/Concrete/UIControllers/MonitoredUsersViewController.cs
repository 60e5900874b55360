/*
 * Drives the monitored-users report page by answering the view's virtual grid row by row from a
 * paged user cache. It reacts to sort clicks, filter changes, cache rebuilds and CSV export by
 * reconfiguring that cache and refreshing the grid. UpdateDisplayData is the hub: every sort,
 * filter or data change pushes the current sort and filter into the page cache, invalidates it and
 * resets the grid's row count, initializing data access on first use. One lock object guards the
 * page cache, the loaded settings, the cache timestamps and the update-event subscription, because
 * the cacher's update handler and the export task reach them from other threads. Reload loads
 * settings and subscribes to cache updates before fresh data arrives, and PageClosing removes that
 * subscription.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Concrete.UIControllers
{
    public class MonitoredUsersViewController : BasePageController<IMonitoredUsersView>, IMonitoredUsersViewController
    {
        /// <summary>
        /// Guards pageCache, settings, the last-update fields and the event subscription. Monitor
        /// locks are re-entrant, so UpdateDisplayData can call InitializeDataAccess while it
        /// already holds this lock.
        /// </summary>
        private readonly object syncObject = new object();

        /// <summary>
        /// Not readonly because Dispose clears it.
        /// </summary>
        private IUserReportDataCacher reportDataCacher;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly ICsvFileWriter<UserReportCsvRecordItem> csvWriter;
        private readonly ITooltipManager tooltipManager;
        private readonly IMachinePersistentSettings machinePersistentSettings;
        /// <summary>
        /// Created once from the factory in the constructor. It serves rows only after Init, which
        /// InitializeDataAccess calls with a page size.
        /// </summary>
        private IUserReportInfiniteScrollPageCache pageCache;
        private readonly Func<IGenericProgressDialog> progressDialogFactory;
        /// <summary>
        /// Column index and direction of the current sort. Sort toggles or replaces them, and
        /// UpdateDisplayData turns them into the page cache's sort dictionary.
        /// </summary>
        private int sortColumn;
        private bool sortAscending;
        private MonitoredUsersReportFilterType filterType;
        /// <summary>
        /// Shared settings loaded by Reload and InitializeDataAccess and passed to each user's
        /// status refresh in GetUser. It is null when TryLoadSettings returns null.
        /// </summary>
        private GarsaviaForAdSharedSettings settings;
        /// <summary>
        /// Build time of the report data, or DateTime.MinValue when the cacher has none, which
        /// makes the stale-data message show.
        /// </summary>
        private DateTime lastCacheUpdate;
        private bool lastCacheUpdateWasCompleted;
        /// <summary>
        /// Set only when InitializeDataAccess actually initializes the page cache. It stays false
        /// while the cacher is rebuilding, so each UpdateDisplayData retries the initialization.
        /// </summary>
        private bool didInitDatabase;

        public MonitoredUsersViewController(IMouseMover mouseMover, 
            ITaskFactory taskFactory, 
            IUserReportDataCacher reportDataCacher,
            IDateTimeProvider dateTimeProvider,
            ICompositeSettingsProvider settingsProvider, 
            ICsvFileWriter<UserReportCsvRecordItem> csvWriter, 
            ILoggerService loggerService, 
            IMessageBoxProvider messageBoxProvider, 
            ITooltipManager tooltipManager,
            IWaitService waitService,
            IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient,
            IMachinePersistentSettings machinePersistentSettings,
            Func<IUserReportInfiniteScrollPageCache> pageCacheFactory,
            Func<IGenericProgressDialog> progressDialogFactory) 
            : base(settingsProvider, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, loggerService)
        {
            this.reportDataCacher = reportDataCacher;
            this.dateTimeProvider = dateTimeProvider;
            this.csvWriter = csvWriter;
            this.tooltipManager = tooltipManager;
            this.machinePersistentSettings = machinePersistentSettings;
            pageCache = pageCacheFactory();
            this.progressDialogFactory = progressDialogFactory;
            // Defaults are sorted by username ascending and showing all monitored users.
            sortColumn = (int)AdUserGridColumnHeaders.Username;
            sortAscending = true;
            filterType = MonitoredUsersReportFilterType.AllMonitoredUsers;
        }

        public MonitoredUsersReportFilterType FilterType
        {
            get => filterType;
            // Setting the filter refreshes the grid at once through UpdateDisplayData, which
            // touches view controls.
            set
            {
                filterType = value;
                UpdateDisplayData();
            }
        }

        public void Reload()
        {
            SetWaitCursor(true);
            ViewContext.LabelMessage.Visible = false;
            ViewContext.UserGrid.Visible = true;

            // Export and filter stay disabled until UpdateDisplayData re-enables them, depending
            // on whether the cacher is rebuilding and whether any rows exist.
            ViewContext.ButtonExportToCsv.Enabled = false;
            ViewContext.FilterDrowDown.Enabled = false;
            UpdateDisplayData();

            TaskFactory.Run(() =>
            {
                // Settings load on the task, and only the wait-cursor reset is sent back to the
                // view through InvokeAsync.
                settings = TryLoadSettings(true)?.SharedSettings;

                lock (syncObject)
                {
                    // Removing the handler before adding it keeps repeated Reload calls from
                    // subscribing ReportDataUpdated more than once. A duplicate subscription would
                    // refresh the grid several times per update.
                    reportDataCacher.UnsubscribeFromUpdatedEvent(ReportDataUpdated);
                    reportDataCacher.SubscribeToUpdatedEvent(ReportDataUpdated);
                }

                // The null-conditional skips the cursor reset when the view is gone by the time
                // the task finishes.
                ViewContext?.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                });
            });
            
        }

        /// <summary>
        /// Stops cache-update notifications so a closed page is no longer refreshed. It pairs with
        /// the subscription made in Reload.
        /// </summary>
        public void PageClosing()
        {
            lock (syncObject)
            {
                reportDataCacher.UnsubscribeFromUpdatedEvent(ReportDataUpdated);
            }
        }

        public void UpdateCache()
        {
            // Nothing is rebuilt unless the user answers Yes.
            var result = MessageBoxProvider.Show(ViewContext, $"This operation may take several minutes to complete and could consume significant machine resources, depending on your hardware and the size and complexity of your Active Directory.  To avoid negatively impacting domain controller operations in busy environments, it is recommended that you run reports off peak hours or on a system other than a domain controller.\r\n\r\nDo you want to continue?", "Garsavia for Active Directory", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                // Starts the rebuild, then refreshes at once so the view shows the updating state.
                // One more refresh is queued on the UI thread 500 ms later; the sleep runs on a
                // pool thread, so the UI is not blocked.
                reportDataCacher.Update();
                UpdateDisplayData();
                var liveData = new Action(UpdateDisplayData);
                Task.Run(() =>
                {
                    Thread.Sleep(TimeSpan.FromMilliseconds(500));
                    ViewContext.InvokeAsync(liveData);
                });
            }
        }

        /// <summary>
        /// Returns the user for a grid row after refreshing its computed status with the current
        /// settings. Rows outside 0 to RowCount-1, or rows the page cache returns as null, yield a
        /// placeholder with empty names instead of null. The range check follows the grid's
        /// RowCount as last set by UpdateDisplayData.
        /// </summary>
        public ActiveDirectoryUser GetUser(int index)
        {
            lock (syncObject)
            {
                if (index >= 0 && index < ViewContext.RowCount)
                {
                    var user = pageCache.GetUser(index);
                    if(user != null)
                    {
                        user.RefreshStatus(dateTimeProvider, settings, machinePersistentSettings);
                        return user;
                    }
                }

                return new ActiveDirectoryUser
                {
                    Username = string.Empty,
                    FirstName = string.Empty,
                    LastName = string.Empty
                };
            }
        }

        /// <summary>
        /// Clicking the current sort column flips the direction, and any other column becomes the
        /// sort column in ascending order. For example, with column 2 ascending, clicking 2 gives
        /// descending, then clicking 4 gives column 4 ascending.
        /// </summary>
        public void Sort(int columnIndex)
        {

            if (columnIndex == sortColumn)
            {
                sortAscending = !sortAscending;
            }
            else
            {
                sortColumn = columnIndex;
                sortAscending = true;
            }

            UpdateDisplayData();
        }

        /// <summary>
        /// Writes each row of the current filtered and sorted view to filename while a modal
        /// progress dialog runs. The writing happens on a background task, and the dialog callback
        /// pumps messages until the task ends so the dialog can be cancelled. Exceptions escaping
        /// the dialog are logged and reported in a message box.
        /// </summary>
        public void ExportToCsv(string filename)
        {
            try
            {
                // Set from the dialog's Cancelled flag after each row. It is read both in the loop
                // and after the dialog closes, to choose the final message.
                var didCancel = false;
                using (var progress = progressDialogFactory())
                {
                    progress.ShowModal(ViewContext, "Export to CSV", () =>
                    {
                        // Controls that change the data or start another export are disabled for
                        // the duration. The finally block re-enables them even when the write
                        // throws.
                        ViewContext.ButtonExportToCsv.Enabled = false;
                        ViewContext.ButtonUpdateData.Enabled = false;
                        ViewContext.FilterDrowDown.Enabled = false;

                        try
                        {
                            var task = TaskFactory.Run(() =>
                            {
                                // Header mappings tie each record property to its column position
                                // and header text before any row is written.
                                csvWriter.HeaderMap.Map(x => x.NativeGuid, (int)UserReportCsvRecordItem.CsvColumns.AccountId,
                                    "Account ID");

                                csvWriter.HeaderMap.Map(x => x.Username, (int)UserReportCsvRecordItem.CsvColumns.Username,
                                    "Username");
                                csvWriter.HeaderMap.Map(x => x.LastName, (int)UserReportCsvRecordItem.CsvColumns.LastName,
                                    "Last Name");
                                csvWriter.HeaderMap.Map(x => x.FirstName,
                                    (int)UserReportCsvRecordItem.CsvColumns.FirstName, "First Name");
                                csvWriter.HeaderMap.Map(x => x.EffectivePolicy,
                                    (int)UserReportCsvRecordItem.CsvColumns.Policy,
                                    "Policy");

                                csvWriter.HeaderMap.Map(x => x.PasswordMonitoringStatus,
                                    (int)UserReportCsvRecordItem.CsvColumns.PasswordMonitoringStatus,
                                    "User Password Monitoring Status");
                                csvWriter.HeaderMap.Map(x => x.PasswordMonitoringDetail,
                                    (int)UserReportCsvRecordItem.CsvColumns.PasswordMonitoringDetail,
                                    "User Password Monitoring Details");
                                csvWriter.HeaderMap.Map(x => x.CredentialMonitoringStatus,
                                    (int)UserReportCsvRecordItem.CsvColumns.CredentialMonitoringStatus,
                                    "User Credentials Monitoring Status");
                                csvWriter.HeaderMap.Map(x => x.CredentialMonitoringDetail,
                                    (int)UserReportCsvRecordItem.CsvColumns.CredentialMonitoringDetail,
                                    "User Credentials Monitoring Details");

                                csvWriter.HeaderMap.Map(x => x.IsAccountDisabled,
                                    (int)UserReportCsvRecordItem.CsvColumns.IsAccountDisabled,
                                    "Account Disabled");
                                csvWriter.HeaderMap.Map(x => x.IsAccountCompromised,
                                    (int)UserReportCsvRecordItem.CsvColumns.IsAccountCompromised,
                                    "Account Compromised (Boolean)");
                                csvWriter.HeaderMap.Map(x => x.CompromiseStatus,
                                    (int)UserReportCsvRecordItem.CsvColumns.CompromiseStatus,
                                    "Is Account Compromised (Text)");

                                // The count is read once before writing. Each row is then fetched
                                // through GetUser, which takes the lock and refreshes the user's
                                // status.
                                var count = pageCache.TotalUserCount;
                                csvWriter.Write(filename, writeAction =>
                                {
                                    for (int i = 0; i < count; i++)
                                    {
                                        var user = GetUser(i);
                                        if (user != null)
                                        {
                                            writeAction(UserReportCsvRecordItem.CreateFromActiveDirectoryUser(user));

                                            // Progress updates go through progress.Invoke because
                                            // this loop runs on a task. After the third of 120
                                            // rows, the label reads "3 of 120" followed by the
                                            // username.
                                            progress.Invoke(() =>
                                            {
                                                progress.SetProgress(i + 1, count,
                                                    $"{i + 1} of {count} {user.Username}");
                                                didCancel = progress.Cancelled;
                                            });

                                            // Cancellation takes effect only after the current row
                                            // has been written.
                                            if (didCancel)
                                                return;
                                        }
                                    }
                                });
                            });

                            // This callback waits on the UI thread, so it polls every 250 ms and
                            // calls Application.DoEvents to keep the message loop running.
                            while (!task.WaitFor(TimeSpan.FromMilliseconds(250)))
                                Application.DoEvents();

                            progress.Close();
                        }
                        finally
                        {
                            ViewContext.FilterDrowDown.Enabled = true;
                            ViewContext.ButtonExportToCsv.Enabled = true;
                            ViewContext.ButtonUpdateData.Enabled = true;
                        }
                    });
                    
                }
                
                // Reached only when no exception escaped the dialog. didCancel selects between the
                // saved and cancelled messages.
                if (!didCancel)
                    MessageBoxProvider.Show(ViewContext, "The CSV file was successfully saved.", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBoxProvider.Show(ViewContext, "The CSV export was cancelled.", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                LoggerService.Error(ex, $"Failed to export user report to CSV file: {ex.Message}");
                MessageBoxProvider.Show(ViewContext, "An error occurred saving the CSV file. See the Garsavia for Active Directory logs for further details.", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Suggested CSV file name for the current filter. Any filter value not listed falls back
        /// to a generic name.
        /// </summary>
        public string GetDefaultReportFilename()
        {
            switch (FilterType)
            {
                case MonitoredUsersReportFilterType.AllMonitoredUsers:
                    return "MonitoredUsersReport.csv";
                case MonitoredUsersReportFilterType.UsersWithoutCachedCredentials:
                    return "UsersWithoutCachedCredentialsReport.csv";
                case MonitoredUsersReportFilterType.UsersWithCompromisedPasswords:
                    return "CompromisedPasswordAccountsReport.csv";
                case MonitoredUsersReportFilterType.UsersWithCompromisedCredentials:
                    return "CompromisedCredentialsAccountsReport.csv";
                default:
                    return "UsersReport.csv";
            }
        }

        /// <summary>
        /// Returns without doing anything while the cacher is rebuilding. This leaves
        /// didInitDatabase false, so a later UpdateDisplayData retries.
        /// </summary>
        public void InitializeDataAccess()
        {
            if (reportDataCacher.IsUpdatingCache)
                return;

            lock (syncObject)
            {
                // Each page holds twice the visible row count. With 25 visible rows, pages hold 50
                // rows, and the cache's two pages cover 100 rows.
                pageCache.Init(ViewContext.VisibleRowCount * 2);
                settings = TryLoadSettings(true)?.SharedSettings;
                // A cacher with no build time maps to DateTime.MinValue, so the data then always
                // counts as stale.
                lastCacheUpdate = reportDataCacher.LastBuildTimestamp ?? DateTime.MinValue;
                lastCacheUpdateWasCompleted = reportDataCacher.DidComplete;
                didInitDatabase = true;
            }
        }

        public void InitializeTooltips()
        {
            tooltipManager.Initialize(ViewContext.AsUserControl);
        }

        /// <summary>
        /// Disposes the manager as well as de-initializing it.
        /// </summary>
        public void DeinitializeTooltips()
        {
            tooltipManager.DeInitialize();
            tooltipManager.Dispose();
        }

        /// <summary>
        /// Picks the tooltip text from whether password monitoring is enabled for the user and
        /// whether the monitoring data holds a password. Enabled without a password is the Limited
        /// case, which uses fixed text. A tooltip is registered on the grid and shown only when the
        /// details text is not blank.
        /// </summary>
        public void ShowPasswordMonitoringTooltip(ActiveDirectoryUser user)
        {
            string title, details;
            if (user.CppEnabled)
            {
                if(user.MonitoringData?.HasPassword == true)
                {
                    title = "User Password Monitoring Active for User";
                    details = user.PasswordMonitorStatusHintText;
                }
                else
                {
                    title = "User Password Monitoring Limited for User";
                    details = "Before we can begin fully monitoring this user's password for compromise, we'll need the user to change their password.  In the mean time, we will check the user's NTLM password hash for an exact match with compromised passwords.  Note that with this limited check, we cannot perform local dictionary, partial or fuzzy matches with the user's password.  Force a password change for users that show a User Password Monitoring state of Limited.";
                }
            }
            else
            {
                title = "User Password Monitoring Inactive for User";
                details = user.PasswordMonitorStatusHintText;
            }

            if (!string.IsNullOrWhiteSpace(details))
            {
                tooltipManager.RegisterTooltip(ViewContext.UserGrid.AsControl, title, ToolTipIcon.Info, details, false);
                tooltipManager.ShowTooltip(ViewContext.UserGrid.AsControl);
            }
        }

        /// <summary>
        /// Makes the same choice as the password tooltip but is driven by CmEnabled. Pending is the
        /// fixed-text case when no password is held.
        /// </summary>
        public void ShowCredentialMonitoringTooltip(ActiveDirectoryUser user)
        {
            string title, details;
            if (user.CmEnabled)
            {
                if (user.MonitoringData?.HasPassword == true)
                {
                    title = "User Credentials Monitoring Active for User";
                    details = user.CredentialMonitorStatusHintText;
                }
                else
                {
                    title = "User Credentials Monitoring Pending for User";
                    details = "Before we can begin monitoring this user's credentials for compromise, we'll need the user to change their password.  Force a password change for users that show a User Credentials Monitoring state of Pending.";
                }
            }
            else
            {
                title = "User Credentials Monitoring Inactive for User";
                details = user.CredentialMonitorStatusHintText;
            }

            if (!string.IsNullOrWhiteSpace(details))
            {
                tooltipManager.RegisterTooltip(ViewContext.UserGrid.AsControl, title, ToolTipIcon.Info, details, false);
                tooltipManager.ShowTooltip(ViewContext.UserGrid.AsControl);
            }
        }

        /// <summary>
        /// Hides the current tooltip and removes the grid registration made by the Show methods, so
        /// the next Show registers fresh text.
        /// </summary>
        public void HideLastShownTooltip()
        {
            tooltipManager.HideTooltip();
            tooltipManager.DeRegisterTooltip(ViewContext.UserGrid.AsControl);
        }

        /// <summary>
        /// Data counts as stale once 15 minutes have passed since the last build, measured with
        /// DateTime.Now. For example, a build at 10:00 checked at 10:20 gives 20 minutes, so the
        /// message shows; checked at 10:10 it does not.
        /// </summary>
        public void UpdateOutOfDateLabelVisibility()
        {
            ViewContext.ShowStaleDataMessage = (DateTime.Now - lastCacheUpdate).TotalMinutes >= 15;
        }

        /// <summary>
        /// Disposes the page cache and drops references to it and the cacher before the base class
        /// disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            pageCache.Dispose();
            pageCache = null;
            reportDataCacher = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handler for the cacher's update event, which does not touch view controls directly. It
        /// copies the new build time and completion flag under the lock, then queues
        /// UpdateDisplayData on the UI thread.
        /// </summary>
        private void ReportDataUpdated(object sender, EventArgs e)
        {
            lock (syncObject)
            {
                lastCacheUpdate = reportDataCacher.LastBuildTimestamp ?? DateTime.MinValue;
                lastCacheUpdateWasCompleted = reportDataCacher.DidComplete;
            }

            ViewContext.InvokeAsync(UpdateDisplayData);
        }   

        /// <summary>
        /// Applies sort and filter to the page cache, then refreshes the view in the finally block.
        /// This way grid state and buttons are reset even if building the sort or filter throws.
        /// </summary>
        private void UpdateDisplayData()
        {
            lock (syncObject)
            {
                try
                {
                    pageCache.SortColumns = ReportUtils.GetSortColumnDictForMonitoredUserReports(sortColumn, sortAscending);
                    pageCache.FilterBuildAction = ReportUtils.GetFilterConfigActionForMonitoredUserReports(FilterType);
                }
                finally
                {
                    ViewContext.CacheUpdating = reportDataCacher.IsUpdatingCache;
                    ViewContext.CacheIsComplete = lastCacheUpdateWasCompleted;
                    ViewContext.LastCacheUpdate = lastCacheUpdate;

                    // Dropping RowCount to zero before invalidating makes the grid discard rows
                    // from the old sort or filter. The real count is set after the cache has
                    // reloaded its first two pages.
                    ViewContext.RowCount = 0;
                    UpdateOutOfDateLabelVisibility();

                    if (!didInitDatabase)
                        InitializeDataAccess();

                    pageCache.Invalidate();
                    ViewContext.RowCount = pageCache.TotalUserCount;

                    ViewContext.UpdateColumnHeader(sortColumn, sortAscending);
                    // Export needs at least one row and an idle cacher, while updating and
                    // filtering need only an idle cacher.
                    ViewContext.ButtonExportToCsv.Enabled = !reportDataCacher.IsUpdatingCache && ViewContext.RowCount > 0;
                    ViewContext.ButtonUpdateData.Enabled = !reportDataCacher.IsUpdatingCache;
                    ViewContext.FilterDrowDown.Enabled = !reportDataCacher.IsUpdatingCache;
                }

            }
        }
    }
}
