using Autofac;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Concrete.DataStorage;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using ObveRio;
using ObveRio.Abstract;
using System;
using System.Linq;
using System.Threading;
using Xunit;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace Security.Tests
{
	/// <summary>
	/// The password filter's commands sent to the service's relay, and, behind the licence check that the
	/// refused key never lets a request pass, the work of the processor the relay picks for the command.
	/// </summary>
	[Collection("Registry and console")]
	public class PasswordFilterTests : ServiceTestBase
	{
		private const string Bob = "bob.nguyen";

		/// <summary>
		/// The step the processor runs once the service meets the prerequisites.
		/// </summary>
		private string Process(string command, params string[] values)
			=> (string)container.Resolve<Func<string, IRequestProcessor>>()(command).Call("Process", values, CancellationToken.None);

		[Theory]
		[InlineData(ServiceCommands.InitializeChangeNotify, new string[0], "SERVICE OK")]
		[InlineData(ServiceCommands.PasswordFilter, new[] { Bob, "Bob Nguyen", "nguyenPassword", "0" }, "SERVICE ABORT: The product key is not active")]
		[InlineData(ServiceCommands.ChangePasswordNotify, new[] { Bob, "1104", "nguyenPassword" }, "SERVICE ABORT: The product key is not active")]
		public void The_relay_answers_each_password_filter_command(string command, string[] values, string answer)
		{
			var relay = container.Resolve<IObveRioRelay>();
			relay.Start();
			// The relay is stopped even when an assertion fails, so it does not outlive the test.
			try
			{
				var reply = SendToRelay(command, values);
				// The first reply line acknowledges the command; the second carries the answer.
				Assert.Equal("SERVICE ACK", reply[0]);
				Assert.StartsWith(answer, reply[1]);
			}
			finally
			{
				relay.Stop();
			}
		}

		[Fact]
		public void Password_filter_checks_only_what_the_users_policy_screens()
		{
			var policy = new MonitoringPolicy { Id = "staff", Name = "Staff", IsDefault = true };
			policy.MonitoredUsers.ContainersOUs = new[] { new ActiveDirectoryPathV5 { Path = "OU=Staff,DC=garsavia,DC=test" } };
			policy.PasswordPolicy.RequireOneNumber = policy.PasswordPolicy.UserNameBlocking = policy.PasswordPolicy.EnforceOnPasswordChange = true;
			container.ChangeSettings(s => s.MonitoringPolicies.Add(policy));

			Assert.Equal("SERVICE REJECT: AtLeastOneNumber, Username", Process(ServiceCommands.PasswordFilter, Bob, "Bob Nguyen", "nguyenPassword", "0"));
			Assert.Equal("SERVICE OK", Process(ServiceCommands.PasswordFilter, Bob, "Bob Nguyen", "Quiet-Harbor-Lantern-42", "0"));
			// The same noncompliant password passes when the last value is "1".
			Assert.Equal("SERVICE OK", Process(ServiceCommands.PasswordFilter, Bob, "Bob Nguyen", "nguyenPassword", "1"));
			// A user outside the Staff OU is under no policy and passes.
			Assert.Equal("SERVICE OK", Process(ServiceCommands.PasswordFilter, "nobody.here", "Nobody Here", "nguyenPassword", "0"));
			string domain = container.Resolve<ICompositeSettingsProvider>().CurrentDomainDnsName;
			// The count is 2: only Bob's two calls with "0" were checked.
			Assert.Equal(2, container.Resolve<IGarsaviaApiClient>().GetPasswordChangeUsageData(domain, DateTime.UtcNow.Month, DateTime.UtcNow.Year).Checks);
		}

		[Fact]
		public void Change_password_notify_writes_the_users_credentials_under_the_other_servers_deltas()
		{
			var directory = container.Resolve<IAdDataAccessProvider>();
			// A second server with a current heartbeat and this assembly's version, so it gets a
			// delta.
			directory.WriteUrlPayload(AdContainerId.GarsaviaServer("dc2").DistinguishedName.ToString(), new GarsaviaAdServer
			{
				MachineId = "dc2", ServerName = "DC2", LastHeartbeatUtc = DateTime.UtcNow,
				GarsaviaForAdVersion = typeof(CompositeSettingsProvider).Assembly.GetName().Version.ToString()
			});

			Assert.Equal("SERVICE OK", Process(ServiceCommands.ChangePasswordNotify, Bob, "1104", "Quiet-Harbor-Lantern-42"));
			var delta = directory.GetChildObjects(AdContainerId.GarsaviaServerDeltas("dc2").DistinguishedName.ToString(), new string[0]).Single();
			Assert.Equal(Bob, directory.ReadUrlPayload<ActiveDirectoryUserCredentials>(delta.DistinguishedName).SamAccountName);
		}
	}
}
