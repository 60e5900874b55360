/*
 * Lists accounts that share a password hash as groups, filtered by scope and a username substring,
 * and exports them to CSV with a header row before each group. UpdateDisplay rebuilds the groups
 * on a background task under SyncObject. It asks the SQL handler for hashes held by at least two
 * records and loads the users for each. It keeps the qualifying groups, then on the view's thread
 * swaps them, sorted, into `groups` and repopulates the list. Setting Scope starts a rebuild, and
 * CSV export takes the same lock as the rebuild. totalUserCount counts every sharing user before
 * filtering; GetFilteredUserCountDetails counts only the users that were kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
    public class UsersSharingPasswordsReportPageController : BaseUserReportCacheViewController<SharedPasswordReportContext, ISharedPasswordReportSqlHandler, IUsersSharingPasswordsReportView, UsersSharingPasswordsReportCsvRecordItem>, IUsersSharingPasswordsReportPageController
    {
        /// <summary>
        /// Groups of two or more users with the same hash, in display order; each rebuild replaces
        /// the whole list, and ClearGroupData sets it to null.
        /// </summary>
        private List<List<ActiveDirectoryUser>> groups;
        /// <summary>
        /// Users in every sharing group found by the last rebuild, counted before the scope and
        /// username filters; GetTotalRowCount reports it.
        /// </summary>
        private int totalUserCount;
        private RiskyUsersReportScope scope;

        public UsersSharingPasswordsReportPageController(IMouseMover mouseMover, ITaskFactory taskFactory, IUserReportDataCacheBuilder reportDataCacheBuilder,
            IDateTimeProvider dateTimeProvider, ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler,
            ILoggerService loggerService, IMessageBoxProvider messageBoxProvider, IWaitService waitService, IVolatileAppState volatileAppState, IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager, IMachinePersistentSettings machinePersistentSettings, ICsvFileWriter<UsersSharingPasswordsReportCsvRecordItem> csvWriter,
            ISaveFileDialogProvider saveFileDialogProvider, Func<IGenericProgressDialog> progressDialogFactory, ITooltipManager tooltipManager,
            ISharedPasswordReportSqlHandler sqlHandler) : base(mouseMover, taskFactory, reportDataCacheBuilder, dateTimeProvider, settingsProvider,
            securityProblemHandler, loggerService, messageBoxProvider, waitService, volatileAppState, apiClient, licenseManager, machinePersistentSettings,
            saveFileDialogProvider, progressDialogFactory, csvWriter, tooltipManager, sqlHandler)
        {
            // Starts empty so Groups and the counts work before the first rebuild.
            groups = new List<List<ActiveDirectoryUser>>();
        }

        public RiskyUsersReportScope Scope
        {
            get => scope;
            set
            {
                // The field is set before UpdateDisplay so the rebuild reads the new scope.
                scope = value;
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Hands out the live list; after a rebuild, a caller still holding the old one finds it
        /// emptied by ClearGroupData.
        /// </summary>
        public IReadOnlyList<IReadOnlyList<ActiveDirectoryUser>> Groups => groups;

        protected override SharedPasswordReportContext GetCurrentFilterAndSortContext()
        {
            // The context carries only scope and filter, with no sort column, since UpdateDisplay
            // orders rows by group size.
            return new SharedPasswordReportContext(Scope, UsernameFilter);
        }

        protected override void BuildCsvHeaderMap(ICsvHeaderMap<UsersSharingPasswordsReportCsvRecordItem> headerMap)
        {
            // Column 0 is for the group header rows written by WriteCsvRecords; the other columns
            // come from each user record.
            headerMap.Map(x => x.Group, 0, "Group Header");
            headerMap.Map(x => x.NativeGuid, 1, "Account ID");
            headerMap.Map(x => x.Username, 2, "Username");
            headerMap.Map(x => x.FirstName, 3, "First Name");
            headerMap.Map(x => x.LastName, 4, "Last Name");
            headerMap.Map(x => x.IsAdministrator, 5, "Administrator");
        }

        protected override void WriteCsvRecords(Action<UsersSharingPasswordsReportCsvRecordItem> writeAction, IGenericProgressDialog progress, ref bool didCancel)
        {
            lock (SyncObject)
            {
                var rowNumber = 0;
                // Rows include one header per group: for groups of 3 and 2 users this is 5 + 2 =
                // 7.
                var totalRows = GetFilteredUserCountDetails().UserCount + groups.Count;

                foreach (var group in groups)
                {
                    writeAction(UsersSharingPasswordsReportCsvRecordItem.CreateFromGroupNameHeader($"{group.Count()} users sharing same password"));

                    // Header rows advance the counter too, so with those groups the users report
                    // progress 2–4 and 6–7 of 7.
                    rowNumber++;

                    foreach (var user in group)
                    {
                        WriteCsvRecord(rowNumber++, totalRows, user, writeAction, progress, ref didCancel);

                        if (didCancel) break;
                    }

                    // The inner break only leaves the current group; this one stops the outer
                    // loop, so no further header is written after a cancel.
                    if (didCancel) break;
                }
            }
        }

        protected override UsersSharingPasswordsReportCsvRecordItem ConvertUserToCsvRecord(ActiveDirectoryUser user)
        {
            return UsersSharingPasswordsReportCsvRecordItem.CreateFromActiveDirectoryUser(user);
        }

        protected override string GetDefaultReportFilename() => "UsersSharingPasswordsReport.csv";

        protected override void Dispose(bool disposing)
        {
            // Empties the group lists before the base disposal runs; groups is left null
            // afterwards.
            ClearGroupData();

            base.Dispose(disposing);
        }

        protected override int GetTotalRowCount() => totalUserCount;

        protected override UserCountDetails GetFilteredUserCountDetails()
        {
            // Sums the members of the kept groups only, without header rows; it differs from
            // GetTotalRowCount when scope or filter drops groups.
            return new UserCountDetails { UserCount = groups.Sum(x => x.Count) };
        }

        protected override void UpdateDisplay()
        {
            // A hidden view is left as it is and no query runs.
            if (!ViewContext.Visible) return;

            TaskFactory.Run(() =>
            {
                lock (SyncObject)
                {
                    ViewContext.Invoke(() =>
                    {
                        ViewContext.ProgressBarReport.Visible = ViewContext.LabelMessage.Visible = true;
                        ViewContext.LabelMessage.BringToFront();
                        ViewContext.ProgressBarReport.BringToFront();
                    });

                    // Reset here and rebuilt as hashes are read, so a failed query leaves it
                    // counting only the groups read before the failure.
                    totalUserCount = 0;

                    var groupings = new List<List<ActiveDirectoryUser>>();

                    try
                    {
                        // The handler returns hashes held by at least two records; each one is
                        // queried again below for its users.
                        var passwordHashes = SqlHandler.GetUniquePasswordHashesWithAtLeastTwoRecords();

                        foreach (var hash in passwordHashes)
                        {
                            var users = SqlHandler.GetUsersWithSamePasswordHash(hash);

                            // Only groups that still have two or more users count toward the
                            // totals and the report.
                            if (users.Count > 1)
                            {
                                totalUserCount += users.Count;

                                // With AllDomainUsers every group is kept; otherwise a group needs
                                // at least one member under any policy, and then all of its
                                // members are kept.
                                if (Scope == RiskyUsersReportScope.AllDomainUsers || users.FirstOrDefault(x => x.IsUnderAnyPolicy) != null)
                                {
                                    // An empty or blank filter keeps the group; otherwise one
                                    // case-insensitive substring match in any member's username
                                    // keeps the whole group, e.g. filter "adm" keeps a group of
                                    // "Admin1" and "jsmith".
                                    if (string.IsNullOrWhiteSpace(UsernameFilter) || users.FirstOrDefault(x => x.Username.IndexOf(UsernameFilter, StringComparison.InvariantCultureIgnoreCase) >= 0) != null)
                                    {
                                        // Copies the users into a new list that this controller
                                        // owns and later clears.
                                        groupings.Add(users.ToList());
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs in finally so the list is refreshed even when a query throws; the
                        // groups collected so far are shown.
                        ViewContext.Invoke(() =>
                        {
                            ViewContext.BeginListUpdate();

                            int userCount;

                            try
                            {
                                // Empties and drops the old lists before the swap, so the view is
                                // repopulated only from the new groups.
                                ClearGroupData();

                                // Largest group first, ties broken by the first member's username:
                                // sizes 2 (bob), 3 (carl), 2 (amy) give carl, amy, bob.
                                groups = groupings.OrderByDescending(x => x.Count).ThenBy(x => x[0].Username).ToList();

                                userCount = GetFilteredUserCountDetails().UserCount;

                                // Row count is the number of users in kept groups, not counting
                                // group headers.
                                ViewContext.RowCount = userCount;
                                ViewContext.PopulateListView(groups);
                            }
                            finally
                            {
                                ViewContext.EndListUpdate();

                                // Hidden in finally so a failure while filling the list still
                                // clears the busy indicators.
                                ViewContext.ProgressBarReport.Visible = ViewContext.LabelMessage.Visible = false;
                            }

                            // Reached only when the list was filled, since userCount is set inside
                            // the try.
                            UpdateControlStates(CacheState, userCount);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Writes one user row and reports progress as index + 1 of count on the progress dialog's
        /// thread.
        /// </summary>
        private void WriteCsvRecord(int index, int count, ActiveDirectoryUser user, Action<UsersSharingPasswordsReportCsvRecordItem> writeAction, IGenericProgressDialog progress,
            ref bool didCancel)
        {
            // A lambda cannot capture the ref parameter didCancel, so the cancel flag is read into
            // this local and copied out afterwards.
            var cancelled = false;

            writeAction(ConvertUserToCsvRecord(user));

            progress.Invoke(() =>
            {
                progress.SetProgress(index + 1, count, $"{index + 1} of {count} {user.Username}");

                cancelled = progress.Cancelled;
            });

            if (cancelled) didCancel = true;
        }

        private void ClearGroupData()
        {
            // Returns when groups is already null, as after an earlier call.
            if (groups == null) return;

            // Inner lists are emptied too, which also empties any list handed out earlier through
            // Groups.
            foreach (var group in groups) group.Clear();

            groups.Clear();

            groups = null;
        }
    }
}
