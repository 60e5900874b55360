using System;
using System.Security.Cryptography;
using System.Text;
using Garsavia.Config.Utility.Models;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The proxy tool's jobs, run through its own Main against the machine's registry.
	/// </summary>
	[Collection("Registry and console")]
	public class ConfigUtilityTests : IDisposable
	{
		private const string ProductKey = @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory\";
		private readonly object savedValue;

		public ConfigUtilityTests()
		{
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				savedValue = key.GetValue("LocalSettings");
				key.DeleteValue("LocalSettings", false);
			}
		}

		public void Dispose()
		{
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				if (savedValue != null) key.SetValue("LocalSettings", savedValue);
				else key.DeleteValue("LocalSettings", false);
			}
		}

		private static int Run(params string[] args)
		{
			var entry = typeof(GarsaviaForAdLocalSettings).Assembly.EntryPoint;
			return (int)entry.Invoke(null, new object[] { args });
		}

		private static GarsaviaForAdLocalSettings.GarsaviaForAdProxySettings StoredProxy()
		{
			using (var key = Registry.LocalMachine.OpenSubKey(ProductKey))
			{
				var cipher = Convert.FromBase64String((string)key.GetValue("LocalSettings"));
				var json = Encoding.UTF8.GetString(ProtectedData.Unprotect(cipher, null, DataProtectionScope.LocalMachine));
				return JsonConvert.DeserializeObject<GarsaviaForAdLocalSettings>(json).ProxySettings;
			}
		}

		[Fact]
		public void NoArgumentsShowsUsageAndChangesNothing()
		{
			Assert.Equal(0, Run());
			using (var key = Registry.LocalMachine.OpenSubKey(ProductKey))
			{
				Assert.Null(key.GetValue("LocalSettings"));
			}
		}

		[Fact]
		public void HostAndPortStoresProxyAndWipesLogin()
		{
			Assert.Equal(0, Run("proxy.local:3128", "alice", "s3cret "));
			Assert.Equal("s3cret ", StoredProxy().Password);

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
			Assert.Equal(8080, proxy.ServerPort);
			Assert.Null(proxy.Username);
		}

		[Fact]
		public void BadInputIsRefusedWithItsExitCode()
		{
			Assert.Equal(2, Run("proxy.local"));
			Assert.Equal(2, Run("proxy.local:abc"));
			Assert.Equal(2, Run("proxy.local:0"));
			Assert.Equal(2, Run("proxy.local:70000"));
			Assert.Equal(2, Run("Clear"));
			Assert.Equal(3, Run("proxy.local:3128", " ", "pw"));
			Assert.Equal(3, Run("proxy.local:3128", "alice", "  "));
			Assert.Equal(1, Run("proxy.local:3128", "alice"));
			Assert.Equal(1, Run("proxy.local:3128", "alice", "pw", "extra"));
			using (var key = Registry.LocalMachine.OpenSubKey(ProductKey))
			{
				Assert.Null(key.GetValue("LocalSettings"));
			}
		}
	}
}
