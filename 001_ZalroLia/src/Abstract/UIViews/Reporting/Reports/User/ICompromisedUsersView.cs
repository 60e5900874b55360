/*
 * Compromised users report view: a selected-count label, buttons to force password changes,
 * disable accounts or email users, and a monitoring policy filter whose choices are set by name.
 */
using System.Collections.Generic;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;

namespace ZalroLia.Abstract.UIViews.Reporting.Reports.User
{
	public interface ICompromisedUsersView : IBaseUserReportCacheWithPagingView
	{
		IControl LabelSelectedCountValue { get; set; }
		IControl ButtonForcePasswordChange { get; }
		IControl ButtonDisableAccounts { get; }
		IControl ButtonSendUserNotificationEmail { get; }
		IControl ComboBoxMonitoringPolicy { get; }

		void SetAvailableMonitoringPoliciesToFilter(IReadOnlyList<string> policyNames);
	}
}
