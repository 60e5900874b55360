/*
 * Shows one Active Directory user's compromise details in a read-only dialog and lets the operator
 * request a remediation action for that user. Each action button raises ApplyAction with the
 * chosen action and the current username. A handler may set UpdateUser on the event args, and the
 * form then refreshes itself from that user. SetFormFields is the one place that stores
 * currentUser and refills both the text boxes and the event log grid. It runs with null on
 * construction and on Close, and with a user in ShowModal.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Dialogs
{
    public partial class FormCompromisedUserDetails : Form, ICompromisedUserDetailsView
    {
        /// <summary>
        /// Turns a user's CompromiseData into the rows shown in the event log grid; used only by
        /// CreateEventLog.
        /// </summary>
        private readonly ICompromisedItemActionHistoryExtractor compromisedItemActionHistoryExtractor;

        /// <summary>
        /// Null whenever no user is shown; the action buttons then do nothing.
        /// </summary>
        private ActiveDirectoryUser currentUser = null;


        public FormCompromisedUserDetails(ICompromisedItemActionHistoryExtractor compromisedItemActionHistoryExtractor)
        {
            this.compromisedItemActionHistoryExtractor = compromisedItemActionHistoryExtractor;

            InitializeComponent();
            // Starts with empty fields and an empty grid until ShowModal supplies a user.
            SetFormFields(null);
        }

        public event EventHandler<CompromisedUserOverrideActionEventArgs> ApplyAction;


        public void ShowModal(IWin32Window parent, ActiveDirectoryUser user)
        {
            // Fields are filled before ShowDialog, which blocks until the dialog closes.
            SetFormFields(user);
            ShowDialog(parent);
        }


        private void buttonForcePasswordChange_Click(object sender, EventArgs e)
        {
            NotifyActionEvent(RemediationActionType.RequireAccountPasswordChangeOnNextLogin);
        }

        private void buttonDisableAccount_Click(object sender, EventArgs e)
        {
            NotifyActionEvent(RemediationActionType.DisableAccount);
        }

        private void buttonNotifyByEmail_Click(object sender, EventArgs e)
        {
            NotifyActionEvent(RemediationActionType.NotifyUserAdditionalResources);
        }



        /// <summary>
        /// Handlers run synchronously, so UpdateUser is read only after all of them return; if it
        /// stays null, the displayed data is kept.
        /// </summary>
        private void NotifyActionEvent(RemediationActionType action)
        {
            if (currentUser == null)
                return;

            var eventArgs = new CompromisedUserOverrideActionEventArgs(action, currentUser.Username);
            ApplyAction?.Invoke(this, eventArgs);

            if (eventArgs.UpdateUser != null)
            {
                SetFormFields(eventArgs.UpdateUser);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Clearing before Close drops the previous user, so a reused form cannot act on stale
            // data.
            SetFormFields(null);
            Close();
        }


        private void SetFormFields(ActiveDirectoryUser user)
        {
            currentUser = user;

            textBoxUsername.Text = currentUser?.Username ?? string.Empty;
            textBoxDetectedOn.Text = currentUser?.CompromisedOn?.ToString() ?? string.Empty;
            textBoxCompromiseType.Text = currentUser?.CompromiseType ?? string.Empty;
            textBoxCurrentPolicy.Text = currentUser?.EffectivePolicyName ?? string.Empty;
            textBoxAppliedPolicy.Text = currentUser?.RemediationPolicyNameAppliedText ?? string.Empty;
            textBoxActionTaken.Text = currentUser?.RemediationActionAppliedText ?? string.Empty;
            textBoxRemediationActionStatus.Text = currentUser?.RemediationActionStatusText ?? string.Empty;

            // A null user yields an empty string here, so the email button is disabled both for a
            // null user and for a blank email.
            buttonNotifyByEmail.Enabled = !string.IsNullOrWhiteSpace(currentUser?.Email ?? string.Empty);

            CreateEventLog();
        }



        public void InvokeAsync(Action action)
        {
            this.DoInvokeAsync(action);
        }

        public void Invoke(Action action)
        {
            this.DoInvoke(action);
        }



        private void CreateEventLog()
        {
            // With no compromise data, DataSource is reset to null so a previous user's log does
            // not stay bound.
            dataGridViewEventLog.Rows.Clear();

            if (currentUser?.CompromiseData == null)
            {
                dataGridViewEventLog.DataSource = null;
                return;
            }

            var eventLogs = compromisedItemActionHistoryExtractor.ExtractEventLogs(currentUser.CompromiseData);

            // The grid columns bind by DataPropertyName to the Timestamp, Separator and Details
            // properties of each item.
            dataGridViewEventLog.DataSource = new BindingList<CompromiseActionHistoryEventLogItem>(eventLogs);
        }
    }
}
