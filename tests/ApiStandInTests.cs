using System;
using System.IO;
using System.Threading;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaStubs.GarsaviaApi;
using Xunit;

namespace Security.Tests
{
	public class ApiStandInTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "apistandin-" + Guid.NewGuid().ToString("N"));
		private readonly IGarsaviaApiClient client;

		public ApiStandInTests()
		{
			Environment.SetEnvironmentVariable("GARSAVIA_API_STANDIN_DIR", dir);
			client = new GarsaviaApiClientStandIn();
		}

		public void Dispose()
		{
			if (Directory.Exists(dir)) { Directory.Delete(dir, true); }
		}

		[Fact]
		public void PasswordLookupGivesVerdictByPasswordOrHash()
		{
			Assert.True(client.IsPasswordCompromised("corp.local", PasswordCheckUsageType.PasswordChange, "Summer2024!", null));
			Assert.False(client.IsPasswordCompromised("corp.local", PasswordCheckUsageType.PasswordChange, "summer2024!", null));
			Assert.False(client.IsPasswordCompromised("corp.local", PasswordCheckUsageType.PasswordChange, "Tq7#vLp2!xWz", null));
			// NT hash of "password", as read from the directory.
			Assert.True(client.IsPasswordCompromised("corp.local", PasswordCheckUsageType.ContinuousMonitoring, null, "8846f7eaee8fb117ad06bdd830b7586c"));
			Assert.Equal(ApiKeyStatus.InvalidApiKey, client.GetAccountStatus("any key").KeyStatus);
		}

		[Fact]
		public void UsageCountsFollowAnsweredChecks()
		{
			client.IsPasswordCompromised("Corp.local", PasswordCheckUsageType.PasswordChange, "Welcome1", null);
			client.IsPasswordCompromised("corp.local", PasswordCheckUsageType.PasswordChange, "Tq7#vLp2!xWz", null);
			client.IsPasswordCompromised("corp.local", PasswordCheckUsageType.ContinuousMonitoring, "Password123!", null);
			var now = DateTime.UtcNow;
			var change = new GarsaviaApiClientStandIn().GetPasswordChangeUsageData("corp.local", now.Month, now.Year);
			Assert.Equal(new[] { 2, 1, 1 }, new[] { change.Checks, change.TotalMatches, change.GetExactMatches() });
			Assert.Equal(1, client.GetCmpUsageData("corp.local", now.Month, now.Year).TotalMatches);
			Assert.Equal(0, client.GetCmpUsageData("corp.local", now.AddMonths(-1).Month, now.AddMonths(-1).Year).Checks);
		}

		[Fact]
		public void UploadedArchiveIsRecorded()
		{
			var zip = Path.Combine(Directory.CreateDirectory(dir).FullName, "logs.zip");
			File.WriteAllBytes(zip, new byte[] { 80, 75, 5, 6 });
			client.UploadLogFilesArchive("cmd-42", zip, CancellationToken.None);
			Assert.Equal(new byte[] { 80, 75, 5, 6 }, File.ReadAllBytes(Path.Combine(dir, "log-uploads", "cmd-42.zip")));
		}
	}
}
