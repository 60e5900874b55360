using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.Csv;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Concrete.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.Csv;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Concrete.UIControllers.Reporting.Reports.User
{
    /// <summary>
    /// Controller for the report view listing users with compromised or out-of-policy passwords.
    /// </summary>
    public class CompromisedUsersViewController : BaseUserReportCacheWithPagingViewController<
        CompromisedUserReportContext, 
        ICompromisedUserReportSqlHandler, 
        ICompromisedUsersView, 
        CompromisedUsersReportCsvRecordItem>,
        ICompromisedUsersViewController
    {
        private const string PolicyAppliedToolTipText = @"The Policy Applied is the policy that was in effect for this user at the time a bad password is detected.  It may differ from the current policy the user is under if that was subsequently changed.  For example, if the user was under the policy ""Policy 1"" at the time of compromise, this is the policy whose settings were applied, even if the user was subsequently moved to the policy ""Policy 2"".";

        private const string OriginalActionTakenToolTipText = @"The Original Action Taken is the remediation action which was in effect for the Policy Applied at the time a bad password is detected.  It may differ from the current remediation action setting for this policy if the policy was subsequently modified.  For example, if the policy in effect at the time a bad password is detected had a remediation action of ""Notify Only"", the user would only have been notified, even if the policy was later changed to ""Disable Account"".";

        private const string SendEmailNotificationEmailConfirmExplainedText =
            @"The email will use any customized content specified on the monitoring policy currently in effect for each user.  If there is a pending remediation action for the user (e.g. a delayed remediation), the email will indicate this and let the user know how much time they have left to change their passwords before this remediation action is automatically applied.";

        private const string SendEmailNotificationEmailConfirmTextPlural = 
            @"Would you like to send a notification email to these user(s) letting them know their password has been compromised or is out-of-policy and they need to change it?  " + 
            SendEmailNotificationEmailConfirmExplainedText;
        private const string SendEmailNotificationEmailActionTextPlural = "Sending notification email(s)";
        private const string SendEmailNotificationEmailMissingEmailTextFormatPlural = "{0} of the {1} selected user(s) do not have an email address available in Active Directory and will not be notified.\r\n\r\nContinue?";

        private const string SendEmailNotificationEmailConfirmTextSingular = 
            @"Would you like to send a notification email to this user letting them know their password has been compromised or out-of-policy and they need to change it?  " + 
            SendEmailNotificationEmailConfirmExplainedText;
        private const string SendEmailNotificationEmailActionTextSingular = "Sending notification email";
        private const string SendEmailNotificationEmailMissingEmailTextFormatSingular = "This user does not have an email address available in Active Directory and will not be notified.";
        private const string SendEmailNotificationEmailAllSelectedUsersMissingEmailText =
            "None of the selected users have an email address available in Active Directory. No notifications will be sent";

        private readonly Func<ICompromisedUserDetailsView> compromisedUserDetailsViewFactory;
        private readonly IUserReportCacheWriter cacheWriter;

        private IAdDataAccessProvider adDataAccessProvider;
        private IUniqueIdGenerator uniqueIdGenerator;
        private string filterPolicyName;
        private const int initialSortColumnIndex = 1;
        /// <summary>
        /// Selection is tracked by username and ignores case, so the same account in different
        /// casing counts as one selection. It persists across paging and filtering until it is
        /// cleared.
        /// </summary>
        private HashSet<string> selectedUsers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new instance of the <see cref="CompromisedUsersViewController"/> class.
        /// </summary>
        /// <param name="mouseMover">The mouse mover.</param>
        /// <param name="taskFactory">The task factory.</param>
        /// <param name="reportDataCacheBuilder">The cache data loader.</param>
        /// <param name="dateTimeProvider">The date time provider.</param>
        /// <param name="settingsProvider">The application settings.</param>
        /// <param name="securityProblemHandler">The security problem handler.</param>
        /// <param name="csvWriter">The CSV writer.</param>
        /// <param name="loggerService">The logger service.</param>
        /// <param name="messageBoxProvider">The message box provider.</param>
        /// <param name="waitService">The wait service.</param>
        /// <param name="volatileAppState">State of the volatile application.</param>
        /// <param name="apiClient">The API client.</param>
        /// <param name="licenseManager">The license manager service.</param>
        /// <param name="machinePersistentSettings">The machine-level persistent settings.</param>
        /// <param name="adDataAccessProvider">The active directory data access provider.</param>
        /// <param name="uniqueIdGenerator">The unique identifier generator.</param>
        /// <param name="compromisedUserDetailsViewFactory">The compromised user details view factory.</param>
        /// <param name="saveFileDialogProvider">The save file dialog provider.</param>
        /// <param name="tooltipManager">The tool tip provider.</param>
        /// <param name="pageCacheFactory">The report data page cache factory.</param>
        /// <param name="progressDialogFactory">The view progress dialog factory.</param>
        /// <param name="sqlHandler">The SQL handler.</param>
        /// <param name="cacheWriter">The cache writer.</param>
        public CompromisedUsersViewController(IMouseMover mouseMover, ITaskFactory taskFactory,
            IUserReportDataCacheBuilder reportDataCacheBuilder, IDateTimeProvider dateTimeProvider, ICompositeSettingsProvider settingsProvider,
            ISecurityProblemHandler securityProblemHandler, ICsvFileWriter<CompromisedUsersReportCsvRecordItem> csvWriter, ILoggerService loggerService,
            IMessageBoxProvider messageBoxProvider, IWaitService waitService, IVolatileAppState volatileAppState, IGarsaviaApiClient apiClient,
            IGarsaviaLicenseManager licenseManager, IMachinePersistentSettings machinePersistentSettings,
            IAdDataAccessProvider adDataAccessProvider, IUniqueIdGenerator uniqueIdGenerator,
            Func<ICompromisedUserDetailsView> compromisedUserDetailsViewFactory, ISaveFileDialogProvider saveFileDialogProvider,
            ITooltipManager tooltipManager, Func<IUserReportInfiniteScrollPageCache<CompromisedUserReportContext>> pageCacheFactory,
            Func<IGenericProgressDialog> progressDialogFactory, ICompromisedUserReportSqlHandler sqlHandler,
            IUserReportCacheWriter cacheWriter)
            : base(mouseMover, taskFactory, reportDataCacheBuilder, dateTimeProvider, settingsProvider, securityProblemHandler, loggerService, messageBoxProvider, waitService, volatileAppState, apiClient, licenseManager, machinePersistentSettings, saveFileDialogProvider, pageCacheFactory, progressDialogFactory, csvWriter, tooltipManager, sqlHandler)
        {
            this.adDataAccessProvider = adDataAccessProvider;
            this.uniqueIdGenerator = uniqueIdGenerator;
            this.compromisedUserDetailsViewFactory = compromisedUserDetailsViewFactory;
            this.cacheWriter = cacheWriter;

            // An empty policy name means no policy filter is applied.
            filterPolicyName = string.Empty;
            // Column 1 is the initial sort column. InitializeSorting sets it again after the base
            // reset.
            SortColumn = initialSortColumnIndex;
        }

        /// <summary>
        /// Gets the current filter and sort context.
        /// </summary>
        /// <returns>Gets the current filter and sort context</returns>
        protected override CompromisedUserReportContext GetCurrentFilterAndSortContext()
        {
            // The context includes the username filter, the policy filter, the sort column and the
            // direction. An empty policy name means no policy filter is applied.
            return new CompromisedUserReportContext(UsernameFilter, filterPolicyName, SortColumn, SortAscending);
        }

        /// <summary>
        /// Builds the CSV header map.
        /// </summary>
        /// <param name="headerMap">The header map.</param>
        protected override void BuildCsvHeaderMap(ICsvHeaderMap<CompromisedUsersReportCsvRecordItem> headerMap)
        {
            // The numbers set the column order in the exported CSV, so they should stay unique and
            // without gaps from 0 to 8.
            headerMap.Map(x => x.NativeGuid, 0, "Account ID");
            headerMap.Map(x => x.Username, 1, "Username");
            headerMap.Map(x => x.LastName, 2, "Last Name");
            headerMap.Map(x => x.FirstName, 3, "First Name");
            headerMap.Map(x => x.DetecteddOn, 4, "Detected On");
            headerMap.Map(x => x.DetectionType, 5, "Detection Type");
            headerMap.Map(x => x.RemediationPolicyApplied, 6, "Policy Applied");
            headerMap.Map(x => x.RemediationActionTaken, 7, "Original Action Taken");
            headerMap.Map(x => x.RemediationActionStatus, 8, "Remediation Action Status");
        }

        /// <summary>
        /// Converts the user to CSV record.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>
        /// The CSV record item
        /// </returns>
        protected override CompromisedUsersReportCsvRecordItem ConvertUserToCsvRecord(ActiveDirectoryUser user)
        {
            return CompromisedUsersReportCsvRecordItem.CreateFromActiveDirectoryUser(user);
        }

        /// <summary>
        /// Disposes controller resources
        /// </summary>
        /// <param name="disposing">True if disposing, else false. </param>
        protected override void Dispose(bool disposing)
        {
            // The selection is cleared and references are dropped before the base dispose runs.
            selectedUsers.Clear();
            uniqueIdGenerator = null;
            adDataAccessProvider = null;
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Determines if the user is selected
        /// </summary>
        /// <param name="username">The username</param>
        public bool IsUserSelected(string username)
        {
            return selectedUsers.Contains(username);
        }

        /// <summary>
        ///  Sets the user <see cref="selected"/> state to <see cref="selected"/>
        /// </summary>
        /// <param name="username">The username</param>
        /// <param name="selected">Whether the user is selected</param>
        public void SetUserSelected(string username, bool selected)
        {
            if (selected)
                selectedUsers.Add(username);
            else
                selectedUsers.Remove(username);
        }

        /// <summary>
        /// Toggles the selected state of the username
        /// </summary>
        /// <param name="username">The username to toggle selected state on</param>
        public void ToggleUserSelected(string username)
        {
            SetUserSelected(username, !IsUserSelected(username));
        }

        /// <summary>
        /// Initializes the sorting
        /// </summary>
        protected override void InitializeSorting()
        {
            base.InitializeSorting();
            // The base reset runs first, then the column is set back to the report's initial sort
            // column.
            SortColumn = initialSortColumnIndex;
        }

        /// <summary>
        /// Gets the default report file path.
        /// </summary>
        /// <returns>
        /// Gets the default report file path
        /// </returns>
        protected override string GetDefaultReportFilename()
        {
            return "CompromisedOrOutOfPolicyUsersRemediationStatusReport.csv";
        }

        /// <summary>
        /// Forces a password change on the next login for the provided users.
        /// </summary>
        /// <returns>True if force password change action is initiated for users, else false.</returns>
        public bool ForcePasswordChangeForAccounts()
        {
            // The selection is copied into an array so the action works on a fixed snapshot even
            // if the selection changes afterwards.
            return ForcePasswordChangeForAccounts(selectedUsers.ToArray());
        }

        /// <summary>
        /// This method will tell the tooltip manager to show the policy applied explanation 
        /// </summary>
        public void ShowPolicyAppliedTooltip()
        {
            // The tooltip is attached to the user grid control, and HideLastShownTooltip detaches
            // it again.
            TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, "Policy Applied", ToolTipIcon.Info, PolicyAppliedToolTipText, false);
            TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
        }

        /// <summary>
        /// This method will tell the tooltip manager to show the original action taken explanation 
        /// </summary>
        public void ShowOriginalActionTakenTooltip()
        {
            TooltipManager.RegisterTooltip(ViewContext.UserDisplayViewControl.AsControl, "Original Action Taken", ToolTipIcon.Info, OriginalActionTakenToolTipText, false);
            TooltipManager.ShowTooltip(ViewContext.UserDisplayViewControl.AsControl);
        }

        /// <summary>
        /// This method hides any tooltip last shown via calls to Show***()
        /// </summary>
        public override void HideLastShownTooltip()
        {
            base.HideLastShownTooltip();
            // The base hide runs first, then the registration is removed so the next tooltip can
            // register on the same control.
            TooltipManager.DeRegisterTooltip(ViewContext.UserDisplayViewControl.AsControl);
        }

        /// <summary>
        /// Forces a password change on the next login for the provided users.
        /// </summary>
        /// <param name="selectedUsernames">The selected users</param>
        /// <param name="isFromDetails">True if the request is from user details dialog, else false</param>
        /// <returns>True if force password change action is initiated for users, else false.</returns>
        private bool ForcePasswordChangeForAccounts(IReadOnlyList<string> selectedUsernames, bool isFromDetails = false)
        {
            return HandleRequestedOperation(selectedUsernames, isFromDetails,
                "Set the selected user account(s) to force a password change on their next login?  This will override any pending remediation action in effect for these users.  For example, if a user was set to a delayed remediation action (e.g. force password change after a certain number of hours), this will cancel that action.  Continue?",
                "Overriding Remediation Action to Force Password Change", (requestingUser, s) =>
                {
                    // The whole input list is returned, so every selected user is reported as
                    // processed.
                    UpdateCompromisedUserActionsAndQueueForProcessing(requestingUser, s, RemediationActionType.RequireAccountPasswordChangeOnNextLogin);
                    return s;
                });
        }

        /// <summary>
        /// Disables the accounts for the selected users.
        /// </summary>
        /// <returns>True if disable user action is initiated for users, else false.</returns>
        public bool DisableAccounts()
        {
            return DisableAccounts(selectedUsers.ToArray());
        }

        /// <summary>
        /// Disables the accounts for the provided users.
        /// </summary>
        /// <param name="selectedUsernames">The selected users</param>
        /// <param name="isFromDetails">True if the request is from user details dialog, else false</param>
        /// <returns>True if disable user action is initiated for users, else false.</returns>
        private bool DisableAccounts(IReadOnlyList<string> selectedUsernames, bool isFromDetails = false)
        {
            return HandleRequestedOperation(selectedUsernames, isFromDetails, "Disable the selected user account(s)?  This will override any pending remediation action in effect for these users.  For example, if a user was set to a delayed remediation action (e.g. force password change after a certain number of hours), this will cancel that action.  Continue?",
                "Overriding the previous remediation action to now Disable accounts", (requestingUser, s) =>
                {
                    // The whole input list is returned, so every selected user is reported as
                    // processed.
                    UpdateCompromisedUserActionsAndQueueForProcessing(requestingUser, s, RemediationActionType.DisableAccount);
                    return s;
                });
        }

        /// <summary>
        /// Sends a notification email to the selected users informing them that their passwords have been compromised.
        /// </summary>
        /// <returns>True if send user notification action is initiated for users, else false.</returns>
        public bool SendUserNotificationEmail()
        {
            return SendUserNotificationEmail(selectedUsers.ToArray());
        }

        /// <summary>
        /// Sends a notification email to the provided users;.
        /// </summary>
        /// <param name="selectedUsernames">The selected users</param>
        /// <param name="isFromDetails">True if the request is from user details dialog, else false</param>
        /// <returns>True if send user notification action is initiated for users, else false.</returns>
        private bool SendUserNotificationEmail(IReadOnlyList<string> selectedUsernames, bool isFromDetails = false)
        {
            var countOfUsersRequestedForNotification = selectedUsernames.Count;
            // An empty list returns at once, before any singular or plural wording is chosen.
            if (countOfUsersRequestedForNotification == 0)
                return false;

            // The singular or plural choice sets both the prompt wording and how the
            // missing-address case is handled below.
            var isSingular = countOfUsersRequestedForNotification == 1;

            return HandleRequestedOperation(selectedUsernames, isFromDetails,
                isSingular
                    ? SendEmailNotificationEmailConfirmTextSingular
                    : SendEmailNotificationEmailConfirmTextPlural,
                isSingular
                    ? SendEmailNotificationEmailActionTextSingular
                    : SendEmailNotificationEmailActionTextPlural, (requestingUser, s) =>
                    {
                        // The cache is asked for every account without an email address, and the
                        // result is then narrowed to the chosen users. Matching ignores case, like
                        // the selection set.
                        var usernamesWithoutEmailAddress = SqlHandler.GetUsernamesOfAccountsWithoutEmailAddress();
                        var usernamesWithoutEmailAddressChosenForNotification = usernamesWithoutEmailAddress
                            .Intersect(s, StringComparer.OrdinalIgnoreCase).ToArray();
                        if (usernamesWithoutEmailAddressChosenForNotification.Any())
                        {
                            // With a single user there is no one left to notify, so the user is
                            // told and the operation stops without writing anything.
                            if (isSingular)
                            {
                                MessageBoxProvider.Show(ViewContext,
                                    SendEmailNotificationEmailMissingEmailTextFormatSingular,
                                    Constants.CurrentAppTitle,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                return null;
                            }

                            var countWithMissingEmailAddresses = usernamesWithoutEmailAddressChosenForNotification.Length;
                            var totalCountOfSelectedUsers = s.Count;
                            // If every selected user lacks an address there is nothing to send, so
                            // the operation stops. For example, 3 of 3 missing ends here, while 2
                            // of 5 goes on to the Yes/No prompt.
                            if (countWithMissingEmailAddresses == totalCountOfSelectedUsers)
                            {
                                MessageBoxProvider.Show(ViewContext,
                                    SendEmailNotificationEmailAllSelectedUsersMissingEmailText, Constants.CurrentAppTitle,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                return null;
                            }

                            // Plural case with some addresses missing: the format shows the
                            // missing count first, then the total, as in "2 of the 5 selected
                            // user(s)". Declining ends the operation with no changes.
                            if (MessageBoxProvider.Show(ViewContext, 
                                    string.Format(SendEmailNotificationEmailMissingEmailTextFormatPlural,
                                        countWithMissingEmailAddresses,
                                        totalCountOfSelectedUsers),
                                    Constants.CurrentAppTitle,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            {
                                return null;
                            }

                            // The skipped users are logged so an administrator can see afterwards
                            // who was not emailed.
                            LoggerService.Warn(LogEventCategory.SaasUsage,
                                LogEventFunctionalArea.ActiveDirectoryAccess,
                                $"The following users do not have an Email address in Active Directory and cannot be emailed:\r\n{string.Join(",", usernamesWithoutEmailAddressChosenForNotification)}");
                        }

                        // Only users that have an address get a notify override. Removal ignores
                        // case, matching how the names were found.
                        var usersToNotify = s.Except(usernamesWithoutEmailAddressChosenForNotification, StringComparer.OrdinalIgnoreCase).ToArray();
                        UpdateCompromisedUserActionsAndQueueForProcessing(requestingUser, usersToNotify,
                            RemediationActionType.NotifyUserAdditionalResources);
                        return usersToNotify;
                    });
        }

        /// <summary>
        /// Sets user select state for all users in data source
        /// </summary>
        /// <param name="selected"></param>
        public void SetDisplayUsersSelectedState(bool selected)
        {
            // The selection is cleared first, so selecting false leaves nothing selected.
            // Selecting true then selects only the users in the current filtered result, not users
            // hidden by the filter.
            selectedUsers.Clear();
            var userCount = GetFilteredUserCountDetails().UserCount;
            for (var index = 0; index < userCount; index++)
            {
                var user = GetUser(index);
                // Rows the page cache cannot return come back as null and are skipped, so they are
                // not selected.
                if (user != null)
                    SetUserSelected(user.Username, selected);
            }
        }

        /// <summary>
        /// Updates the control states based off the cache status and the row count.
        /// </summary>
        /// <param name="cacheStatus">The cache status.</param>
        /// <param name="rowCount">The row count.</param>
        protected override void UpdateControlStates(UserReportCacheState cacheStatus, int rowCount)
        {
            // Actions are enabled only when the cache is not updating, the grid has rows and at
            // least one user is selected.
            var enableActions = cacheStatus != UserReportCacheState.Updating && rowCount > 0 && selectedUsers.Any();

            ViewContext.ButtonDisableAccounts.Enabled = enableActions;
            ViewContext.ButtonForcePasswordChange.Enabled = enableActions;
            ViewContext.ButtonDisableAccounts.Enabled = enableActions;
            ViewContext.ButtonSendUserNotificationEmail.Enabled = enableActions;

            // The base update runs after the buttons are set, so anything it changes takes
            // precedence.
            base.UpdateControlStates(cacheStatus, rowCount);
        }

        /// <summary>
        /// Tells the session data to update data from an external source.
        /// </summary>
        public new bool RefreshData()
        {
            // The selection is cleared only when the cache update succeeded or was not needed. If
            // the update failed, the current selection is kept.
            var cacheUpdatedOrNoNeedToUpdate = UpdateCache();
            if (cacheUpdatedOrNoNeedToUpdate)
            { 
                selectedUsers.Clear();
            }
            return cacheUpdatedOrNoNeedToUpdate;
        }

        /// <summary>
        /// Handles actions to do after cache update is completed
        /// </summary>
        protected override void CacheUpdateCompleted()
        {
            base.CacheUpdateCompleted();
            // Loads the policy names found in the refreshed data. The view is updated through
            // InvokeAsync because this completion handler may not run on the UI thread.
            var appliedPolicyNames = SqlHandler.GetDistinctAppliedPoliciesForCompromisedUsers();
            ViewContext.InvokeAsync(() => ViewContext.SetAvailableMonitoringPoliciesToFilter(appliedPolicyNames));
            // The policy filter is reset to empty, meaning no policy filter, so a policy that no
            // longer exists in the new data does not stay applied.
            filterPolicyName = string.Empty;
        }

        /// <summary>
        /// Shows the compromise user details.
        /// </summary>
        /// <param name="user">The user.</param>
        public void ShowCompromiseUserDetails(ActiveDirectoryUser user)
        {
            if (user == null)
                return;

            // Disposing the modal after it closes frees its window. The handler is attached only
            // for the time the modal is shown.
            using (var modal = compromisedUserDetailsViewFactory())
            {
                modal.ApplyAction += DetailsOnApplyAction;
                try
                {
                    modal.ShowModal(ViewContext, user);
                }
                finally
                {
                    // The handler is detached in finally so a disposed modal never keeps this
                    // controller alive or calls back into it.
                    modal.ApplyAction -= DetailsOnApplyAction;
                }
            }
        }

        /// <summary>
        /// Executes the operation requested from the Details modal.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CompromisedUserOverrideActionEventArgs"/> instance containing the event data.</param>
        private void DetailsOnApplyAction(object sender, CompromisedUserOverrideActionEventArgs e)
        {
            // A blank username cannot identify an account, so the request is ignored.
            if (string.IsNullOrWhiteSpace(e.Username))
                return;

            var applyActionSuccessful = false;
            // Each action is run as a one-user list, with isFromDetails set to true so the grid
            // selection is kept.
            switch (e.Action)
            {
                case RemediationActionType.RequireAccountPasswordChangeOnNextLogin:
                    applyActionSuccessful = ForcePasswordChangeForAccounts(new[] { e.Username }, true);
                    break;
                case RemediationActionType.DisableAccount:
                    applyActionSuccessful = DisableAccounts(new[] { e.Username }, true);
                    break;
                case RemediationActionType.NotifyUserAdditionalResources:
                    applyActionSuccessful = SendUserNotificationEmail(new[] { e.Username }, true);
                    break;
            }

            // Leaves e.UpdateUser unset when nothing was applied, so the dialog keeps showing its
            // current data.
            if (!applyActionSuccessful)
                return;

            // The user is reloaded from the cache, which already holds the override, and its
            // status is recomputed so the details dialog can show the new remediation state.
            var user = SqlHandler.GetUserByUsername(e.Username);
            if (user != null)
            {
                user.RefreshStatus(DateTimeProvider, Settings, MachinePersistentSettings, LicenseManager);
                e.UpdateUser = user;
            }
        }

        /// <summary>
        /// Updates the compromised user remediation action for the provided users and queues them for processing
        /// </summary>
        /// <param name="currentUser">The current user requesting the remediation action be applied</param>
        /// <param name="selectedUsernames">The selected users</param>
        /// <param name="actionToApply">The remediation action to queue for the users</param>
        private void UpdateCompromisedUserActionsAndQueueForProcessing(string currentUser,
            IReadOnlyList<string> selectedUsernames, RemediationActionType actionToApply)
        {
            // The security problem handler is switched on only while directory writes are in
            // progress. The finally block switches it off again even when a write throws.
            SecurityProblemHandler.Enabled = true;
            try
            {
                foreach (var username in selectedUsernames)
                {
                    // Each user is read back from the report cache so the override carries that
                    // user's current effective notify setting and email address.
                    var user = SqlHandler.GetUserByUsername(username);
                    var overrideAction = new OverrideRemediationAction
                    {
                        Id = uniqueIdGenerator.NewId(),
                        OverrideRequestedBy = currentUser,
                        Action = actionToApply,
                        NotifyAffectedUser = user.EffectivePolicyNotifyUser,
                        AccountEmail = user.Email,
                        Timestamp = DateTimeProvider.Now
                    };
                    // The container is keyed by both the account's native GUID and a freshly
                    // generated override id, so repeated overrides for one user go to separate
                    // containers.
                    var containerId = AdContainerId.GarsaviaCompromisedUserOverride(user.NativeGuid, overrideAction.Id);
                    var containerDistinguishedName = containerId.DistinguishedName.ToString();

                    // The override is written to Active Directory first. The cached row is changed
                    // only after the write returns, so a failed write leaves the cache showing the
                    // previous status.
                    adDataAccessProvider.WriteUrlPayload(containerDistinguishedName, overrideAction);

                    user.CompromiseData.ApplyOverride(overrideAction);
                    // Replacing the cached user lets the grid show the new remediation status
                    // without a full cache rebuild.
                    cacheWriter.ReplaceUser(user, UserReportVariant.None);
                }
                // The display is refreshed once after the whole batch rather than once per user.
                UpdateDisplay(); 
            }
            finally
            {
                SecurityProblemHandler.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the policy requested operation
        /// </summary>
        /// <param name="selectedUsernames">The usernames of the selected users</param>
        /// <param name="isFromDetails">True if the request is from user details dialog, else false</param>
        /// <param name="confirmMessage">The confirmation message to show</param>
        /// <param name="actionText">The action text after Current user:</param>
        /// <param name="run">The method to actually process the action</param>
        /// <returns>True if action was ok to proceed with, otherwise false</returns>
        private bool HandleRequestedOperation(IReadOnlyList<string> selectedUsernames, bool isFromDetails, string confirmMessage, 
            string actionText, Func<string, IReadOnlyList<string>, IReadOnlyList<string>> run)
        {
            // Returns before any prompt, so an empty selection never shows a confirmation dialog.
            if (!selectedUsernames.Any()) return false;

            var dialogResult = MessageBoxProvider.Show(ViewContext,
                confirmMessage,
                "Garsavia for Active Directory", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Anything other than Yes, including closing the dialog, counts as declining, and
            // nothing is written.
            if (dialogResult != DialogResult.Yes) return false;

            try
            {
                var currentUser = Utilities.GetCurrentProcessUsername(LoggerService);
                // The callback returns the usernames the action was actually applied to, which can
                // be fewer than those passed in. For example, notifying five users where two lack
                // an email address returns three names, and only those three are logged.
                var usernamesActionPerformedOn = run(currentUser, selectedUsernames);
                // A null or empty result means the callback stopped early (a declined prompt or no
                // user with an email address), so nothing is logged, no "Request processed." box
                // is shown and the caller gets false.
                if (usernamesActionPerformedOn?.Any() != true)
                    return false;
                LogCurrentUserAndActionToPerform(currentUser, actionText, usernamesActionPerformedOn);
                // When the request comes from the details dialog, the grid selection is kept
                // because that action targets one user opened from the grid, not the checked set.
                UpdateStateAfterActionPerformedOnSelectedUsers(!isFromDetails);
                UpdateDisplay();
            }
            catch (Exception ex)
            {
                LoggerService.Warn(LogEventCategory.FatalError, LogEventFunctionalArea.ActiveDirectoryAccess,
                    $"Unable to perform action {actionText}. {ex}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Logs the current user and action to perform.
        /// </summary>
        /// <param name="currentUser">The current user.</param>
        /// <param name="actionToPerform">The action to perform.</param>
        /// <param name="usernames">The usernames actions will be taken against</param>
        private void LogCurrentUserAndActionToPerform(string currentUser, string actionToPerform, IReadOnlyList<string> usernames)
        {
            var logMessage = new System.Text.StringBuilder();
            logMessage.AppendLine($@"Current user: {currentUser} is {actionToPerform} for the following users:");
            logMessage.AppendLine(string.Join(Environment.NewLine, usernames));
            LoggerService.Info(LogEventCategory.FatalError, LogEventFunctionalArea.ActiveDirectoryAccess,logMessage.ToString());
        }

        /// <summary>
        /// Updates the state after action performed on selected users.
        /// </summary>
        /// <param name="clearUsers">if set to <c>true</c> [clear users].</param>
        private void UpdateStateAfterActionPerformedOnSelectedUsers(bool clearUsers = false)
        {
            if (clearUsers)
            {
                // The selection is cleared before the confirmation box, so the button states are
                // already up to date when UpdateDisplay runs afterwards.
                selectedUsers.Clear();
            }

            MessageBoxProvider.Show(ViewContext, "Request processed.",
                "Garsavia for Active Directory", MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Selected users changed; update control states.
        /// </summary>
        public void SelectedUsersChanged()
        {
            if (selectedUsers.Any())
            {
                ViewContext.ButtonForcePasswordChange.Enabled = true;
                ViewContext.ButtonDisableAccounts.Enabled = true;
                ViewContext.ButtonSendUserNotificationEmail.Enabled = true;
            }
            else
            {
                ViewContext.ButtonForcePasswordChange.Enabled = false;
                ViewContext.ButtonDisableAccounts.Enabled = false;
                ViewContext.ButtonSendUserNotificationEmail.Enabled = false;
            }

            // Uses N0 formatting, so large counts are shown with group separators, for example
            // 1,234.
            ViewContext.LabelSelectedCountValue.Text = string.Format("{0:N0}", selectedUsers.Count);
        }

        /// <summary>
        /// Filters by policy name.
        /// </summary>
        /// <param name="policyName">Name of the policy.</param>
        public void FilterByPolicyName(string policyName)
        {
            // A new policy filter keeps the current selection. Only RefreshData,
            // SetDisplayUsersSelectedState or a completed grid action clears it.
            filterPolicyName = policyName;
            UpdateDisplay();
        }

        /// <summary>
        /// Updates the display.
        /// </summary>
        protected override void UpdateDisplay()
        {
            base.UpdateDisplay();
            // Button states and the selected count are updated after every display refresh, so
            // they always match the current selection.
            SelectedUsersChanged();
        }
    }
}
