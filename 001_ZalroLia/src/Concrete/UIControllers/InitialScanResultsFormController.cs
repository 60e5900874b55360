/*
 * Backs the scan results form, a per-account list of password scan findings. The user checks rows,
 * assigns a remediation to them (disable the account, force a password change, or none), sorts by
 * column, exports to CSV and applies the pending remediations on exit. Reload fills data, and
 * UpdateDisplayData rebuilds displayData as a sorted copy of it, then pushes the row count, header
 * arrow and footer totals to the view. Check and remediation methods change items reached through
 * displayData, which hold the same object references as data. ApplyRemediations runs the
 * remediation loop on a background task behind a modal progress dialog, and exitConfirmed then
 * lets NotifyFormClosing skip its prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroLia.Abstract;
using ZalroLia.Abstract.ReportingSupport.Csv;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace ZalroLia.Concrete.UIControllers
{
    public class InitialScanResultsFormController : BasePageController<IInitialScanResultsFormView>, IInitialScanResultsFormController
    {
        /// <summary>
        /// Its header map is set up on each call to ExportToCsv, just before writing.
        /// </summary>
        private readonly ICsvFileWriter<InitialScanResultItem> csvWriter;
        private readonly IRemediationProvider remediationProvider;
        private readonly Func<IGenericProgressDialog> progressDialogFactory;
        /// <summary>
        /// Full, unsorted item set from the last Reload; displayData below is rebuilt from it on
        /// every sort or remediation change.
        /// </summary>
        private List<InitialScanResultItem> data;
        private List<InitialScanResultItem> displayData;
        /// <summary>
        /// Column index that UpdateDisplayData switches on (0 to 8); a value with no matching case
        /// leaves displayData as it was.
        /// </summary>
        private int sortColumn;
        private bool sortAscending;
        /// <summary>
        /// Set just before the controller closes the view itself, so NotifyFormClosing lets that
        /// close through without asking again.
        /// </summary>
        private bool exitConfirmed;

        public InitialScanResultsFormController(IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, ILoggerService loggerService, IMessageBoxProvider messageBoxProvider, ICsvFileWriter<InitialScanResultItem> csvWriter, ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IVolatileAppState volatileAppState, IRemediationProvider remediationProvider, Func<IGenericProgressDialog> progressDialogFactory, IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager) : base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
        {
            this.csvWriter = csvWriter;
            this.remediationProvider = remediationProvider;
            this.progressDialogFactory = progressDialogFactory;
            // Both lists start empty, so queries made before Reload return false, and GetItem
            // returns the placeholder item.
            this.data = new List<InitialScanResultItem>();
            this.displayData = new List<InitialScanResultItem>();
            this.sortColumn = 0;
            this.sortAscending = true;
        }

        public bool HasCompromisedAccounts()
        {
            // BadPassword covers both weak and exposed passwords, as PopulateFooter's split on
            // Exposed shows.
            return this.displayData.Any(x => x.BadPassword);
        }

        public bool AnyItemsChecked()
        {
            return this.displayData.Any(x => x.Checked);
        }

        /// <summary>
        /// Changes item state only and makes no view call; callers that need the list re-sorted
        /// call UpdateDisplayData afterwards.
        /// </summary>
        public void SetCheckStateAllItems(bool isChecked)
        {
            foreach (var item in this.displayData)
            {
                item.Checked = isChecked;
            }
        }

        public void SetCheckStateAllCompromisedItems(bool isChecked)
        {
            // Every row is overwritten: with true, bad-password rows become checked and all others
            // unchecked; with false every row is unchecked.
            foreach (var item in this.displayData)
            {
                item.Checked = (item.BadPassword && isChecked);
            }
        }

        public void ToggleCheckStateAllItems()
        {
            // Each row flips independently, so with three rows checked out of ten, seven end up
            // checked.
            foreach (var item in this.displayData)
            {
                item.Checked = !item.Checked;
            }
        }

        /// <summary>
        /// Returns true to cancel the close. After a controller-driven exit it returns false at
        /// once; otherwise any answer but Yes keeps the form open.
        /// </summary>
        public bool NotifyFormClosing()
        {
            if (this.exitConfirmed)
            {
                return false;
            }

            return (MessageBoxProvider.Show(ViewContext, "Are you sure you want to close the dialog? Any pending remediations will not be applied.", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes);
        }

        public void ConfirmForcePasswordChangeCheckedAccounts()
        {
            if (this.MessageBoxProvider.Show(this.ViewContext, "Would you like to force these users to change their passwords on their next login?", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                // GetCheckedItems is a lazy filter, so it must be enumerated here before the
                // checks are cleared below, or it would yield nothing.
                foreach (var item in GetCheckedItems())
                {
                    item.SelectedRemediation = InitialScanRemediationKind.ForcePasswordChange;
                }

                SetCheckStateAllItems(false);

                // Re-sorting is needed because column 0 orders by Checked and column 8 by
                // SelectedRemediation, both of which just changed.
                UpdateDisplayData();
            }
        }

        public void ConfirmDisableCheckedAccounts()
        {
            if (this.MessageBoxProvider.Show(this.ViewContext, "Would you like to disable the checked user accounts?", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                foreach (var item in GetCheckedItems())
                {
                    item.SelectedRemediation = InitialScanRemediationKind.DisableAccount;
                }

                SetCheckStateAllItems(false);

                UpdateDisplayData();
            }
        }

        public void ConfirmClearRemediationOnCheckedAccounts()
        {
            if (this.MessageBoxProvider.Show(this.ViewContext, "Would you like to clear the remediation option on the checked user accounts?", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                foreach (var item in GetCheckedItems())
                {
                    item.SelectedRemediation = InitialScanRemediationKind.None;
                }

                SetCheckStateAllItems(false);

                UpdateDisplayData();
            }
        }

        public void ConfirmApplyRemediationsAndExit()
        {
            // First case: at least one bad-password row has no remediation while at least one row
            // does. For example, two compromised rows with one set to DisableAccount lands here,
            // not in the next branch.
            if (this.displayData.Any(x => x.BadPassword && x.SelectedRemediation == InitialScanRemediationKind.None) && this.displayData.Any(x => (x.SelectedRemediation != InitialScanRemediationKind.None)))
            {
                if (MessageBoxProvider.Show(ViewContext, "You have compromised accounts without any remediation specified for them. Are you sure you want to proceed with remediating the other accounts?", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    ApplyRemediations();
                    exitConfirmed = true;

                    ViewContext.Close();
                }
            }
            else if (this.displayData.Any(x => (x.SelectedRemediation != InitialScanRemediationKind.None)))
            {
                // Some rows have remediations and no compromised row is left without one.
                if (MessageBoxProvider.Show(ViewContext, "Apply pending remediations now?", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    ApplyRemediations();
                    exitConfirmed = true;

                    ViewContext.Close();
                }
            }
            else if (this.displayData.Any(x => x.BadPassword && x.SelectedRemediation == InitialScanRemediationKind.None))
            {
                // Nothing is pending but compromised rows remain unremediated; Yes closes without
                // applying anything.
                if (MessageBoxProvider.Show(ViewContext, "You have compromised accounts without any remediation specified for them. Are you sure you want to proceed?", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    exitConfirmed = true;

                    ViewContext.Close();
                }
            }
            else
            {
                // No pending remediations and no unremediated compromised rows, so the form closes
                // without a prompt.
                exitConfirmed = true;
                ViewContext.Close();
            }
        }

        public void ConfirmCancelExit()
        {
            // exitConfirmed stays false here, so NotifyFormClosing still asks before pending
            // remediations are discarded.
            ViewContext.Close();
        }

        /// <summary>
        /// Writes displayData, so the file follows the on-screen sort order and has no check-state
        /// column. The inner finally restores the cursor before the outer catch logs the error and
        /// shows the warning. The success message appears only after Write returns.
        /// </summary>
        public void ExportToCsv(string filename)
        {
            try
            {
                SetWaitCursor(true);

                try
                {
                    // The number is the column position in the file (0 to 7), which is separate
                    // from the list view's sort indexes in UpdateDisplayData.
                    this.csvWriter.HeaderMap.Map(x => x.AccountName, 0, "Username");
                    this.csvWriter.HeaderMap.Map(x => x.BadPasswordText, 1, "Password Weak/Compromised");
                    this.csvWriter.HeaderMap.Map(x => x.NumberOfAccountsWithSameHash, 2, "Number of Accounts with Same Password");
                    this.csvWriter.HeaderMap.Map(x => x.IsAdministrator, 3, "Administrator");
                    this.csvWriter.HeaderMap.Map(x => x.PasswordNeverExpires, 4, "Password Never Expires");
                    this.csvWriter.HeaderMap.Map(x => x.PasswordExpired, 5, "Password Expired");
                    this.csvWriter.HeaderMap.Map(x => x.AccountStale, 6, "Account Stale");
                    this.csvWriter.HeaderMap.Map(x => x.SelectedRemediationText, 7, "Selected Remediation");

                    this.csvWriter.Write(filename, this.displayData);

                    this.MessageBoxProvider.Show(this.ViewContext, $"The CSV file was successfully saved.", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                finally
                {
                    SetWaitCursor(false);
                }
            }
            catch(Exception ex)
            {
                LoggerService.Error(LogEventCategory.DirectoryVisibility, LogEventFunctionalArea.DirectoryVisibility, ex, $"Failed to export report to CSV file: {ex.Message}");

                this.MessageBoxProvider.Show(this.ViewContext, $"An error occurred saving the CSV file. See the Garsavia for Active Directory logs for further details.", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        public string GetDefaultReportFilename()
        {
            return $"DomainInitialPasswordScanResults.csv";
        }

        public InitialScanResultItem GetItem(int index)
        {
            // Indexes outside the current list return a fresh placeholder item with an empty name
            // instead of throwing.
            if (index >= 0 && index < this.displayData.Count)
            {
                return this.displayData[index];
            }

            return new InitialScanResultItem() { AccountName = string.Empty };
        }

        /// <summary>
        /// Replaces the whole item set and keeps the current sort column and direction when
        /// rebuilding the display.
        /// </summary>
        public void Reload(InitialScanResults scanResults)
        {
            this.data.Clear();
            this.data.AddRange(scanResults.Items);

            this.UpdateDisplayData();

            if(scanResults.ExceededLicensedUserCount)
            {
                // Runs off the UI thread so Reload returns at once. The message box is marshalled
                // back through the view's Invoke, and the null-conditional skips it if the view is
                // gone by then.
                this.TaskFactory.Run(() =>
                {
                    //wait a bit so the scan results window will be open and we can properly assign it as the owner window for the license limit error message dialog
                    this.WaitService.Wait(TimeSpan.FromMilliseconds(500));

                    // Plan values are read on the background thread and captured by the closure
                    // passed to Invoke.
                    var planType = this.LicenseManager.Plan.PlanType;
                    var enforceLicenseLimits = this.LicenseManager.Plan.EnableLicenseEnforcement;

                    this.ViewContext?.Invoke(new Action(() =>
                    {
                        //set the parent window to the scan results window so we can always see it, even if it's behind other windows
                        this.MessageBoxProvider.ShowInsufficientLicenseMessage(this.ViewContext, planType, enforceLicenseLimits, System.Windows.Forms.MessageBoxIcon.Warning);
                    }));
                });
            }
        }

        public void Sort(int columnIndex)
        {
            // Choosing a new column always starts ascending; choosing the same column again
            // toggles direction. From column 0, Sort(3) gives column 3 ascending, and a second
            // Sort(3) gives column 3 descending.
            if (columnIndex != this.sortColumn)
            {
                this.sortColumn = columnIndex;
                this.sortAscending = true;
            }
            else
            {
                this.sortAscending = !this.sortAscending;
            }

            UpdateDisplayData();
        }

        protected override void Dispose(bool disposing)
        {
            // Both lists are emptied before the base class disposes its own state.
            this.displayData.Clear();
            this.data.Clear();

            base.Dispose(disposing);
        }

        private IEnumerable<InitialScanResultItem> GetCheckedItems()
        {
            // Lazy: it reflects Checked values at the moment it is enumerated, not at the moment
            // it is called.
            return this.displayData.Where(x => x.Checked);
        }

        private void UpdateDisplayData()
        {
            //update the UI for a list change
            ViewContext.BeginListUpdate();

            // The finally block always runs EndListUpdate to match BeginListUpdate and resets the
            // row count, even if sorting throws.
            try
            {
                //sort the data 
                switch (this.sortColumn)
                {
                    case 0:
                        // Check column: unchecked rows come first because false sorts before true,
                        // and then rows are ordered by name.
                        this.displayData = this.data.OrderBy(x => x.Checked).ThenBy(x => x.AccountName).ToList();
                        break;
                    case 1:
                        this.displayData = this.data.OrderBy(x => x.AccountName).ToList();
                        break;
                    case 2:
                        // Sorted by the display text, so order is alphabetical on that string
                        // rather than by any underlying severity.
                        this.displayData = this.data.OrderBy(x => x.BadPasswordText).ThenBy(x => x.AccountName).ToList();
                        break;
                    case 3:
                        this.displayData = this.data.OrderBy(x => x.NumberOfAccountsWithSameHash).ThenBy(x => x.AccountName).ToList();
                        break;
                    case 4:
                        this.displayData = this.data.OrderBy(x => x.IsAdministrator).ThenBy(x => x.AccountName).ToList();
                        break;
                    case 5:
                        this.displayData = this.data.OrderBy(x => x.PasswordNeverExpires).ThenBy(x => x.AccountName).ToList();
                        break;
                    case 6:
                        this.displayData = this.data.OrderBy(x => x.PasswordExpired).ThenBy(x => x.AccountName).ToList();
                        break;
                    case 7:
                        this.displayData = this.data.OrderBy(x => x.AccountStale).ThenBy(x => x.AccountName).ToList();
                        break;
                    case 8:
                        this.displayData = this.data.OrderBy(x => x.SelectedRemediation).ThenBy(x => x.AccountName).ToList();
                        break;
                }

                if (!sortAscending)
                {
                    // Descending is the ascending list reversed, so the AccountName tie-break
                    // reverses too. Column 4 descending lists administrators first, with names
                    // running Z to A.
                    this.displayData.Reverse();
                }
            }
            finally
            {
                //set the row count on the list view
                var count = this.displayData.Count;
                // The view is told how many rows exist; GetItem then serves individual rows by
                // index.
                this.ViewContext.RowCount = count;
                this.ViewContext.EndListUpdate();

                //sort the table to match the data we just sorted (and set an up or down arrow to show the direction)
                this.ViewContext.UpdateColumnHeader(this.sortColumn, this.sortAscending);

                // Totals are recomputed from displayData on every rebuild, so they track Reload,
                // but not check changes, which leave the counts unaffected.
                PopulateFooter();
            }
        }

        private void PopulateFooter()
        {
            // Each bad-password account counts in exactly one of the weak and compromised totals,
            // split by Exposed. "N0" formats with the current culture's grouping, for example
            // 12345 as "12,345" in en-US.
            var totalUsers = this.displayData.Count;
            var weakPasswordUsers = this.displayData.Count(x => x.BadPassword && !x.Exposed);
            var compromisedUsers = this.displayData.Count(x => x.BadPassword && x.Exposed);
            var accountsWithSameHash = this.displayData.Count(x => x.NumberOfAccountsWithSameHash > 0);
            var administrators = this.displayData.Count(x => x.IsAdministrator);
            var neverExpireAccounts = this.displayData.Count(x => x.PasswordNeverExpires);
            var expiredAccounts = this.displayData.Count(x => x.PasswordExpired);
            var staleAccounts = this.displayData.Count(x => x.AccountStale);

            this.ViewContext.LabelUserCount.Text = totalUsers.ToString("N0");
            this.ViewContext.LabelWeakPasswordUserCount.Text = weakPasswordUsers.ToString("N0");
            this.ViewContext.LabelCompromisedPasswordUserCount.Text = compromisedUsers.ToString("N0");
            this.ViewContext.LabelAccountsSharingPasswordsCount.Text = accountsWithSameHash.ToString("N0");
            this.ViewContext.LabelAdminCount.Text = administrators.ToString("N0");
            this.ViewContext.LabelNonExpiringUserCount.Text = neverExpireAccounts.ToString("N0");
            this.ViewContext.LabelExpiredUserCount.Text = expiredAccounts.ToString("N0");
            this.ViewContext.LabelStaleAccountCount.Text = staleAccounts.ToString("N0");
        }

        private void ApplyRemediations()
        {
            //get the default policy to use to record remediations
            var defaultPolicy = this.SettingsProvider.Load().SharedSettings.DefaultMonitoringPolicy;

            // The settings are loaded once, before the dialog is created, so every remediated user
            // in this run is recorded against the same policy.
            var progressDialog = this.progressDialogFactory.Invoke();

            Action<int, int, string> updateProgress = (done, total, text) =>
            {
                // updateProgress is called from the background task, so each update is marshalled
                // onto the dialog's thread through Invoke.
                progressDialog.Invoke(new Action(() =>
                {
                    progressDialog.SetProgress(done, total, text);
                }));
            };

            try
            {
                progressDialog.ShowModal(ViewContext, "Applying Remediations", () =>
                {
                    try
                    {
                        var task = this.TaskFactory.Run(() =>
                        {
                            //identify the users with remediations
                            updateProgress(0, 0, "Identifying users with remediations assigned.");
                            // Takes a snapshot list so the total stays fixed while items are
                            // processed.
                            var usersToRemediate = this.displayData.Where(u => u.SelectedRemediation != InitialScanRemediationKind.None).ToList();
                            var total = usersToRemediate.Count;
                            // Cancellation is checked before the loop and before each user. It
                            // stops between users, and users already remediated keep their
                            // changes.
                            if (progressDialog.Cancelled) return;

                            //apply the remediations
                            var done = 0;
                            foreach (var user in usersToRemediate)
                            {
                                if (progressDialog.Cancelled) break;

                                updateProgress(done, total, $"Remediating: {user.AccountName} ({user.SelectedRemediation})");
                                // A failure for one user is logged and counted as done, so the
                                // loop moves on to the next account and progress still advances.
                                try
                                {
                                    RemediateUser(user, defaultPolicy);
                                    updateProgress(done + 1, total, $"Remediated: {user.AccountName} ({user.SelectedRemediation})");
                                }
                                catch(Exception ex)
                                {
                                    updateProgress(done + 1, total, $"Failed to remediate: {user.AccountName} ({user.SelectedRemediation}) - {ex.Message}");
                                    LoggerService.Error(LogEventCategory.DirectoryVisibility, LogEventFunctionalArea.PasswordMonitoring, ex, $"Unable to remediate user: {user.AccountName} - {ex.Message}");
                                }

                                done++;
                            }
                        });

                        while (!task.WaitFor(TimeSpan.FromMilliseconds(250))) System.Windows.Forms.Application.DoEvents();

                        // Reached after the preceding loop sees the task finish. It waits 250 ms
                        // at a time and pumps Windows messages with DoEvents in between, so
                        // progress updates posted through Invoke can run meanwhile.
                        progressDialog.Close();
                    }
                    catch (Exception ex)
                    {
                        // Catches failures outside the per-user handling, such as an exception
                        // surfacing from the task wait, and reports them once.
                        this.LoggerService.Error(LogEventCategory.DirectoryVisibility, LogEventFunctionalArea.PasswordMonitoring, ex, $"Failed to remediate users: {ex.Message}");

                        this.MessageBoxProvider.Show(this.ViewContext, $"An error occurred while remediating users. See the Garsavia for Active Directory logs for further details.", "Garsavia for Active Directory", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                });
            }
            finally
            {
                // The dialog is disposed whether ShowModal returns normally or throws.
                progressDialog?.Dispose();
            }
        }

        /// <summary>
        /// Items whose remediation is None fall through both branches unchanged. The
        /// InvalidOperationException thrown here is caught per user in ApplyRemediations, whose log
        /// line includes the remediation kind.
        /// </summary>
        private void RemediateUser(InitialScanResultItem user, GarsaviaForAdSharedSettingsV5.MonitoringPolicy policy)
        {
            if (user.SelectedRemediation == InitialScanRemediationKind.DisableAccount)
            {
                //create a compromise tracking record for this user so the auditing/reporting will show the disabled account/password rotation
                var success = this.remediationProvider.CreateCompromiseTrackingRecordImmediateDisableAccount(user.AccountName, user.AccountEmail, false, CompromiseAlertType.None, policy.Id, policy.DisplayName, user.RejectReasons);

                // The directory change is made only when the tracking record was created, so
                // auditing never lacks a record for a disabled account; a false result skips the
                // disable and raises an error.
                if (success)
                {
                    this.remediationProvider.DisableUserAccount(user.AccountName);
                }
                else
                {
                    throw new InvalidOperationException("Unable to create the compromise tracking record for the user.");
                }
            }
            else if (user.SelectedRemediation == InitialScanRemediationKind.ForcePasswordChange)
            {
                //create a compromise tracking record for this user so the auditing/reporting will show the password rotation
                var success = this.remediationProvider.CreateCompromiseTrackingRecordImmediateForcePasswordChange(user.AccountName, user.AccountEmail, false, CompromiseAlertType.None, policy.Id, policy.DisplayName, user.RejectReasons);

                //force the user to reset their password on their next login
                if (success)
                {
                    // As in the disable branch, the directory change is made only after the
                    // tracking record exists.
                    this.remediationProvider.ForcePasswordChangeOnUserAccount(user.AccountName);
                }
                else
                {
                    // The message is the same as in the disable branch; the calling loop's
                    // progress and log text identify which remediation failed.
                    throw new InvalidOperationException("Unable to create the compromise tracking record for the user.");
                }
            }
        }
    }
}
