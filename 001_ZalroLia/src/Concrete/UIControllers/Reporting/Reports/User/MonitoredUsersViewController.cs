/*
 * Controller for the monitored users report. It holds the selected filter type and packages it,
 * together with the username filter and sort settings, into a context for the SQL handler.
 * Changing FilterType refreshes the display through UpdateDisplay. For CSV export it maps headers
 * by column index, converts each user with MonitoredUsersReportCsvRecordItem, and suggests a
 * filename based on the filter. The two tooltip methods choose a caption and text from the user's
 * monitoring flags and show them on the user display control, and HideLastShownTooltip deregisters
 * that control's tooltip.
 */
using System;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Abstract.ReportingSupport.Csv;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;
using ZalroLia.Concrete.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Models.Reporting.Csv;

using GarsaviaSharedCode.Models.EntitySearch;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.WebComms;
using System.Windows.Forms;

namespace ZalroLia.Concrete.UIControllers.Reporting.Reports.User
{
    /// <summary>
    /// The generic arguments tie the base controller to the monitored-user context, SQL handler,
    /// view and CSV record types.
    /// </summary>
    public class MonitoredUsersViewController 
        : BaseUserReportCacheWithPagingViewController<MonitoredUserReportContext, IMonitoredUserReportSqlHandler, IMonitoredUsersView, MonitoredUsersReportCsvRecordItem>
        , IMonitoredUsersViewController
    {
        /// <summary>
        /// Backing field for FilterType.
        /// </summary>
        private MonitoredUsersReportFilterType filterType;

        /// <summary>
        /// Every dependency is forwarded to the base constructor. The base takes csvWriter,
        /// tooltipManager and sqlHandler at the end and in that order, which differs from their
        /// positions here, so match arguments by name when editing either list.
        /// </summary>
        public MonitoredUsersViewController
        (
            GarsaviaSharedCode.Abstract.IMouseMover mouseMover,
            GarsaviaSharedCode.Abstract.DotNetFramework.ITaskFactory taskFactory,
            IUserReportDataCacheBuilder reportDataCacheBuilder,
            GarsaviaSharedCode.Abstract.DotNetFramework.IDateTimeProvider dateTimeProvider,

            ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler,
            ICsvFileWriter<MonitoredUsersReportCsvRecordItem> csvWriter,
            GarsaviaSharedCode.Abstract.ILoggerService loggerService,
            IMessageBoxProvider messageBoxProvider,
            ITooltipManager tooltipManager,
            GarsaviaSharedCode.Abstract.IWaitService waitService,
            IVolatileAppState volatileAppState,
            IGarsaviaApiClient apiClient,
            IMachinePersistentSettings machinePersistentSettings,

            ISaveFileDialogProvider saveFileDialogProvider,
            Func<IUserReportInfiniteScrollPageCache<MonitoredUserReportContext>> pageCacheFactory,
            Func<IGenericProgressDialog> progressDialogFactory,
            IMonitoredUserReportSqlHandler sqlHandler
        )
        : base
        (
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
            machinePersistentSettings,

            saveFileDialogProvider,
            pageCacheFactory,
            progressDialogFactory,
            csvWriter,
            tooltipManager,
            sqlHandler
         )
        {
            // Assigned to the field rather than the property, so no UpdateDisplay runs during
            // construction. The default is the AllMonitoredUsers variant.
            this.filterType = MonitoredUsersReportFilterType.AllMonitoredUsers;
        }

        public MonitoredUsersReportFilterType FilterType
        {
            get { return this.filterType; }
            set
            {
                // The field is updated before UpdateDisplay, so anything the refresh reads through
                // FilterType sees the new value. Assigning the same value again still triggers a
                // refresh.
                this.filterType = value;
                this.UpdateDisplay();
            }
        }

        /// <summary>
        /// A new context is built on every call from the current filter type, username filter, sort
        /// column and direction. The SQL handler's filter and sort overrides read their inputs from
        /// this object.
        /// </summary>
        protected override MonitoredUserReportContext GetCurrentFilterAndSortContext()
        {
            return new MonitoredUserReportContext(this.FilterType, this.UsernameFilter, SortColumn, SortAscending);
        }


        /// <summary>
        /// Each index from 0 to 11 is used once, which fixes the CSV column order. Compromise state
        /// is exported twice, once from a boolean field and once from a text field.
        /// </summary>
        protected override void BuildCsvHeaderMap(ICsvHeaderMap<MonitoredUsersReportCsvRecordItem> headerMap)
        {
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
            headerMap.Map(x => x.IsAccountCompromised, 10, "Account Compromised (Boolean)");
            headerMap.Map(x => x.CompromiseStatus, 11, "Is Account Compromised (Text)");
        }

        /// <summary>
        /// Conversion is left entirely to the record type's factory, producing one record per user.
        /// </summary>
        protected override MonitoredUsersReportCsvRecordItem ConvertUserToCsvRecord(ActiveDirectoryUser user)
        {
            return MonitoredUsersReportCsvRecordItem.CreateFromActiveDirectoryUser(user);
        }

        /// <summary>
        /// The suggested save filename follows the current filter. An undefined enum value falls
        /// back to UsersReport.csv here, whereas the SQL handler throws for the same value.
        /// </summary>
        protected override string GetDefaultReportFilename()
        {
            switch ( this.FilterType )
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
        /// The caption and text depend on CppEnabled and on whether MonitoringData reports a stored
        /// password. Example: with CppEnabled true and MonitoringData null, the user gets the
        /// Limited caption and the fixed explanatory text.
        /// </summary>
        public void ShowPasswordMonitoringTooltip(ActiveDirectoryUser user)
        {
            string tooltipText = null;
            string tooltipCaption = null;

            if ( user.CppEnabled )
            {
                // Comparing with == true makes a null MonitoringData count as having no password.
                if ( user.MonitoringData?.HasPassword == true )
                {
                    tooltipCaption = "User Password Monitoring Active for User";
                    tooltipText = user.PasswordMonitorStatusHintText;
                }
                else
                {
                    tooltipCaption = "User Password Monitoring Limited for User";
                    tooltipText = "Before we can begin fully monitoring this user's password for compromise, we\'ll need the user to change their password.  In the mean time, we will check the user\'s NTLM password hash for an exact match with compromised passwords.  Note that with this limited check, we cannot perform local dictionary, partial or fuzzy matches with the user\'s password.  Force a password change for users that show a User Password Monitoring state of Limited.";
                }
            }
            else
            {
                //If CPP is not enabled then the hint is the same as the stats text
                tooltipCaption = "User Password Monitoring Inactive for User";
                tooltipText = user.PasswordMonitorStatusHintText;
            }

            // The tooltip is skipped when the text is null, empty or whitespace. This can only
            // happen on branches that use the user's hint text, because the fixed message is never
            // empty.
            if ( string.IsNullOrWhiteSpace(tooltipText) == false )
            {
                // The tooltip is registered on the shared user display control and then shown on
                // it. HideLastShownTooltip later deregisters the same control.
                TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, tooltipCaption, ToolTipIcon.Info, tooltipText, false);
                TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
            }
        }


        /// <summary>
        /// Follows the same structure as the password tooltip but is keyed on CmEnabled. A user
        /// without a stored password gets a Pending message rather than a Limited one.
        /// </summary>
        public void ShowCredentialMonitoringTooltip(ActiveDirectoryUser user)
        {
            string tooltipText = null;
            string tooltipCaption = null;

            if ( user.CmEnabled )
            {
                if ( user.MonitoringData?.HasPassword == true )
                {
                    tooltipCaption = "User Credentials Monitoring Active for User";
                    tooltipText = user.CredentialMonitorStatusHintText;
                }
                else
                {
                    tooltipCaption = "User Credentials Monitoring Pending for User";
                    tooltipText = "Before we can begin monitoring this user\'s credentials for compromise, we\'ll need the user to change their password.  Force a password change for users that show a User Credentials Monitoring state of Pending.";
                }
            }
            else
            {
                //If credential monitoring is not enabled then the hint is the same as the stats text
                tooltipCaption = "User Credentials Monitoring Inactive for User";
                tooltipText = user.CredentialMonitorStatusHintText;
            }

            if ( string.IsNullOrWhiteSpace(tooltipText) == false )
            {
                TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, tooltipCaption, ToolTipIcon.Info, tooltipText, false);
                TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
            }
        }


        /// <summary>
        /// The base hide logic runs first, then the tooltip that both Show methods register on the
        /// user display control is removed.
        /// </summary>
        public override void HideLastShownTooltip()
        {
            base.HideLastShownTooltip();
            TooltipManager.DeRegisterTooltip(ViewContext.UserDisplayViewControl.AsControl);
        }
    }
}
