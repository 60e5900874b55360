using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Concrete;
using GarsaviaSharedCode.Concrete.ActiveDirectory;
using GarsaviaSharedCode.Concrete.ActiveDirectory.Services;
using GarsaviaSharedCode.Concrete.DataStorage.Local;
using GarsaviaSharedCode.Concrete.DataStorage.Local.Database.Connection;
using GarsaviaSharedCode.Concrete.EntitySearch.Enumeration;
using GarsaviaSharedCode.Concrete.PolicyEnforcement;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaStubs.ActiveDirectory;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZalroLia.Concrete.ReportingSupport;
using ZalroLia.Concrete.ReportingSupport.Csv;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess;
using ZalroLia.Concrete.ReportingSupport.ReportDataAccess.SqlHandling;
using ZalroLia.Concrete.UIControllers.Reporting.Reports.User;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.Csv;
using ZalroLia.Models.Reporting.ReportContext;

namespace Security.Tests
{
	/// <summary>
	/// The report cache built once from a temp copy of the sample domain (Staff OU under a policy, Alice
	/// recorded as compromised, Henry with a blank password), then read through the console's SQL handlers.
	/// </summary>
	[Collection("Registry and console")]
	public class ReportingTests : IClassFixture<ReportingTests.Cache>
	{
		private readonly Cache cache;

		public ReportingTests(Cache cache)
		{
			this.cache = cache;
		}

		[Fact]
		public void Builder_sets_the_report_flags_of_the_sample_users()
		{
			Assert.Equal(UserReportCacheState.Completed, cache.Builder.Status);
			Assert.True(cache.Builder.LastBuildTimestamp.Value.Kind == DateTimeKind.Utc);
			var flags = cache.Data.ExecuteQuery<Tuple<string, string>>("SELECT Username, InReportPolicyUsersAll || InReportCompromisedUsers || InReportPolicyUsersWithCompromisedPasswords"
				+ " || InReportPermanentPasswordAllDomain || InReportNoPasswordAllDomain || InReportNoPasswordPolicy || IsPrivilegedAccount || FailedToCalcPwdGrouping AS F FROM User",
				(row, list) => list.Add(Tuple.Create((string)row["Username"], row["F"].ToString()))).ToDictionary(x => x.Item1.Split('@')[0], x => x.Item2);
			Assert.Equal(12, flags.Count);
			Assert.Equal("11100000", flags["alice.martin"]);
			Assert.Equal("10000000", flags["henry.adams"]);
			Assert.Equal("10001100", flags["jack.brown"]);
			Assert.Equal("00010000", flags["svc.backup"]);
			Assert.Equal("00000010", flags["grace.hopper"]);
			Assert.Equal("00000010", flags["Administrator"]);
			var shared = new SharedPasswordReportSqlHandler(cache.Data, cache.Logger);
			Assert.Equal(new[] { new[] { "alice.martin", "dave.okafor" }, new[] { "carol.diaz", "ivy.chen" } },
				shared.GetUniquePasswordHashesWithAtLeastTwoRecords().Select(h => shared.GetUsersWithSamePasswordHash(h).Select(u => u.SamAccountName).ToArray()).OrderBy(x => x[0]));
			Assert.Equal(0, shared.GetFailedToExtractHashRowCount());
		}

		[Fact]
		public void Sql_handlers_filter_sort_and_page()
		{
			var policy = new PolicyUserReportSqlHandler(cache.Data, cache.Logger);
			Assert.Equal(new[] { "nguyen", "martin", "li" }, Names(policy.GetPageOfUsers(new PolicyUserReportContext(PolicyUsersReportFilterType.AllPolicyUsers, "", 3, false), 2, 3)));
			Assert.Equal(new[] { "martin" }, Names(policy.GetPageOfUsers(new PolicyUserReportContext(PolicyUsersReportFilterType.AllPolicyUsers, "ALI", 1, true), 0, 10)));
			Assert.Equal(1, policy.GetFilteredUserCountDetails(new PolicyUserReportContext(PolicyUsersReportFilterType.UsersWithCompromisedPasswords, "", 0, true)).UserCount);
			Assert.Equal(9, policy.GetFilteredUserCountDetails(new PolicyUserReportContext(PolicyUsersReportFilterType.UsersWithoutCachedCredentials, "", 0, true)).UserCount);

			var compromised = new CompromisedUserReportSqlHandler(cache.Data, cache.Logger);
			Assert.Equal(new[] { "Staff" }, compromised.GetDistinctAppliedPoliciesForCompromisedUsers());
			Assert.Equal(1, compromised.GetFilteredUserCountDetails(new CompromisedUserReportContext("", "Staff", 1, true)).UserCount);
			Assert.Equal(0, compromised.GetFilteredUserCountDetails(new CompromisedUserReportContext("", "Other", 1, true)).UserCount);

			var permanent = new UsersWithPermanentPasswordSqlHandler(cache.Data, cache.Logger);
			Assert.Equal(1, permanent.GetFilteredUserCountDetails(new UsersWithPermanentPasswordReportContext(RiskyUsersReportScope.AllDomainUsers, "", 0, true)).UserCount);
			Assert.Equal(0, permanent.GetFilteredUserCountDetails(new UsersWithPermanentPasswordReportContext(RiskyUsersReportScope.AllPolicyUsers, "", 0, true)).UserCount);
			var noPassword = new UsersWithNoPasswordReportSqlHandler(cache.Data, cache.Logger);
			Assert.Equal(new[] { "brown" }, Names(noPassword.GetPageOfUsers(new UsersWithNoPasswordReportContext(RiskyUsersReportScope.AllPolicyUsers, "jack", 0, true), 0, 5)));
			var stale = new StaleAccountReportSqlHandler(cache.Data, cache.Logger);
			var admins = stale.GetPageOfUsers(new StaleAccountReportContext(RiskyUsersReportScope.AllDomainUsers, "", 3, false), 0, 2);
			Assert.All(admins, x => Assert.True(x.IsPrivilegedAccount));

			var pages = new UserReportInfiniteScrollPageCache<PolicyUserReportContext>();
			pages.Init(2, policy, () => new PolicyUserReportContext(PolicyUsersReportFilterType.AllPolicyUsers, "", 1, true));
			Assert.Equal(new[] { "alice.martin", "jack.brown", "ivy.chen" }, new[] { 0, 8, 7 }.Select(i => pages.GetUser(i).SamAccountName));
			Assert.Null(pages.GetUser(9));
		}

		[Fact]
		public void Csv_export_writes_the_report_columns_in_order()
		{
			var file = Path.GetTempFileName();
			try
			{
				var controller = new StaleUserAccountsReportPageController(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
					() => new UserReportInfiniteScrollPageCache<StaleAccountReportContext>(), null, null, null);
				var writer = new CsvFileWriter<RiskyUsersReportCsvRecordItem>(new CsvHeaderMap<RiskyUsersReportCsvRecordItem>());
				typeof(StaleUserAccountsReportPageController).GetMethod("BuildCsvHeaderMap", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.Invoke(controller, new object[] { writer.HeaderMap });
				var grace = new PolicyUserReportSqlHandler(cache.Data, cache.Logger).GetUserByUsername("grace.hopper@garsavia.test");
				writer.Write(file, write => write(RiskyUsersReportCsvRecordItem.CreateFromActiveDirectoryUser(grace)));
				var lines = File.ReadAllLines(file);
				Assert.Equal("Account ID,Username,First Name,Last Name,Administrator", lines[0]);
				Assert.Equal(grace.NativeGuid + ",grace.hopper@garsavia.test,Grace,Hopper,Yes", lines[1]);
			}
			finally
			{
				File.Delete(file);
			}
		}

		private static string[] Names(IEnumerable<ActiveDirectoryUser> users) => users.Select(x => x.LastName.ToLowerInvariant()).ToArray();

		public class Cache : IDisposable
		{
			private readonly string directoryFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
			private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

			public Cache()
			{
				var directory = new JsonDirectoryAdDataAccessProvider(directoryFile);
				AdContainerId.NameResolver = new DistinguishedNameResolver(directory);
				var settings = new Settings();
				var remediation = new RemediationProvider(directory, new DateTimeProvider(), Logger);
				Assert.True(remediation.CreateCompromiseTrackingRecordImmediateForcePasswordChange("alice.martin", null, false, CompromiseAlertType.UncommonPassword, "p1", "Staff", null));
				Assert.False(remediation.CreateCompromiseTrackingRecordImmediateDisableAccount("nobody", null, false, CompromiseAlertType.UncommonPassword, "p1", "Staff", null));

				Data = new UserReportDataCache((file, readOnly) => new SqliteDbConnectionContext(file, readOnly), new FileOperations(), Logger, () => new StopwatchWrapper())
					{ Filename = Path.Combine(folder, "ReportCache.db") };
				var loader = new ActiveDirectoryUserLoader();
				Builder = new UserReportDataCacheBuilder(directory, settings, new MonitoredUserEnumerator(directory, loader, Logger, () => new StopwatchWrapper()), loader,
					new SecureUserCredentialStorage(new FileOperations(), new StorageFilenameGenerator(), settings, Logger, Path.Combine(folder, "creds")),
					() => new AdAccessIssueStatusReporter(Logger), new ReportDataCacheStateWriter(Data, Logger, new DateTimeProvider()), new UserReportCacheWriter(Data, Logger),
					new ReportSqlHandler(Data, Logger), new DateTimeProvider(), null, null, Logger);
				var done = new ManualResetEventSlim();
				Builder.Update();
				Builder.SubscribeToStatusChangedEvent((s, e) => { if (Builder.Status != UserReportCacheState.Updating) done.Set(); });
				Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
			}

			public LoggerService Logger { get; } = new LoggerService(new DateTimeProvider());
			public UserReportDataCache Data { get; }
			public UserReportDataCacheBuilder Builder { get; }

			public void Dispose()
			{
				Data.Dispose();
				File.Delete(directoryFile);
				Directory.Delete(folder, true);
			}
		}

		private class Settings : ICompositeSettingsProvider, IReadOnlySharedSettingsProvider
		{
			private readonly GarsaviaForAdSharedSettingsV5 value = new GarsaviaForAdSharedSettingsV5();

			public Settings()
			{
				var policy = new GarsaviaForAdSharedSettingsV5.MonitoringPolicy { Id = "p1", Name = "Staff", IsDefault = true };
				policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
				value.MonitoringPolicies.Add(policy);
			}

			public GarsaviaForAdCompositeSettings Load(bool ignoreCache = false) => new GarsaviaForAdCompositeSettings { SharedSettings = value };
			public GarsaviaForAdSharedSettings Load(string domainDnsName = null) => value;
			public GarsaviaForAdSharedSettings LoadForDomainWithoutCache(string domainDnsName) => value;
			public string CurrentDomainDnsName => "garsavia.test";
			public void Save(GarsaviaForAdCompositeSettings settings) => throw new NotImplementedException();
			public bool CanSave(List<string> errors = null) => throw new NotImplementedException();
			public IEnumerable<GarsaviaAdServer> GetServerContainers(bool a, bool b, bool c) => throw new NotImplementedException();
			public GarsaviaAdCurrentDelegate LoadCurrentDelegateData() => null;
		}
	}
}
