/*
 * Adds paged, sortable row access to the cached user report controller. Rows are fetched on demand
 * through an infinite-scroll page cache. It is initialised with a size derived from the visible
 * row count, the SQL handler and a callback that returns the current filter and sort context.
 * UpdateDisplay invalidates that cache and resets the row count, and the view then pulls rows
 * through GetUser, which also feeds CSV export. Paging setup is skipped while the report cache is
 * updating and is retried on the next display refresh.
 */
using System;
using ZalroLia.Abstract;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.Csv;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.Csv;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Concrete.UIControllers.Reporting.Reports.User.Base
{
    public abstract class BaseUserReportCacheWithPagingViewController<TContext, TSqlGenerator, TView, TCsvRecord>
        : BaseUserReportCacheViewController<TContext, TSqlGenerator, TView, TCsvRecord>, IBaseUserReportCacheWithPagingViewController<TView>
        where TContext : UserReportContext
        where TSqlGenerator : class, IUserReportPagedSqlHandlerBase<TContext>
        where TView : class, IBaseUserReportCacheWithPagingView
        where TCsvRecord : UserReportCsvRecordItem
    {
        /// <summary>
        /// Created once from the factory, while Init may run again on this same instance through
        /// ReInitializePaging.
        /// </summary>
        private readonly IUserReportInfiniteScrollPageCache<TContext> pageCache;

        /// <summary>
        /// Stays false until Init has run, including when initialisation was skipped during a cache
        /// update.
        /// </summary>
        private bool didInitPaging;

        protected int SortColumn;
        protected bool SortAscending;

        protected BaseUserReportCacheWithPagingViewController(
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
            Func<IUserReportInfiniteScrollPageCache<TContext>> pageCacheFactory,
            Func<IGenericProgressDialog> progressDialogFactory,
            ICsvFileWriter<TCsvRecord> csvWriter,
            ITooltipManager tooltipManager,
            TSqlGenerator sqlHandler)
            : base(mouseMover, taskFactory, reportDataCacheBuilder, dateTimeProvider, settingsProvider, securityProblemHandler, loggerService, messageBoxProvider, waitService, volatileAppState, apiClient, licenseManager, machinePersistentSettings, saveFileDialogProvider, progressDialogFactory, csvWriter, tooltipManager, sqlHandler)
        {
            pageCache = pageCacheFactory.Invoke();
        }

        /// <summary>
        /// Reads under SyncObject, so no row is served while UpdateDisplay is resetting the cache.
        /// An index outside 0 to RowCount-1, or a null from the page cache, returns null. A
        /// returned user first has its status refreshed against the current settings and time.
        /// </summary>
        public ActiveDirectoryUser GetUser(int index)
        {
            lock (SyncObject)
            {
                if (index >= 0 && index < ViewContext.RowCount)
                {
                    var user = pageCache.GetUser(index);
                    if (user != null)
                    {
                        user.RefreshStatus(DateTimeProvider, Settings, MachinePersistentSettings, LicenseManager);
                        return user;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// A new column starts ascending, and choosing the current column flips the direction.
        /// Example: when sorted on column 0, choosing 2 gives 2 ascending, and choosing 2 again
        /// gives 2 descending.
        /// </summary>
        public void Sort(int columnIndex)
        {
            if (columnIndex != SortColumn)
            {
                SortColumn = columnIndex;
                SortAscending = true;
            }
            else
            {
                SortAscending = !SortAscending;
            }

            UpdateDisplay();
        }

        public override void CompleteInitialization()
        {
            InitializeSorting();

            InitializePageCacheAndLoadSettings();
        }

        public void ReInitializePaging()
        {
            InitializePageCacheAndLoadSettings();
        }

        /// <summary>
        /// Returns early while the view is hidden. RowCount is zeroed and the count details cleared
        /// before the cache is invalidated, so the view is not showing stale counts during the
        /// reset. The finally block always refreshes control states, with 0 rows if counting
        /// failed.
        /// </summary>
        protected override void UpdateDisplay()
        {
            lock (SyncObject)
            {
                if (!ViewContext.Visible)
                    return;

                var rowCount = 0;
                try
                {
                    ViewContext.RowCount = 0;
                    ViewContext.UserCountDetails = null;
                    // The lock is taken again inside; C# locks are re-entrant on the same thread.
                    EnsurePagingInitialized();
                    pageCache.Invalidate();

                    var userCountDetails = GetFilteredUserCountDetails();
                    rowCount = userCountDetails.UserCount;

                    ViewContext.RowCount = rowCount;
                    ViewContext.UserCountDetails = userCountDetails;

                    ViewContext.UpdateColumnHeader(SortColumn, SortAscending);
                }
                finally
                {
                    UpdateControlStates(CacheState, rowCount);
                }
            }
        }

        protected virtual void InitializeSorting()
        {
            SortColumn = 0;
            SortAscending = true;
        }

        protected override void WriteCsvRecords(Action<TCsvRecord> writeAction, IGenericProgressDialog progress, ref bool didCancel)
        {
            // The filtered count is read once before the loop, so every index in the loop is
            // fetched through GetUser.
            var count = GetFilteredUserCountDetails().UserCount;
            for (var index = 0; index < count; index++)
            {
                WriteCsvRecord(index, count, writeAction, progress, ref didCancel);
                if (didCancel)
                    break;
            }
        }

        /// <summary>
        /// Returns early during a rebuild, leaving didInitPaging false so EnsurePagingInitialized
        /// retries later.
        /// </summary>
        private void InitializePageCacheAndLoadSettings()
        {
            if (CacheState == UserReportCacheState.Updating)
                return;

            lock (SyncObject)
            {
                // The context is passed as a method rather than a value, so the page cache can get
                // the filter and sort in effect whenever it calls it.
                pageCache.Init(ReportUtils.CalculatePageCacheSize(ViewContext.VisibleRowCount), SqlHandler, GetCurrentFilterAndSortContext);
                Settings = TryLoadSettings(false)?.SharedSettings;
                didInitPaging = true;
            }
        }

        /// <summary>
        /// A null user is skipped with no record and no progress update. Progress and the cancel
        /// flag go through the dialog's Invoke, and the result is copied into didCancel afterwards,
        /// because a ref parameter cannot be used inside a lambda. Example: rowIndex 0 of 50 shows
        /// "1 of 50" followed by the user name.
        /// </summary>
        private void WriteCsvRecord(int rowIndex, int count, Action<TCsvRecord> writeAction, IGenericProgressDialog progress, ref bool didCancel)
        {
            var cancelled = false;

            var user = GetUser(rowIndex);
            if (user != null)
            {
                writeAction(ConvertUserToCsvRecord(user));
                progress.Invoke(() =>
                {
                    progress.SetProgress(rowIndex + 1, count, $"{rowIndex + 1} of {count} {user.Username}");
                    cancelled = progress.Cancelled;
                });
            }

            if (cancelled)
                didCancel = true;
        }

        private void EnsurePagingInitialized()
        {
            lock (SyncObject)
            {
                if (!didInitPaging)
                    InitializePageCacheAndLoadSettings();
            }
        }
    }
}
