/*
 * Configures the paged, cached stale-user-accounts report and exports it as CSV. It does this by
 * filling in the hooks of the shared user report base class. The `scope` field, together with the
 * base's username filter and sort settings, forms the context the base uses to fetch pages. Rows
 * are exported through a five-column header map and a per-user conversion, always under one fixed
 * filename.
 */
using System;
using ZalroLia.Abstract;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.Csv;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Concrete.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.Csv;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Concrete.UIControllers.Reporting.Reports.User
{
    public class StaleUserAccountsReportPageController : BaseUserReportCacheWithPagingViewController<StaleAccountReportContext, IStaleAccountReportSqlHandler, IStaleUserAccountsReportView, RiskyUsersReportCsvRecordItem>, IStaleUserAccountsReportPageController
    {
        /// <summary>
        /// No initial assignment, so this starts at the enum's default value until `Scope` is set.
        /// </summary>
        private RiskyUsersReportScope scope;

        public StaleUserAccountsReportPageController(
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
            ICsvFileWriter<RiskyUsersReportCsvRecordItem> csvWriter,
            ISaveFileDialogProvider saveFileDialogProvider,
            Func<IUserReportInfiniteScrollPageCache<StaleAccountReportContext>> pageCacheFactory,
            Func<IGenericProgressDialog> progressDialogFactory,
            ITooltipManager tooltipManager,
            IStaleAccountReportSqlHandler sqlHandler)
            : base(
                mouseMover,
                taskFactory,
                reportDataCacheBuilder,
                dateTimeProvider,
                settingsProvider,
                securityProblemHandler,
                loggerService,
                messageBoxProvider,
                waitService,
                volatileAppState,
                apiClient,
                licenseManager,
                machinePersistentSettings,
                saveFileDialogProvider,
                pageCacheFactory,
                progressDialogFactory,
                csvWriter,
                tooltipManager,
                sqlHandler)
        {
        }

        public RiskyUsersReportScope Scope
        {
            get => scope;
            set
            {
                // Stored before `UpdateDisplay` is called, so the context that call builds through
                // `GetCurrentFilterAndSortContext` sees the new scope.
                scope = value;

                UpdateDisplay();
            }
        }

        protected override StaleAccountReportContext GetCurrentFilterAndSortContext()
        {
            // Rebuilt on each call from scope, username filter, sort column and direction, so
            // paging always uses the current UI state.
            return new StaleAccountReportContext(Scope, UsernameFilter, SortColumn, SortAscending);
        }

        protected override string GetDefaultReportFilename()
        {
            // The filename does not depend on `Scope`; every export defaults to the same name.
            return "StaleUserAccountsReport.csv";
        }

        protected override void BuildCsvHeaderMap(ICsvHeaderMap<RiskyUsersReportCsvRecordItem> headerMap)
        {
            // The number given with each mapping is the column position; this report uses
            // positions 1 to 5 for its five fields.
            headerMap.Map(x => x.NativeGuid, 1, "Account ID");
            headerMap.Map(x => x.Username, 2, "Username");
            headerMap.Map(x => x.FirstName, 3, "First Name");
            headerMap.Map(x => x.LastName, 4, "Last Name");
            headerMap.Map(x => x.IsAdministrator, 5, "Administrator");
        }

        protected override RiskyUsersReportCsvRecordItem ConvertUserToCsvRecord(ActiveDirectoryUser user)
        {
            // Each user is turned into a CSV row by the record type's own factory; this controller
            // adds no logic of its own.
            return RiskyUsersReportCsvRecordItem.CreateFromActiveDirectoryUser(user);
        }
    }
}
