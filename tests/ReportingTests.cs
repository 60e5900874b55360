using Autofac;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.EntitySearch;
using GarsaviaSharedCode.Abstract.PolicyEnforcement;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.EntitySearch;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalroLia.Abstract;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Abstract.UIViews.Reporting.Reports;
using ZalroLia.Abstract.UIViews.Reporting.Reports.Base;
using ZalroLia.Concrete.ReportingSupport;
using ZalroLia.Models;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;

namespace Security.Tests
{
	/// <summary>
	/// The Reporting page as the console's container builds it, over a copy of the sample domain with the
	/// Staff OU under a policy and Alice recorded as compromised under it.
	/// </summary>
	[Collection("Registry and console")]
	public class ReportingTests : ConsoleTestBase
	{
		private readonly Form form = new Form { Width = 1300, Height = 800 };

		/// <summary>
		/// The policy covers the Staff OU, and Alice is recorded as compromised under it. The
		/// flags, counts and policy names checked below depend on both.
		/// </summary>
		public ReportingTests()
		{
			container.ChangeSettings(s =>
			{
				var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1", Name = "Staff", IsDefault = true };
				policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
				s.MonitoringPolicies.Add(policy);
			});
			Assert.True(container.Resolve<IRemediationProvider>().CreateCompromiseTrackingRecordImmediateForcePasswordChange(
				"alice.martin", "alice.martin@garsavia.test", false, CompromiseAlertType.UncommonPassword, "p1", "Staff", null));
		}

		public override void Dispose()
		{
			form.Dispose();
			base.Dispose();
		}

		[Fact]
		public void ChartReportsSayTheRefusedKeyIsInvalid()
		{
			container.ChangeSettings(s => s.ApiKey = "refused-key");
			foreach (var report in new[] { "Password Change Results", "Continuous Monitoring Results" })
			{
				var chart = (IResultChartView)Open(report);
				WaitUntil(() => chart.LabelMessage.Text == "You cannot perform this action because your Product Key is invalid.");
				Assert.False(chart.ChartResults.Visible);
			}
		}

		[Fact]
		public void UpdateDataRebuildsTheCacheThatEachReportLists()
		{
			var grid = Find<DataGridView>(Open("Policy Users"));
			// The grid stays empty until the cache is built.
			Assert.Equal(0, grid.RowCount);

			// Update Data asks for confirmation first.
			messageBox.Queue.Enqueue(DialogResult.Yes);
			Find<Button>(form, b => b.Text == "Update Data").PerformClick();
			// The Staff OU holds the nine policy users.
			WaitUntil(() => container.Resolve<IUserReportDataCacheBuilder>().Status == UserReportCacheState.Completed && grid.RowCount == 9);
			Assert.Equal(new[] { "alice.martin", "bob.nguyen", "carol.diaz", "dave.okafor", "erin.walsh", "frank.li", "henry.adams", "ivy.chen", "jack.brown" },
				Column(grid, 1).Select(x => x.Split('@')[0]).OrderBy(x => x));

			grid = Find<DataGridView>(Open("Users Without Password"));
			WaitUntil(() => grid.RowCount == 1);
			Assert.Equal(new[] { "jack.brown@garsavia.test" }, Column(grid, 0));
		}

		[Fact]
		public void ExportButtonWritesTheReportToTheChosenCsvFile()
		{
			var view = Open("Stale User Accounts");
			BuildCache();
			// With index 1 selected the report lists 12 rows, the same as the number of users in
			// the cache.
			Find<ComboBox>(view).SelectedIndex = 1;
			var grid = Find<DataGridView>(view);
			WaitUntil(() => grid.RowCount == 12);

			Find<Button>(view, b => b.Text == "Export to CSV").PerformClick();

			Assert.Equal("The CSV file was successfully saved.", messageBox.Messages.Last());
			var lines = File.ReadAllLines(saveFileAnswer);
			// One header line plus the 12 rows.
			Assert.Equal(13, lines.Length);
			Assert.Equal("Account ID,Username,First Name,Last Name,Administrator", lines[0]);
			string grace = container.Resolve<IEntityFinder>().LookupUser("grace.hopper", true).NativeGuid;
			// grace.hopper is the user the cache flags as privileged, and her row shows Yes.
			Assert.Contains(grace + ",grace.hopper@garsavia.test,Grace,Hopper,Yes", lines);
		}

		[Fact]
		public void DetailsDialogActionWritesTheOverrideRequestAndShowsIt()
		{
			var view = Open("Compromised or Out-of-Policy Users");
			var grid = Find<DataGridView>(view);
			messageBox.Queue.Enqueue(DialogResult.Yes);
			Find<Button>(view, b => b.Text == "Refresh").PerformClick();
			WaitUntil(() => container.Resolve<IUserReportDataCacheBuilder>().Status == UserReportCacheState.Completed && grid.RowCount == 1);

			string status = null;
			List<string> events = null;
			EventHandler act = null;
			// The details dialog opens modally from the click. The handler acts from the idle loop
			// while it is open, unhooks itself so it acts once, and always closes the dialog so
			// the click can return.
			act = (s, e) =>
			{
				var details = Application.OpenForms.OfType<ZalroLia.Dialogs.FormCompromisedUserDetails>().FirstOrDefault(f => f.Visible);
				if (details == null)
					return;
				Application.Idle -= act;
				try
				{
					messageBox.Queue.Enqueue(DialogResult.Yes);
					Find<Button>(details, b => b.Text == "Force Password Change").PerformClick();
					status = Find<TextBox>(details, t => t.Name == "textBoxRemediationActionStatus").Text;
					events = Column(Find<DataGridView>(details), 2).ToList();
				}
				finally
				{
					Find<Button>(details, b => b.Text == "Close").PerformClick();
				}
			};
			Application.Idle += act;
			// The grid raises the click on the row's "More info..." link as a mouse click on it does.
			typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(grid, new object[] { new DataGridViewCellEventArgs(6, 0) });
			// Unhooked here too, in case the dialog never appeared.
			Application.Idle -= act;

			string alice = container.Resolve<IEntityFinder>().LookupUser("alice.martin", true).NativeGuid;
			var directory = container.Resolve<IAdDataAccessProvider>();
			// The parent of Alice's override "0" holds all of her override requests.
			var requests = directory.GetChildObjects(AdContainerId.GarsaviaCompromisedUserOverride(alice, "0").DistinguishedName.GetParentDn().ToString(), new[] { "cn" });
			var request = directory.ReadUrlPayload<OverrideRemediationAction>(Assert.Single(requests).DistinguishedName);
			Assert.Equal(RemediationActionType.RequireAccountPasswordChangeOnNextLogin, request.Action);
			Assert.Contains("Request processed.", messageBox.Messages);
			Assert.Contains(" requested by " + request.OverrideRequestedBy, status);
			Assert.Contains(events, x => x.Contains(request.OverrideRequestedBy + " manually set account to \"Force Password Change on Next Login\""));
		}

		[Fact]
		public void CacheBuildSetsTheFlagsThatTheReportsFilterSortAndPageOn()
		{
			BuildCache();
			var data = (UserReportDataCache)container.Resolve<IUserReportDataCache>();
			// The eight 0/1 flags are joined into one string per user. For example, alice.martin's
			// "11100000" means policy user, compromised, and policy user with a compromised
			// password.
			var flags = data.ExecuteQuery<Tuple<string, string>>("SELECT Username, InReportPolicyUsersAll || InReportCompromisedUsers || InReportPolicyUsersWithCompromisedPasswords"
				+ " || InReportPermanentPasswordAllDomain || InReportNoPasswordAllDomain || InReportNoPasswordPolicy || IsPrivilegedAccount || FailedToCalcPwdGrouping AS F FROM User",
				(row, list) => list.Add(Tuple.Create((string)row["Username"], row["F"].ToString()))).ToDictionary(x => x.Item1.Split('@')[0], x => x.Item2);
			Assert.Equal(12, flags.Count);
			Assert.Equal("11100000", flags["alice.martin"]);
			Assert.Equal("10000000", flags["henry.adams"]);
			// jack.brown is a policy user with no password, flagged both across the domain and
			// within the policy.
			Assert.Equal("10001100", flags["jack.brown"]);
			// svc.backup only has a permanent password and is outside the Staff policy.
			Assert.Equal("00010000", flags["svc.backup"]);
			Assert.Equal("00000010", flags["grace.hopper"]);
			Assert.Equal("00000010", flags["Administrator"]);

			var shared = container.Resolve<ISharedPasswordReportSqlHandler>();
			Assert.Equal(new[] { new[] { "alice.martin", "dave.okafor" }, new[] { "carol.diaz", "ivy.chen" } },
				shared.GetUniquePasswordHashesWithAtLeastTwoRecords().Select(h => shared.GetUsersWithSamePasswordHash(h).Select(u => u.SamAccountName).ToArray()).OrderBy(x => x[0]));
			Assert.Equal(0, shared.GetFailedToExtractHashRowCount());

			var policy = container.Resolve<IPolicyUserReportSqlHandler>();
			Assert.Equal(new[] { "nguyen", "martin", "li" }, Names(policy.GetPageOfUsers(new PolicyUserReportContext(PolicyUsersReportFilterType.AllPolicyUsers, "", 3, false), 2, 3)));
			// The search text "ALI" matches without regard to case.
			Assert.Equal(new[] { "martin" }, Names(policy.GetPageOfUsers(new PolicyUserReportContext(PolicyUsersReportFilterType.AllPolicyUsers, "ALI", 1, true), 0, 10)));
			Assert.Equal(1, policy.GetFilteredUserCountDetails(new PolicyUserReportContext(PolicyUsersReportFilterType.UsersWithCompromisedPasswords, "", 0, true)).UserCount);
			var compromised = container.Resolve<ICompromisedUserReportSqlHandler>();
			Assert.Equal(new[] { "Staff" }, compromised.GetDistinctAppliedPoliciesForCompromisedUsers());
			Assert.Equal(0, compromised.GetFilteredUserCountDetails(new CompromisedUserReportContext("", "Other", 1, true)).UserCount);
			var permanent = container.Resolve<IUsersWithPermanentPasswordSqlHandler>();
			Assert.Equal(0, permanent.GetFilteredUserCountDetails(new UsersWithPermanentPasswordReportContext(RiskyUsersReportScope.AllPolicyUsers, "", 0, true)).UserCount);
			var admins = container.Resolve<IStaleAccountReportSqlHandler>().GetPageOfUsers(new StaleAccountReportContext(RiskyUsersReportScope.AllDomainUsers, "", 3, false), 0, 3);
			Assert.Equal(new[] { true, true, false }, admins.Select(x => x.IsPrivilegedAccount));
		}

		/// <summary>
		/// Opens the Reporting page (once) as the main form does and picks the report from its list.
		/// </summary>
		private Control Open(string report)
		{
			// The page is built once per test; later calls only switch the report.
			if (form.Controls.Count == 0)
			{
				var page = container.Resolve<Func<PageContentType, IContentPage>>()(PageContentType.Reporting);
				page.Dock = DockStyle.Fill;
				form.Controls.Add(page.AsUserControl);
				form.Show();
			}
			Find<ListBox>(form).SelectedItem = report;
			// Returns the report view currently hosted on the page.
			return Find<UserControl>(form, c => c is IBaseReportView);
		}

		private void BuildCache()
		{
			var builder = container.Resolve<IUserReportDataCacheBuilder>();
			builder.Update();
			WaitUntil(() => builder.Status == UserReportCacheState.Completed);
		}

		/// <summary>
		/// Pumps the message loop so UI events and background callbacks can run, and gives up after
		/// 30 seconds. The final assert makes a timeout fail the test.
		/// </summary>
		private static void WaitUntil(Func<bool> condition)
		{
			var deadline = DateTime.UtcNow.AddSeconds(30);
			do
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
			while (!condition() && DateTime.UtcNow < deadline);
			Assert.True(condition());
		}

		/// <summary>
		/// Depth-first search that returns the first matching control at any depth. With no match
		/// given, any control of type T counts.
		/// </summary>
		private static T Find<T>(Control root, Func<T, bool> match = null) where T : Control =>
			root.Controls.Cast<Control>().Select(c => c as T != null && (match == null || match((T)c)) ? (T)c : Find(c, match)).FirstOrDefault(c => c != null);

		/// <summary>
		/// Uses the formatted value, which is the text the grid shows.
		/// </summary>
		private static IEnumerable<string> Column(DataGridView grid, int column) =>
			Enumerable.Range(0, grid.RowCount).Select(i => grid.Rows[i].Cells[column].FormattedValue?.ToString());

		private static string[] Names(IEnumerable<ActiveDirectoryUser> users) => users.Select(x => x.LastName.ToLowerInvariant()).ToArray();
	}
}
