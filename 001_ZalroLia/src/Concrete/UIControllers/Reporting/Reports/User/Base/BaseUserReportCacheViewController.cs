/*
 * Base controller for user report pages that show data from a locally built report cache and can
 * export it to CSV. Reload loads shared settings in the background and subscribes to the cache
 * builder's status event. Each status change runs ReportDataUpdated, which warns about accounts
 * whose NTLM hashes could not be read and then calls the subclass's UpdateDisplay. UpdateCache
 * starts a rebuild after the user confirms, and button, filter and label states follow the cache
 * state and the filtered row count. Subclasses supply the filter and sort context, the display
 * refresh, the CSV header map, record conversion and record writing.
 */
using System;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;
using ZalroLia.Abstract.ReportingSupport.Csv;
using ZalroLia.Concrete.UIControllers.Reporting.Reports.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.Csv;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Concrete.UIControllers.Reporting.Reports.User.Base
{
    /// <summary>
    /// TSqlGenerator answers the count queries for contexts of type TContext. TCsvRecord is the row
    /// type the CSV writer emits.
    /// </summary>
    public abstract class BaseUserReportCacheViewController<TContext, TSqlGenerator, TView, TCsvRecord>
        : BaseReportViewController<TView>, IBaseUserReportCacheViewController<TView>
        where TContext : UserReportContext
        where TSqlGenerator : class, IUserReportSqlHandlerBase<TContext>
        where TView : class, IBaseUserReportCacheView
        where TCsvRecord : UserReportCsvRecordItem
    {
        private const string CsvFilter = "CSV Files (*.csv)|*.csv";
        private const string CsvTitle = "Export User Report";
        private const string CsvDefaultExt = ".csv";

        protected readonly IMachinePersistentSettings MachinePersistentSettings;
        private readonly ISaveFileDialogProvider saveFileDialogProvider;
        private readonly Func<IGenericProgressDialog> progressDialogFactory;
        protected readonly TSqlGenerator SqlHandler;
        private readonly ICsvFileWriter<TCsvRecord> csvWriter;
        private readonly IUserReportDataCacheBuilder reportDataCacheBuilder;

        /// <summary>
        /// Starts empty and never becomes null, because the setter ignores null.
        /// </summary>
        private string usernameFilter;

        /// <summary>
        /// Shared settings. Null until Reload or a subclass loads them, and stays null if loading
        /// yields nothing. While null, UpdateControlStates disables export and update.
        /// </summary>
        protected GarsaviaForAdSharedSettings Settings;
        protected readonly IDateTimeProvider DateTimeProvider;
        protected readonly ITooltipManager TooltipManager;
        /// <summary>
        /// Shared with subclasses. Here it serialises subscribing to and unsubscribing from the
        /// cache builder's status event.
        /// </summary>
        protected readonly object SyncObject = new object();

        protected BaseUserReportCacheViewController(
            IMouseMover mouseMover,
            ITaskFactory taskFactory,
            IUserReportDataCacheBuilder reportDataCacheBuilder,
            IDateTimeProvider dateTimeProvider,
            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            ILoggerService loggerService,
            IMessageBoxProvider messageBoxProvider,
            IWaitService waitService,
            IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            IMachinePersistentSettings machinePersistentSettings,
            ISaveFileDialogProvider saveFileDialogProvider,
            Func<IGenericProgressDialog> progressDialogFactory,
            ICsvFileWriter<TCsvRecord> csvWriter,
            ITooltipManager tooltipManager,
            TSqlGenerator sqlHandler)
            : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
        {
            this.reportDataCacheBuilder = reportDataCacheBuilder;
            DateTimeProvider = dateTimeProvider;
            MachinePersistentSettings = machinePersistentSettings;
            this.saveFileDialogProvider = saveFileDialogProvider;
            this.progressDialogFactory = progressDialogFactory;
            this.csvWriter = csvWriter;
            TooltipManager = tooltipManager;
            SqlHandler = sqlHandler;
            usernameFilter = string.Empty;
        }

        public string UsernameFilter
        {
            get { return usernameFilter; }
            // Compares the raw new value with the stored trimmed value, ignoring case. So "ABC"
            // after "abc" is ignored, while " abc " counts as a change, is stored trimmed and
            // triggers one refresh. Only a change that passes this check calls UpdateDisplay.
            set
            {
                if (value == null)
                    return;
                if (string.Equals(value, usernameFilter, StringComparison.InvariantCultureIgnoreCase))
                    return;

                usernameFilter = value.Trim();
                UpdateDisplay();
            }
        }

        public UserReportCacheState CacheState
        {
            get { return reportDataCacheBuilder.Status; }
        }

        protected abstract TContext GetCurrentFilterAndSortContext();
        protected abstract string GetDefaultReportFilename();

        /// <summary>
        /// Opens the dialog on the desktop with the subclass's suggested name. A blank or cancelled
        /// result exports nothing.
        /// </summary>
        public void ExportToCsv()
        {
            var initialFolder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            var filenameSuggestion = GetDefaultReportFilename();
            var filename = saveFileDialogProvider.Show(initialFolder, filenameSuggestion, CsvDefaultExt, CsvFilter, CsvTitle);

            if (!string.IsNullOrWhiteSpace(filename))
            {
                MapAndExportToCsv(filename);
            }
        }

        /// <summary>
        /// Runs the export inside a modal progress dialog, with the writing itself on a background
        /// task. Buttons and filters are disabled for the duration and re-enabled in finally even
        /// if the export throws. WriteCsvRecords sets didCancel through ref. Any exception that
        /// reaches the outer catch is logged and shown as a warning instead of the result message.
        /// </summary>
        private void MapAndExportToCsv(string filename)
        {
            try
            {
                var didCancel = false;
                using (var progress = progressDialogFactory.Invoke())
                {
                    progress.ShowModal(ViewContext, "Export Report to CSV", () =>
                    {
                        ViewContext.ButtonExportToCsv.Enabled = false;
                        ViewContext.ButtonUpdateData.Enabled = false;
                        ViewContext.FiltersEnabled = false;

                        try
                        {
                            ITaskAction task = TaskFactory.Run(() =>
                            {
                                // The header map is built on the task before Write, so it is in
                                // place before any record is written.
                                BuildCsvHeaderMap(csvWriter.HeaderMap);

                                csvWriter.Write(filename, writeAction =>
                                {
                                    WriteCsvRecords(writeAction, progress, ref didCancel);
                                });
                            });

                            // Waits in 250 ms slices rather than blocking, so Application.DoEvents
                            // can keep processing window messages while the modal callback is
                            // still running.
                            while (!task.WaitFor(TimeSpan.FromMilliseconds(250)))
                                Application.DoEvents();

                            // Closing the dialog lets control leave ShowModal and reach the result
                            // message.
                            progress.Close();
                        }
                        finally
                        {
                            ViewContext.FiltersEnabled = true;
                            ViewContext.ButtonExportToCsv.Enabled = true;
                            ViewContext.ButtonUpdateData.Enabled = true;
                        }
                    });
                }

                // Chosen from the cancel flag left by WriteCsvRecords once the dialog has been
                // disposed.
                if (!didCancel)
                    MessageBoxProvider.Show(ViewContext, "The CSV file was successfully saved.", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBoxProvider.Show(ViewContext, "The CSV export was cancelled.", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                LoggerService.Error(LogEventCategory.UI, LogEventFunctionalArea.Reporting, e, "Failed to export the report to CSV file: " + e.Message);
                MessageBoxProvider.Show(ViewContext, "An error occurred saving the CSV file. See the Garsavia for Active Directory logs for further details.", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private int GetFailedToExtractHashRowCount()
        {
            return SqlHandler.GetFailedToExtractHashRowCount();
        }

        public virtual void CompleteInitialization()
        {
        }

        public DateTime? GetWhenCacheLastUpdated()
        {
            return reportDataCacheBuilder.LastBuildTimestamp;
        }

        /// <summary>
        /// Shows the wait cursor and refreshes control states at once, then loads settings and
        /// subscribes off the UI thread. The cursor is reset through the view's InvokeAsync.
        /// </summary>
        public void Reload()
        {
            SetWaitCursor(true);
            UpdateControlStates();

            TaskFactory.Run(() =>
            {
                Settings = TryLoadSettings(false)?.SharedSettings;

                lock (SyncObject)
                {
                    // Unsubscribing first keeps repeated Reload calls from stacking handlers,
                    // provided the builder removes a matching handler.
                    reportDataCacheBuilder.UnsubscribeToStatusChangedEvent(ReportDataUpdated);
                    reportDataCacheBuilder.SubscribeToStatusChangedEvent(ReportDataUpdated);
                }

                ViewContext.InvokeAsync(() =>
                {
                    SetWaitCursor(false);
                });
            });
        }

        /// <summary>
        /// Runs when the builder raises its status event, on whichever thread raises it. Counts are
        /// queried there, then the view is updated through InvokeAsync. Example: total 100 with 100
        /// failed shows the stop message, 3 failed shows a warning naming 3 accounts, and 0 failed
        /// shows no message.
        /// </summary>
        private void ReportDataUpdated(object sender, EventArgs args)
        {
            // The subclass hook runs before the counts are read.
            CacheUpdateCompleted();

            var totalRecordCount = GetTotalUserCount();
            var failedExtractCount = GetFailedToExtractHashRowCount();

            ViewContext.InvokeAsync(() =>
            {
                if (failedExtractCount > 0)
                {
                    if (failedExtractCount == totalRecordCount)
                        ShowCouldNotExtractAnyHashesMessage();
                    else
                        ShowCouldNotExtractSomeHashesMessage(failedExtractCount);
                }

                UpdateDisplay();
            });
        }

        protected virtual void CacheUpdateCompleted()
        {
        }

        /// <summary>
        /// Drops the status subscription so a closed page no longer reacts to cache updates.
        /// </summary>
        public virtual void PageClosing()
        {
            lock (SyncObject)
            {
                reportDataCacheBuilder.UnsubscribeToStatusChangedEvent(ReportDataUpdated);
            }
        }

        private void ShowCouldNotExtractAnyHashesMessage()
        {
            ViewContext.Invoke(() =>
            {
                MessageBoxProvider.Show(ViewContext, "Garsavia for Active Directory could not read NTLM hashes for any accounts in the domain.  The report cannot be generated.", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            });
        }

        private void ShowCouldNotExtractSomeHashesMessage(int failedExtractionCount)
        {
            ViewContext.Invoke(() =>
            {
                MessageBoxProvider.Show(ViewContext, string.Format("{0} could not read NTLM hashes for {1} account(s).  These users are omitted from the report.", "Garsavia for Active Directory", failedExtractionCount), "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        /// <summary>
        /// Asks for confirmation first, because a rebuild can be slow and heavy. On Yes it starts
        /// the rebuild, refreshes at once, then refreshes again 500 ms later on the UI thread, so
        /// the display can show the builder's state once the update is under way. Returns whether
        /// the rebuild was started.
        /// </summary>
        public bool UpdateCache()
        {
            if (MessageBoxProvider.Show(ViewContext, "This operation may take several minutes to complete and could consume significant machine resources, depending on your hardware and the size and complexity of your Active Directory.  To avoid negatively impacting domain controller operations in busy environments, it is recommended that you run reports off peak hours or on a system other than a domain controller.\r\n\r\nDo you want to continue?", "Garsavia for Active Directory", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                reportDataCacheBuilder.Update();

                UpdateDisplay();
                System.Threading.Tasks.Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(500));
                    ViewContext.Invoke(UpdateDisplay);
                });

                return true;
            }

            return false;
        }

        protected abstract void UpdateDisplay();
        
        public void UpdateControlStates()
        {
            UpdateControlStates(CacheState, GetFilteredUserCountDetails().UserCount);
        }
            
        /// <summary>
        /// With no settings loaded, export and update are disabled, and the count and stale labels
        /// are cleared whatever the cache state. Otherwise export needs a cache that is not
        /// Updating and at least one filtered row, while update, filters, the user grid and the
        /// count label only need the cache not to be Updating.
        /// </summary>
        protected virtual void UpdateControlStates(UserReportCacheState cacheStatus, int rowCount)
        {
            if (Settings == null)
            {
                ViewContext.LabelStaleData.Visible = false;
                ViewContext.ButtonExportToCsv.Enabled = false;
                ViewContext.ButtonUpdateData.Enabled = false;
                ViewContext.LabelUserCount.Text = string.Empty;
            }
            else
            {
                ViewContext.ButtonExportToCsv.Enabled = IsNotUpdating(cacheStatus) && rowCount > 0;
                ViewContext.ButtonUpdateData.Enabled = IsNotUpdating(cacheStatus);

                ViewContext.FiltersEnabled = IsNotUpdating(cacheStatus);

                ViewContext.UserDisplayViewControl.Visible = IsNotUpdating(cacheStatus);

                if (IsUpdating(cacheStatus))
                {
                    // During an update the progress bar and message are shown and brought to the
                    // front while the grid is hidden.
                    ViewContext.ProgressBarReport.Visible = ViewContext.LabelMessage.Visible = true;
                    ViewContext.LabelMessage.BringToFront();
                    ViewContext.ProgressBarReport.BringToFront();
                }
                else
                {
                    ViewContext.ProgressBarReport.Visible = ViewContext.LabelMessage.Visible = false;
                }

                ViewContext.LabelUserCount.Visible = IsNotUpdating(cacheStatus);

                UpdateOutOfDateLabelVisibility();
            }
        }

        private bool IsUpdating(UserReportCacheState cacheStatus)
        {
            return !IsNotUpdating(cacheStatus);
        }

        private bool IsNotUpdating(UserReportCacheState cacheStatus)
        {
            return cacheStatus != UserReportCacheState.Updating;
        }

        /// <summary>
        /// The stale warning shows whenever no build has been recorded. Otherwise it shows only
        /// when not updating and the last build is at least 15 minutes before UtcNow: a build 20
        /// minutes old shows it, one 10 minutes old does not.
        /// </summary>
        private void UpdateOutOfDateLabelVisibility()
        {
            var buildTimestamp = reportDataCacheBuilder.LastBuildTimestamp;
            if (buildTimestamp.HasValue)
                ViewContext.LabelStaleData.Visible = CacheState != UserReportCacheState.Updating && (DateTime.UtcNow - buildTimestamp.Value).TotalMinutes >= 15;
            else
                ViewContext.LabelStaleData.Visible = true;
        }

        public virtual void InitializeTooltips()
        {
            TooltipManager.Initialize(ViewContext.AsUserControl);
        }

        public virtual void DeinitializeTooltips()
        {
            // Disposes the injected manager right after deinitialising it.
            TooltipManager.DeInitialize();
            TooltipManager.Dispose();
        }

        public virtual void HideLastShownTooltip()
        {
            TooltipManager.HideTooltip();
        }

        /// <summary>
        /// Counts all users in the cache, unfiltered. ReportDataUpdated compares this with the
        /// failed-extraction count.
        /// </summary>
        protected int GetTotalUserCount()
        {
            return SqlHandler.GetTotalUserCount();
        }

        protected virtual int GetTotalRowCount()
        {
            return SqlHandler.GetTotalRowCount(GetCurrentFilterAndSortContext());
        }

        /// <summary>
        /// The result depends on the subclass's filter and sort context at the moment of the call.
        /// </summary>
        protected virtual UserCountDetails GetFilteredUserCountDetails()
        {
            return SqlHandler.GetFilteredUserCountDetails(GetCurrentFilterAndSortContext());
        }

        protected abstract void BuildCsvHeaderMap(ICsvHeaderMap<TCsvRecord> headerMap);
        protected abstract TCsvRecord ConvertUserToCsvRecord(ActiveDirectoryUser user);
        /// <summary>
        /// Implementations set didCancel when the user cancels. MapAndExportToCsv reads it after
        /// the dialog closes to choose its message.
        /// </summary>
        protected abstract void WriteCsvRecords(Action<TCsvRecord> writeAction, IGenericProgressDialog progress, ref bool didCancel);
    }
}
