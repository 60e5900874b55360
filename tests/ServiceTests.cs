using Autofac;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.E2E;
using ObveRio;
using ObveRio.Abstract;
using ObveRio.Concrete.E2E.RequestProcessors;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
		public void CoreStartsTheRelayWhichAnswersTheTelemetryRequestThenStops()
		{
			var settingsProvider = container.Resolve<ICompositeSettingsProvider>();
			var settings = settingsProvider.Load(true);
			settings.SharedSettings.InitialSetupComplete = true;
			settingsProvider.Save(settings);

			var core = container.Resolve<IObveRioCore>();
			core.Start();
			string[] reply = SendToRelay(ServiceCommands.ReportTelemetry);
			core.Stop();

			Assert.Equal(new[] { "SERVICE ACK", "SERVICE OK" }, reply);
			// One report at start, one for the request.
			Assert.Equal(2, File.ReadAllLines(Path.Combine(temp, "api", "telemetry.jsonl")).Length);
			Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port).Dispose());
		}

		[Fact]
		public void RemoveCachedCredentialsAnswersForOneUserAllUsersAndUnknownOnes()
		{
			var storage = container.Resolve<ISecureUserCredentialStorage>();
			var processor = container.Resolve<E2ERequestProcessorRemoveCachedCredentials>();
			Func<string, object, E2EResponse> send = (key, value) =>
			{
				var request = new E2ERequest { Command = E2ERequestCommand.RemoveCachedCredentials };
				request.Arguments.Add(key, value);
				return processor.ProcessRequest(null, request);
			};
			foreach (var user in new[] { "c73a6f60fb02b25abdb844195f5b15be", "0ef80db137762056a560bf3601f1d10f" })
			{
				storage.Save(new ActiveDirectoryUserCredentials { NativeGuid = user, NtHash = "00" }, true);
			}

			Assert.Equal("Nothing removed: User nobody not found", send("USER", "nobody").Error);
			Assert.Equal("Nothing removed: User grace.hopper not cached", send("USER", "grace.hopper").Error);
			Assert.Equal("OK", send("USER", "alice.martin").Data);
			Assert.False(storage.Exists("c73a6f60fb02b25abdb844195f5b15be"));
			Assert.Equal("OK", send("ALL", true).Data);
			Assert.Empty(storage.ListAllUserRecords());
			Assert.Equal("Nothing removed", send("ALL", true).Error);
		}

		/// <summary>
		/// Sends one request line as the relay's clients do (UTF-16) and reads the two reply lines.
		/// </summary>
		private string[] SendToRelay(string request)
		{
			var deadline = DateTime.UtcNow.AddSeconds(20);
			while (true)
			{
				try
				{
					using (var client = new TcpClient("127.0.0.1", port))
					using (var stream = client.GetStream())
					{
						var line = Encoding.Unicode.GetBytes(request + "\r\n");
						stream.Write(line, 0, line.Length);
						var reader = new StreamReader(stream, Encoding.UTF8);
						return new[] { reader.ReadLine(), reader.ReadLine() };
					}
				}
				catch (SocketException) when (DateTime.UtcNow < deadline)
				{
					Thread.Sleep(200);
				}
			}
		}
	}
}
