/*
 * Turns one compromise tracking item into an ordered list of readable event log rows for a report.
 * The first row records the detection and is stamped with the detection time. If the item has
 * action history, the next row is an automatic policy row, written only when an unattributed entry
 * exists, followed by manual admin rows sorted by request time. If there is no history, a single
 * policy row is built from the item's own action fields. The private formatter supplies the
 * wording of both kinds of policy row.
 */
using System.Collections.Generic;
using System.Linq;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Models.Reporting;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Models;

namespace ZalroLia.Concrete.ReportingSupport
{
    public class CompromisedItemActionHistoryExtractor : ICompromisedItemActionHistoryExtractor
    {
        /// <summary>
        /// Builds a new list on every call. Rows keep their insertion order, so the detection row
        /// comes first, then the policy row, then any admin actions.
        /// </summary>
        public IList<CompromiseActionHistoryEventLogItem> ExtractEventLogs(GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.CompromiseTrackingItem compromiseTrackingItem)
        {
            var items = new List<CompromiseActionHistoryEventLogItem>();

            // Any alert type other than PasswordCompromised is described as "credentials", and any
            // rejection type other than WellKnown reads as "out-of-policy".
            var compromiseDescriptor = compromiseTrackingItem.CompromiseType == CompromiseAlertType.PasswordCompromised ? "password" : "credentials";
            var compromisedOrOutOfPolicy = compromiseTrackingItem.PasswordRejectionType == PasswordRejectionType.WellKnown ? "compromised" : "out-of-policy";

            // 1) Log that the user's credentials were found to be compromised or out of policy
            items.Add(new CompromiseActionHistoryEventLogItem
            {
                Timestamp = compromiseTrackingItem.CompromiseDetectedAt,
                Details = "User's " + compromiseDescriptor +" found to be " + compromisedOrOutOfPolicy + " during a scan"
            });

            // Once any history entry exists, the item's own ActionTaken, DelayHours and
            // NotifyAffectedUser fields are no longer used for the policy row.
            if (compromiseTrackingItem.ActionHistory.Any())
            {
                // 2) Log what action was taken automatically
                var automaticAction = compromiseTrackingItem.ActionHistory.FirstOrDefault(o => o.Id == null && !o.OverrideRequestedAt.HasValue && string.IsNullOrWhiteSpace(o.OverrideRequestedBy));

                // The automatic entry is the first one with a null Id, no override time and no
                // requester. If none matches, no policy row is written even though history exists.
                // The row reuses the detection time, since this entry has no request time.
                if (automaticAction != null)
                {
                    items.Add(new CompromiseActionHistoryEventLogItem
                    {
                        Timestamp = compromiseTrackingItem.CompromiseDetectedAt,
                        Details = FormatPolicyAppliedEventLogText(compromiseTrackingItem.EffectivePolicyName, compromisedOrOutOfPolicy, automaticAction.ActionTaken, automaticAction.DelayHours, automaticAction.NotifyAffectedUser)
                    });
                }

                // 3) Subsequent rows are manual admin actions or manual/forced email notifications, sorted chronologically ascending
                var userActions = compromiseTrackingItem.ActionHistory
                    .Where(o => !string.IsNullOrWhiteSpace(o.Id) && o.OverrideRequestedAt.HasValue && !string.IsNullOrWhiteSpace(o.OverrideRequestedBy))
                    .OrderBy(c => c.OverrideRequestedAt);

                // Only entries with an Id, a request time and a requester qualify, so the
                // automatic entry can never appear in this loop.
                foreach (var historicalAction in userActions)
                {
                    string adminActionDescriptor = null;
                    switch (historicalAction.ActionTaken)
                    {
                        case RemediationActionType.ForcePasswordChange:
                        case RemediationActionType.DelayedForcePasswordChange:
                        case RemediationActionType.RequireAccountPasswordChangeOnNextLogin:
                            adminActionDescriptor = "set account to \"Force Password Change on Next Login\".";
                            break;

                        case RemediationActionType.DisableAccount:
                        case RemediationActionType.DelayedDisableAccount:
                            adminActionDescriptor = "disabled account.";
                            break;

                        case RemediationActionType.ForceNotificationEmail:
                        case RemediationActionType.NotifyUserAdditionalResources:
                            adminActionDescriptor = "sent another notification email to affected user.";
                            break;

                        // Other action types produce no row. Here continue moves on to the next
                        // history entry rather than just leaving the switch.
                        default:
                            continue; //Not a type designed to show as action taken by admin
                    }

                    // For example, a DelayedDisableAccount entry requested by X yields "User X
                    // manually disabled account.". The delayed and immediate variants read the
                    // same here.
                    items.Add(new CompromiseActionHistoryEventLogItem
                    {
                        Timestamp = historicalAction.OverrideRequestedAt,
                        Details = "User " + historicalAction.OverrideRequestedBy + " manually " + adminActionDescriptor
                    });
                }
            }
            else
            {
                // With no history, the item's own action fields describe the automatic policy
                // outcome.
                items.Add(new CompromiseActionHistoryEventLogItem
                {
                    Timestamp = compromiseTrackingItem.CompromiseDetectedAt,
                    Details = FormatPolicyAppliedEventLogText(compromiseTrackingItem.EffectivePolicyName, compromisedOrOutOfPolicy, compromiseTrackingItem.ActionTaken, compromiseTrackingItem.DelayHours, compromiseTrackingItem.NotifyAffectedUser)
                });
            }

            return items;
        }

        /// <summary>
        /// Builds the policy row from a fixed prefix plus an action-specific sentence. Example:
        /// policy P, DelayedDisableAccount, 24 hours, notifyUser true and "compromised" give:
        /// Policy "P" was applied.  Admins and user notifications were queued for delivery.  If the
        /// account is still compromised after 24 hours, the account will be disabled.
        /// </summary>
        private static string FormatPolicyAppliedEventLogText(string effectivePolicyName, string compromisedOrOutOfPolicy, RemediationActionType actionTaken, int delayHours, bool notifyUser)
        {
            var andUser = notifyUser ? " and user" : string.Empty;

            string description;
            switch (actionTaken)
            {
                case RemediationActionType.ForcePasswordChange:
                    description = "Account was set to \"Force Password Change on Next Login\".";
                    break;

                case RemediationActionType.DelayedForcePasswordChange:
                    description = $"If the account is still {compromisedOrOutOfPolicy} after {delayHours} hours, the account will be set to \"Force Password Change on Next Login\".";
                    break;

                case RemediationActionType.DisableAccount:
                    description = "Account was disabled.";
                    break;

                case RemediationActionType.DelayedDisableAccount:
                    description = $"If the account is still {compromisedOrOutOfPolicy} after {delayHours} hours, the account will be disabled.";
                    break;

                // Action types with no sentence here, such as ForceNotificationEmail, leave the
                // description empty.
                default:
                    description = string.Empty;
                    break;
            }

            // TrimEnd removes the two trailing spaces left when the description is empty, so the
            // text then ends at "delivery.".
            return $"Policy \"{effectivePolicyName}\" was applied.  Admins{andUser} notifications were queued for delivery.  {description}".TrimEnd();
        }
    }
}
