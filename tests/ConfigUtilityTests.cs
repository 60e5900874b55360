using Autofac;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Models.DataStorage.Local.Settings;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The proxy tool's jobs, run through its own Main against the test run's registry; what it stores is
	/// read back by the shared settings reader, as the service reads its proxy.
	/// </summary>
	[Collection("Registry and console")]
	public class ConfigUtilityTests : ServiceTestBase
	{
		public ConfigUtilityTests()
		{
			// Each test starts with no LocalSettings value. Passing false lets a missing value be
			// deleted without error.
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				key.DeleteValue("LocalSettings", false);
			}
		}

		private static int Run(params string[] args)
		{
			// Main runs in-process by reflection, so the tool writes this run's registry. Its
			// return value is the exit code.
			var entry = typeof(Garsavia.Config.Utility.Models.GarsaviaForAdLocalSettings).Assembly.EntryPoint;
			return (int)entry.Invoke(null, new object[] { args });
		}

		private GarsaviaForAdLocalSettings.GarsaviaForAdProxySettings StoredProxy() => container.Resolve<ICompositeSettingsProvider>().Load().LocalSettings.ProxySettings;

		private void AssertNothingStored()
		{
			using (var key = Registry.LocalMachine.OpenSubKey(ProductKey))
			{
				Assert.Null(key.GetValue("LocalSettings"));
			}
		}

		[Fact]
		public void NoArgumentsShowsUsageAndChangesNothing()
		{
			Assert.Equal(0, Run());
			AssertNothingStored();
		}

		[Fact]
		public void HostAndPortStoresProxyAndWipesLogin()
		{
			// The trailing space in the password is kept as given.
			Assert.Equal(0, Run("proxy.local:3128", "alice", "s3cret "));
			Assert.Equal("s3cret ", StoredProxy().Password);

			// Host and port alone clear the login stored by the previous run.
			Assert.Equal(0, Run("proxy.local:8081"));
			var proxy = StoredProxy();
			Assert.Equal("proxy.local", proxy.ServerHost);
			Assert.Equal(8081, proxy.ServerPort);
			Assert.Null(proxy.Username);
			Assert.Null(proxy.Password);
		}

		[Fact]
		public void HostPortAndLoginStoresAll()
		{
			// Host and username are trimmed, unlike the password.
			Assert.Equal(0, Run(" proxy.local:3128 ", " alice ", "pw"));
			var proxy = StoredProxy();
			Assert.Equal("proxy.local", proxy.ServerHost);
			Assert.Equal(3128, proxy.ServerPort);
			Assert.Equal("alice", proxy.Username);
			Assert.Equal("pw", proxy.Password);
		}

		[Fact]
		public void ClearRemovesProxy()
		{
			Run("proxy.local:3128", "alice", "pw");
			Assert.Equal(0, Run("clear"));
			var proxy = StoredProxy();
			Assert.Null(proxy.ServerHost);
			// After clear, the port falls back to 8080.
			Assert.Equal(8080, proxy.ServerPort);
			Assert.Null(proxy.Username);
		}

		[Fact]
		public void BadInputIsRefusedWithItsExitCode()
		{
			// Exit code 2 means a bad host:port or command. Ports 0 and 70000 are refused, and
			// "Clear" fails because the command is case-sensitive.
			Assert.Equal(2, Run("proxy.local"));
			Assert.Equal(2, Run("proxy.local:abc"));
			Assert.Equal(2, Run("proxy.local:0"));
			Assert.Equal(2, Run("proxy.local:70000"));
			Assert.Equal(2, Run("Clear"));
			// Exit code 3 means a blank username or password.
			Assert.Equal(3, Run("proxy.local:3128", " ", "pw"));
			Assert.Equal(3, Run("proxy.local:3128", "alice", "  "));
			// Exit code 1 means a wrong argument count.
			Assert.Equal(1, Run("proxy.local:3128", "alice"));
			Assert.Equal(1, Run("proxy.local:3128", "alice", "pw", "extra"));
			// None of the refused runs stores anything.
			AssertNothingStored();
		}
	}
}
