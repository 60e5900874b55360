using Autofac;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.Logging;
using Microsoft.Win32;
using NLog;
using ObveRio.Abstract;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;
using ZalroLia.Abstract;

namespace Security.Tests
{
	/// <summary>
	/// A server's life in the directory: removal from the console goes to the trash that the service disposes of.
	/// </summary>
	[Collection("Registry and console")]
	public class ServerRemovalTests : ConsoleTestBase
	{
		[Fact]
		public void RemovedServerGoesToTrashWhichTheServiceDeletes()
		{
			const string machineId = "5f0c2a52-0d5e-4a37-9a55-3c1d7f0e6b21";
			var directory = container.Resolve<IAdDataAccessProvider>();
			directory.WriteUrlPayload(AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString(), new GarsaviaAdServer { MachineId = machineId, ServerName = "dc2" });
			directory.WriteUrlPayload(AdContainerId.GarsaviaServerHealthStatus(machineId).DistinguishedName.ToString(), new GarsaviaAdServiceHealth());
			string root = AdContainerId.Garsavia().DistinguishedName.ToString();

			// Removal doesn't delete the records. It moves the server record and its Health Status
			// child under the root into one container whose name starts with "CN=TRASH-".
			container.Resolve<IServerRemover>().RemoveServer(null, machineId);

			Assert.False(container.Resolve<ServerHealthDataReader>().Read().ContainsKey(machineId));
			// Single() fails if the root holds no trash container or more than one.
			var trash = directory.GetChildObjects(root, new string[0]).Single(x => x.DistinguishedName.StartsWith("CN=TRASH-"));
			Assert.Equal(machineId, directory.ReadUrlPayload<GarsaviaAdServer>(trash.DistinguishedName).MachineId);
			Assert.True(directory.ObjectExists("CN=Health Status," + trash.DistinguishedName));

			// The disposer comes from the service's own container, which is disposed at the end of
			// this block.
			using (var service = ObveRio.ContainerRegistration.RegisterServices())
			{
				service.Resolve<ITrashedContainerDisposer>().DeleteTrashContainers(AdContainerId.Garsavia().DistinguishedName, CancellationToken.None);
			}
			// Once the disposer has run, the trash container and its children are gone.
			Assert.False(directory.ObjectExists(trash.DistinguishedName));
		}
	}

	/// <summary>
	/// The service's start: the server record it writes, and the log verbosity it applies.
	/// </summary>
	[Collection("Registry and console")]
	public class ServiceStartTests : ServiceTestBase
	{
		[Fact]
		public void RecordWrittenAtStartShowsTheServerOnline()
		{
			var done = new ManualResetEventSlim();
			// The initializer reports completion through the callback, so the wait is bounded:
			// false after 30 s fails the test.
			container.Resolve<ICustomAdContainerInitializer>().EnsureInitializedAsync(CancellationToken.None, 1, done.Set);
			Assert.True(done.Wait(TimeSpan.FromSeconds(30)));

			string machineId = container.Resolve<GarsaviaSharedCode.Abstract.DataStorage.Local.Settings.IMachinePersistentSettings>().MachineId;
			var server = container.Resolve<IAdDataAccessProvider>().ReadUrlPayload<GarsaviaAdServer>(AdContainerId.GarsaviaServer(machineId).DistinguishedName.ToString());
			// A heartbeat written at start counts as recent when checked against the current UTC
			// time.
			Assert.False(Utilities.IsServerOffline(DateTime.UtcNow, server.LastHeartbeatUtc, out _));
		}

		[Fact]
		public void StoredVerbosityAppliesAtStart()
		{
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				key.SetValue("LogVerbosity", (int)LogVerbosity.Diagnostic, RegistryValueKind.DWord);
			}
			try
			{
				// The service's start, as mono-service runs it; outside mono-service ServiceBase.Run returns at once.
				Assert.Equal(0, typeof(ObveRio.ContainerRegistration).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));

				// Diagnostic verbosity must turn on the debug level for any logger.
				Assert.True(LogManager.GetLogger("start").IsDebugEnabled);
			}
			finally
			{
				// Resetting NLog and removing the value keeps later tests in this collection from
				// starting with diagnostic logging.
				LogManager.Configuration = null;
				using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
				{
					key.DeleteValue("LogVerbosity");
				}
			}
		}
	}
}
