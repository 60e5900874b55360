/*
 * Configures the paged report of users whose passwords never expire, on top of the inherited
 * cache-with-paging controller. That controller receives the page-cache factory, CSV writer and
 * SQL handler from this constructor. This class supplies the filter-and-sort context built from
 * Scope, UsernameFilter, SortColumn and SortAscending. It also supplies the CSV columns, the
 * default file name and the conversion of each user into a record. Changing Scope stores the value
 * and calls UpdateDisplay so the report is refreshed with it.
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
    public class UsersWithPermanentPasswordsReportPageController : BaseUserReportCacheWithPagingViewController<UsersWithPermanentPasswordReportContext,
        IUsersWithPermanentPasswordSqlHandler, IUsersWithPermanentPasswordsReportView, RiskyUsersReportCsvRecordItem>, IUsersWithPermanentPasswordsReportPageController
    {
        /// <summary>
        /// Backing store for Scope; it reaches the report only through the context built below.
        /// </summary>
        private RiskyUsersReportScope scope;

        public UsersWithPermanentPasswordsReportPageController(IMouseMover mouseMover, ITaskFactory taskFactory, IUserReportDataCacheBuilder reportDataCacheBuilder,
            IDateTimeProvider dateTimeProvider, ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler,
            ILoggerService loggerService, IMessageBoxProvider messageBoxProvider, IWaitService waitService, IVolatileAppState volatileAppState, IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager, IMachinePersistentSettings machinePersistentSettings, ICsvFileWriter<RiskyUsersReportCsvRecordItem> csvWriter,
            ISaveFileDialogProvider saveFileDialogProvider, Func<IUserReportInfiniteScrollPageCache<UsersWithPermanentPasswordReportContext>> pageCacheFactory,
            Func<IGenericProgressDialog> progressDialogFactory, ITooltipManager tooltipManager, IUsersWithPermanentPasswordSqlHandler sqlHandler) :
            base(mouseMover, taskFactory, reportDataCacheBuilder, dateTimeProvider, settingsProvider, securityProblemHandler, loggerService, messageBoxProvider, waitService,
            volatileAppState, apiClient, licenseManager, machinePersistentSettings, saveFileDialogProvider, pageCacheFactory, progressDialogFactory, csvWriter, tooltipManager,
            sqlHandler)
        {
        }

        public RiskyUsersReportScope Scope
        {
            get => scope;
            set
            {
                // Assigned before UpdateDisplay so the context built during the refresh carries
                // the new scope.
                scope = value;
                UpdateDisplay();
            }
        }

        protected override UsersWithPermanentPasswordReportContext GetCurrentFilterAndSortContext()
        {
            // Unlike the shared-password report, sort column and direction travel with the
            // context; each call builds a new one from the current values.
            return new UsersWithPermanentPasswordReportContext(Scope, UsernameFilter, SortColumn, SortAscending);
        }

        protected override string GetDefaultReportFilename() => "UsersWithPasswordThatNeverExpiresReport.csv";

        protected override void BuildCsvHeaderMap(ICsvHeaderMap<RiskyUsersReportCsvRecordItem> headerMap)
        {
            // Positions 1 to 5 fix the column order of the export; no group column is mapped, as
            // this report lists users singly.
            headerMap.Map(x => x.NativeGuid, 1, "Account ID");
            headerMap.Map(x => x.Username, 2, "Username");
            headerMap.Map(x => x.FirstName, 3, "First Name");
            headerMap.Map(x => x.LastName, 4, "Last Name");
            headerMap.Map(x => x.IsAdministrator, 5, "Administrator");
        }

        protected override RiskyUsersReportCsvRecordItem ConvertUserToCsvRecord(ActiveDirectoryUser user)
        {
            // Each user maps to one CSV row through the risky-users record type, which the
            // no-password report also uses.
            return RiskyUsersReportCsvRecordItem.CreateFromActiveDirectoryUser(user);
        }
    }
}
