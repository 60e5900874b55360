using System;
using System.Collections.Generic;
using System.IO;
using Autofac;
using Microsoft.Win32;
using Xunit;

using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.E2E;

namespace Security.Tests
{
	/// <summary>
	/// The CLI's Main against the E2E listener and processors as the console's and the service's start
	/// join them. Sets registry values and Console.Out, so it runs in the "Registry and console" collection.
	/// </summary>
	[Collection("Registry and console")]
	public class CliE2ETests : PartTestBase
	{
		private const string Alice = "c73a6f60fb02b25abdb844195f5b15be", Bob = "0ef80db137762056a560bf3601f1d10f";
		private HeldPort heldPort;
		private IE2ERequestListener listener;

		/// <summary>
		/// The service's listener with its processors, as ObveRioService starts it, and Alice and Bob cached.
		/// </summary>
		private ISecureUserCredentialStorage StartService()
		{
			container = ObveRio.ContainerRegistration.RegisterServices();
			Listen("E2EServicePort", container.Resolve<IReadOnlyDictionary<E2ERequestCommand, IE2ERequestProcessor>>());
			var storage = container.Resolve<ISecureUserCredentialStorage>();
			foreach (var user in new[] { Alice, Bob })
			{
				storage.Save(new ActiveDirectoryUserCredentials { NativeGuid = user, NtHash = "00", LastCheck = DateTime.UtcNow }, true);
			}
			return storage;
		}

		private void Listen(string portValue, IReadOnlyDictionary<E2ERequestCommand, IE2ERequestProcessor> processors)
		{
			heldPort = new HeldPort(portValue);
			listener = container.Resolve<IE2ERequestListener>();
			listener.Start(heldPort.Number, processors);
		}

		public override void Dispose()
		{
			listener?.Stop();
			heldPort?.Dispose();
			base.Dispose();
		}

		[Fact]
		public void GetConsoleVersionIsAnsweredByTheConsole()
		{
			// As the console's Program.Main joins them.
			container = ZalroLia.ContainerRegistration.RegisterServices();
			Listen("E2EConsolePort", new Dictionary<E2ERequestCommand, IE2ERequestProcessor>
			{
				{ E2ERequestCommand.GetVersion, container.Resolve<ZalroLia.Concrete.E2E.E2ERequestProcessorGetVersion>() },
			});
			string version = GarsaviaSharedCode.Utilities.GetAssemblyFileVersion(typeof(ZalroLia.ContainerRegistration).Assembly);

			Assert.Equal((0, version), RunMain("GetConsoleVersion"));
			// A service verb sent to the console's port: the listener knows no processor for it.
			SetPort("E2EServicePort", heldPort.Number);
			Assert.Equal((0, "Unknown command: GetServiceVersion"), RunMain("GetServiceVersion"));
		}

		[Fact]
		public void RemoveCachedCredsRemovesOneUserOrAllAndSaysWhenNothingWas()
		{
			var storage = StartService();

			Assert.Equal((0, "Nothing removed: User nobody not found"), RunMain("RemoveCachedCreds", "-u", "nobody"));
			Assert.Equal((0, "Nothing removed: User grace.hopper not cached"), RunMain("RemoveCachedCreds", "--user", "grace.hopper"));
			Assert.Equal((0, "OK"), RunMain("RemoveCachedCreds", "-u", "alice.martin"));
			Assert.False(storage.Exists(Alice));
			Assert.True(storage.Exists(Bob));
			// --all wins over --user.
			Assert.Equal((0, "OK"), RunMain("removecachedcreds", "--all", "--user", "nobody"));
			Assert.Empty(storage.ListAllUserRecords());
			Assert.Equal((0, "Nothing removed"), RunMain("RemoveCachedCreds", "-a"));
		}

		[Fact]
		public void ResetUserLastCheckTimeClearsOneUserOrAll()
		{
			var storage = StartService();

			Assert.Equal((0, "OK"), RunMain("ResetUserLastCheckTime", "-u", "alice.martin"));
			Assert.Equal(DateTime.MinValue, storage.Load(Alice).LastCheck);
			Assert.NotEqual(DateTime.MinValue, storage.Load(Bob).LastCheck);
			Assert.Equal((0, "OK"), RunMain("ResetUserLastCheckTime", "-a"));
			Assert.Equal(DateTime.MinValue, storage.Load(Bob).LastCheck);
			Assert.Equal((0, "Nothing updated: User grace.hopper not cached"), RunMain("ResetUserLastCheckTime", "-u", "grace.hopper"));
		}

		[Fact]
		public void AnUnsetPortExitsOneAndAParseErrorThree()
		{
			SetPort("E2EServicePort", null);
			SetPort("E2EConsolePort", 0);
			Assert.Equal((1, "FATAL: Garsavia Service is not configured for E2E automation. Set the E2EServicePort (DWORD) value in the registry."), RunMain("GetServiceVersion"));
			Assert.Equal((1, "FATAL: Garsavia Console is not configured for E2E automation. Set the E2EConsolePort (DWORD) value in the registry."), RunMain("GetConsoleVersion"));

			var (code, output) = RunMain("RemoveCachedCreds", "--bogus");
			Assert.Equal(3, code);
			Assert.StartsWith("Parsing errors:", output);
		}

		/// <summary>
		/// Runs the CLI's Main as the exe starts it; returns its exit code and what it printed.
		/// </summary>
		internal static (int, string) RunMain(params string[] args)
		{
			var main = typeof(WelroFen.ContainerRegistration).Assembly.EntryPoint;
			var output = new StringWriter();
			TextWriter oldOut = Console.Out, oldError = Console.Error;
			Console.SetOut(output);
			Console.SetError(TextWriter.Null);
			try
			{
				return ((int)main.Invoke(null, new object[] { args }), output.ToString().Trim());
			}
			finally
			{
				Console.SetOut(oldOut);
				Console.SetError(oldError);
			}
		}

		private static void SetPort(string name, int? value)
		{
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				if (value == null) key.DeleteValue(name, false);
				else key.SetValue(name, value, RegistryValueKind.DWord);
			}
		}
	}
}
