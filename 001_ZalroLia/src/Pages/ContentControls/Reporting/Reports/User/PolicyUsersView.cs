using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User;
using ZalroLia.Concrete;
using ZalroLia.Models.Reporting;
using ZalroLia.Pages.ContentControls.Reporting.Reports.User.Base;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User
{
	/// <summary>
	/// The users under policy, filtered by FilterDropDown; pointing at a monitoring status shows what it means.
	/// </summary>
	public class PolicyUsersView : GridUserReportView, IPolicyUsersView
	{
		/// <summary>
		/// These are positions in the column list passed to the base. The hover tooltips and
		/// GetCellValue both use them, so reordering the columns means updating these.
		/// </summary>
		private const int PasswordStatusIndex = 4;
		private const int CredentialStatusIndex = 5;

		private readonly IPolicyUsersViewController controller;

		public PolicyUsersView(IPolicyUsersViewController controller)
			: base(controller, "Show:",
				new[] { "All Policy Users", "Users Without Cached Credentials", "Users With Compromised or Out-of-Policy Passwords", "Users With Compromised Credentials", "Protected Users", "Users Not Protected (Insufficient Licenses)" },
				new[] { "Policy", "Username", "First Name", "Last Name", "User Password Monitoring", "User Credentials Monitoring", "Status" })
		{
			this.controller = controller;
			FilterDropDown = new ControlAbstraction<System.Windows.Forms.ComboBox>(FilterList);
			Grid.CellMouseEnter += (s, e) =>
			{
				// Header cells have RowIndex -1 and get no user or tooltip.
				var user = e.RowIndex >= 0 ? controller.GetUser(e.RowIndex) : null;
				if (user != null && e.ColumnIndex == PasswordStatusIndex)
					controller.ShowPasswordMonitoringTooltip(user);
				else if (user != null && e.ColumnIndex == CredentialStatusIndex)
					controller.ShowCredentialMonitoringTooltip(user);
			};
			// Leaving any cell hides the last tooltip, even a cell that never showed one.
			Grid.CellMouseLeave += (s, e) => controller.HideLastShownTooltip();
			controller.ViewContext = this;
		}

		public IControl FilterDropDown { get; }

		/// <summary>
		/// The list order is that of PolicyUsersReportFilterType.
		/// </summary>
		protected override void FilterChanged(int index) => controller.FilterType = (PolicyUsersReportFilterType)index;

		protected override object GetCellValue(ActiveDirectoryUser user, int columnIndex)
		{
			switch (columnIndex)
			{
				// Index 6 (Status) and any other index fall through to the default.
				case 0: return user.EffectivePolicyName;
				case 1: return user.Username;
				case 2: return user.FirstName;
				case 3: return user.LastName;
				case PasswordStatusIndex: return user.PasswordMonitorStatusText;
				case CredentialStatusIndex: return user.CredentialMonitorStatusText;
				default: return user.StatusText;
			}
		}
	}
}
