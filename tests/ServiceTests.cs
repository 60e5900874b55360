using Autofac;
using GarsaviaSharedCode.Abstract.DataStorage;
using ObveRio;
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The service as its own container joins it, over temp copies of the directory, the API
	/// stand-in's data and the credential cache.
	/// </summary>
	[Collection("Registry and console")]
	public class ServiceTests : ServiceTestBase
	{
		[Fact]
		public void ServiceStartsTheCoreAndItsE2EListenerAndStopsBoth()
		{
			var settingsProvider = container.Resolve<ICompositeSettingsProvider>();
			var settings = settingsProvider.Load(true);
			settings.SharedSettings.InitialSetupComplete = true;
			settingsProvider.Save(settings);
			string version = GarsaviaSharedCode.Utilities.GetAssemblyFileVersion(typeof(ObveRioService).Assembly);

			using (var e2ePort = new HeldPort("E2EServicePort"))
			{
				// As mono-service starts and stops a service.
				var service = new ObveRioService(container);
				Action<string, object[]> call = (name, args) => typeof(ObveRioService).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);
				StartCore(() => call("OnStart", new object[] { new string[0] }));
				try
				{
					Assert.Equal(new[] { "SERVICE ACK", "SERVICE OK" }, SendToRelay(ServiceCommands.ReportTelemetry));
					Assert.Equal((0, version), CliE2ETests.RunMain("GetServiceVersion"));
				}
				finally
				{
					call("OnStop", null);
				}

				// One report at start, one for the request.
				Assert.Equal(2, File.ReadAllLines(Api("telemetry.jsonl")).Length);
				Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", RelayPort).Dispose());
				Assert.Equal(1, CliE2ETests.RunMain("GetServiceVersion").Item1);
			}
		}
	}
}
