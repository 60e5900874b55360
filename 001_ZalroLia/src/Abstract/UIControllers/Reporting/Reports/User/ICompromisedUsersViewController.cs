/*
 * Controls the paged compromised users report. Users are selected by username, and the view can be
 * filtered by policy name. Bulk actions for password change, disabling and notification email
 * return a bool. It also refreshes data and shows user details and tooltips.
 */
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract.UIControllers.Reporting.Reports.User
{
    public interface ICompromisedUsersViewController : IBaseUserReportCacheWithPagingViewController<ICompromisedUsersView>
    {
        void SelectedUsersChanged();

        void FilterByPolicyName(string policyName);

        bool ForcePasswordChangeForAccounts();
        bool DisableAccounts();
        bool SendUserNotificationEmail();
        void SetDisplayUsersSelectedState(bool selected);

        bool RefreshData();

        void ShowCompromiseUserDetails(ActiveDirectoryUser user);
        void ShowPolicyAppliedTooltip();
        void ShowOriginalActionTakenTooltip();

        /// <summary>
        /// Selection is tracked by username, so the state can be checked per row without holding
        /// user objects.
        /// </summary>
        bool IsUserSelected(string username);
        void ToggleUserSelected(string username);
    }
}
