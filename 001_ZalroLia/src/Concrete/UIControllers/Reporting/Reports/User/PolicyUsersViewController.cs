/*
 * Configures a paged, cached user report for the policy users view and exports it as CSV. The
 * `filterType` field is shared state: `GetCurrentFilterAndSortContext` packs it, together with the
 * base class's username filter and sort settings, into the context the base uses for paging.
 * `GetDefaultReportFilename` also reads it to name the export. `BuildCsvHeaderMap` and
 * `ConvertUserToCsvRecord` give the base the column layout and the per-user row for export. The
 * two tooltip methods pick a title and text from a user's monitoring data and show them on the
 * view's user display control, and `HideLastShownTooltip` deregisters that control's tooltip.
 */
using System;
using Autofac;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.Csv;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Concrete.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.Csv;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using System.Windows.Forms;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.WebComms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Properties;

namespace ZalroLia.Concrete.UIControllers.Reporting.Reports.User
{
    public class PolicyUsersViewController : BaseUserReportCacheWithPagingViewController<PolicyUserReportContext, IPolicyUserReportSqlHandler, IPolicyUsersView, PolicyUsersReportCsvRecordItem>, IPolicyUsersViewController
    {
        /// <summary>
        /// Current filter choice; it decides both the query context built below and the default
        /// export filename.
        /// </summary>
        private PolicyUsersReportFilterType filterType;

        public PolicyUsersViewController(
            IMouseMover mouseMover,
            ITaskFactory taskFactory,
            IUserReportDataCacheBuilder reportDataCacheBuilder,
            IDateTimeProvider dateTimeProvider,
            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            ICsvFileWriter<PolicyUsersReportCsvRecordItem> csvWriter,
            ILoggerService loggerService,
            IMessageBoxProvider messageBoxProvider,
            ITooltipManager tooltipManager,
            IWaitService waitService,
            IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager,
            IMachinePersistentSettings machinePersistentSettings,
            ISaveFileDialogProvider saveFileDialogProvider,
            Func<IUserReportInfiniteScrollPageCache<PolicyUserReportContext>> pageCacheFactory,
            Func<IGenericProgressDialog> progressDialogFactory,
            IPolicyUserReportSqlHandler sqlHandler)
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
            // Assigns the field rather than the property, so `UpdateDisplay` is not called while
            // the object is still being constructed.
            filterType = PolicyUsersReportFilterType.AllPolicyUsers;
        }

        public PolicyUsersReportFilterType FilterType
        {
            get => filterType;
            set
            {
                // The value is stored before `UpdateDisplay` runs, so any context that call builds
                // through `GetCurrentFilterAndSortContext` already carries the new filter.
                filterType = value;

                UpdateDisplay();
            }
        }

        protected override PolicyUserReportContext GetCurrentFilterAndSortContext()
        {
            // Built fresh on each call from the current filter type, username filter, sort column
            // and sort direction, so it always reflects the latest UI settings.
            return new PolicyUserReportContext(FilterType, UsernameFilter, SortColumn, SortAscending);
        }

        protected override void BuildCsvHeaderMap(ICsvHeaderMap<PolicyUsersReportCsvRecordItem> headerMap)
        {
            // The number given with each mapping is the column position; here the positions run 0
            // to 11 without gaps, one for each exported field.
            headerMap.Map(x => x.NativeGuid, 0, "Account ID");
            headerMap.Map(x => x.Username, 1, "Username");
            headerMap.Map(x => x.LastName, 2, "Last Name");
            headerMap.Map(x => x.FirstName, 3, "First Name");
            headerMap.Map(x => x.EffectivePolicy, 4, "Policy");
            headerMap.Map(x => x.PasswordMonitoringStatus, 5, "User Password Monitoring Status");
            headerMap.Map(x => x.PasswordMonitoringDetail, 6, "User Password Monitoring Details");
            headerMap.Map(x => x.CredentialMonitoringStatus, 7, "User Credentials Monitoring Status");
            headerMap.Map(x => x.CredentialMonitoringDetail, 8, "User Credentials Monitoring Details");
            headerMap.Map(x => x.IsAccountDisabled, 9, "Account Disabled");
            headerMap.Map(x => x.IsAccountCompromised, 10, "Account Compromised or Out-of-Policy (Boolean)");
            headerMap.Map(x => x.Status, 11, "Account Status (Text)");
        }

        protected override PolicyUsersReportCsvRecordItem ConvertUserToCsvRecord(ActiveDirectoryUser user)
        {
            return PolicyUsersReportCsvRecordItem.CreateFromActiveDirectoryUser(user);
        }

        protected override string GetDefaultReportFilename()
        {
            // Each known filter type gets its own filename; any other value falls through to the
            // generic "UsersReport.csv".
            switch (FilterType)
            {
                case PolicyUsersReportFilterType.AllPolicyUsers:
                    return "PolicyUsersOverviewReport.csv";

                case PolicyUsersReportFilterType.UsersWithoutCachedCredentials:
                    return "UsersWithoutCachedCredentialsReport.csv";

                case PolicyUsersReportFilterType.UsersWithCompromisedPasswords:
                    return "CompromisedOrOutOfPolicyPasswordAccountsReport.csv";

                case PolicyUsersReportFilterType.UsersWithCompromisedCredentials:
                    return "CompromisedCredentialsAccountsReport.csv";

                case PolicyUsersReportFilterType.ProtectedUsers:
                    return "ProtectedUsersReport.csv";

                case PolicyUsersReportFilterType.UnprotectedUsersDueToInsufficientLicenses:
                    return "UnprotectedUsersReport.csv";

                default:
                    return "UsersReport.csv";
            }
        }

        public void ShowPasswordMonitoringTooltip(ActiveDirectoryUser user)
        {
            // With `?.`, a null `MonitoringData` makes this comparison false rather than throwing,
            // so such a user skips the unprotected branch and is judged by `PmEnabled`.
            var pmStatusIsUnprotected = user.MonitoringData?.ProtectionStatus == UserProtectionStatusType.GarsaviaProtectionNotEnabled;

            if (pmStatusIsUnprotected == true)
            {
                // Unprotected condition
                string tooltipTitle = "Unprotected";
                string tooltipContent = user.PasswordMonitorStatusHintText;

                // Every tooltip branch registers on the same user display control, so only one
                // monitoring tooltip is attached to it at a time. This is the control
                // `HideLastShownTooltip` deregisters.
                TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, tooltipTitle, ToolTipIcon.Info, tooltipContent, false);
                TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
            }
            else if(user.PmEnabled == true)
            {
                // For example, if the user is not marked unprotected, `PmEnabled` is true and
                // `HasPassword` is false, the title reads "Limited" and the fixed text below is
                // used. Because that text is never blank, this case always shows a tooltip.
                string tooltipTitle;
                string tooltipContent;

                // A null `MonitoringData`, or a `HasPassword` that is not true, leads to the
                // limited-monitoring message rather than the user's hint text.
                if (user.MonitoringData?.HasPassword == true)
                {
                    tooltipTitle = "User Password Monitoring Active for User";
                    tooltipContent = user.PasswordMonitorStatusHintText;
                }
                else
                {
                    tooltipTitle = "User Password Monitoring Limited for User";
                    tooltipContent = "Before we can begin fully monitoring this user's password for compromise, we'll need the user to change their password.  In the mean time, we will check the user's NTLM password hash for an exact match with compromised passwords.  Note that with this limited check, we cannot perform local dictionary, partial or fuzzy matches with the user's password.  Force a password change for users that show a User Password Monitoring state of Limited.";
                }

                // The hint text may be null or blank; in that case nothing is registered or shown.
                if (string.IsNullOrWhiteSpace(tooltipContent) == false)
                {
                    // Only show tooltip if we have been given content to show
                    TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, tooltipTitle, ToolTipIcon.Info, tooltipContent, false);
                    TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
                }
            }
            else
            {
                // Monitoring not enabled
                string tooltipTitle = "User Password Monitoring Inactive for User";
                // Reached when `PmEnabled` is anything other than true.
                string tooltipContent = user.PasswordMonitorStatusHintText;

                if(string.IsNullOrWhiteSpace(tooltipContent) == false)
                {
                    // Only show tooltip if we have been given content to show
                    TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, tooltipTitle, ToolTipIcon.Info, tooltipContent, false);
                    TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
                }
            }
        }

        public void ShowCredentialMonitoringTooltip(ActiveDirectoryUser user)
        {
            // Same three-way choice as the password tooltip: unprotected status first, then
            // `CmEnabled`, then inactive. A null `MonitoringData` again counts as not unprotected.
            var cmStatusIsUnprotected = user.MonitoringData?.ProtectionStatus == UserProtectionStatusType.GarsaviaProtectionNotEnabled;

            if (cmStatusIsUnprotected == true)
            {
                // Unprotected condition
                string tooltipTitle = "Unprotected";
                string tooltipContent = user.PasswordMonitorStatusHintText;

                TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, tooltipTitle, ToolTipIcon.Info, tooltipContent, false);
                TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
            }
            else if (user.CmEnabled == true)
            {
                string tooltipTitle;
                string tooltipContent;

                // Credential monitoring is also gated on `HasPassword`; without it the state is
                // reported as pending, with fixed text.
                if (user.MonitoringData?.HasPassword == true)
                {
                    tooltipTitle = "User Credentials Monitoring Active for User";
                    tooltipContent = user.CredentialMonitorStatusHintText;
                }
                else
                {
                    tooltipTitle = "User Credentials Monitoring Pending for User";
                    tooltipContent = "Before we can begin monitoring this user's credentials for compromise, we'll need the user to change their password.  Force a password change for users that show a User Credentials Monitoring state of Pending.";
                }

                // Skips showing when the chosen hint text is null or whitespace.
                if (string.IsNullOrWhiteSpace(tooltipContent) == false)
                {
                    // Only show tooltip if we have been given content to show
                    TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, tooltipTitle, ToolTipIcon.Info, tooltipContent, false);
                    TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
                }
            }
            else
            {
                // Monitoring not enabled
                string tooltipTitle = "User Credentials Monitoring Inactive for User";
                // Reached when `CmEnabled` is anything other than true.
                string tooltipContent = user.CredentialMonitorStatusHintText;

                if (string.IsNullOrWhiteSpace(tooltipContent) == false)
                {
                    // Only show tooltip if we have been given content to show
                    TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, tooltipTitle, ToolTipIcon.Info, tooltipContent, false);
                    TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
                }
            }
        }

        public override void HideLastShownTooltip()
        {
            // The base hide runs first, then this controller's tooltip is deregistered from the
            // user display control, so a later tooltip method registers it afresh.
            base.HideLastShownTooltip();

            TooltipManager.DeRegisterTooltip(ViewContext.UserDisplayViewControl.AsControl);
        }
    }
}
