using Autofac;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using Newtonsoft.Json.Linq;
using ObveRio.Abstract;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The service's audit events reach the CrowdStrike SIEM and the API, and its connectivity check tests the
	/// configured API endpoint, through the service's own container.
	/// </summary>
	[Collection("Registry and console")]
	public class AuditReportingTests : ServiceTestBase
	{
		private static readonly string[] StartAndStop = { "StartService: ObveRio is starting up.", "StopService: ObveRio is shutting down." };

		private void SaveSettings(Action<GarsaviaForAdCompositeSettings> change)
		{
			var provider = container.Resolve<ICompositeSettingsProvider>();
			var settings = provider.Load(true);
			settings.SharedSettings.InitialSetupComplete = true;
			change(settings);
			provider.Save(settings);
		}

		/// <summary>
		/// Starts the core, waits until its start has finished and its start audit event has gone out, and stops it.
		/// </summary>
		private void StartAndStopCore(Func<bool> startEventSent)
		{
			var core = container.Resolve<IObveRioCore>();
			StartCore(core.Start);
			try
			{
				Assert.True(SpinWait.SpinUntil(startEventSent, TimeSpan.FromSeconds(20)));
			}
			finally
			{
				core.Stop();
			}
		}

		private string[] ApiAuditMessages()
		{
			if (!File.Exists(Api("audit-log.jsonl")))
				return new string[0];
			// Read without blocking the stand-in's writer.
			using (var reader = new StreamReader(new FileStream(Api("audit-log.jsonl"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(x => (string)JObject.Parse(x)["Message"]).ToArray();
		}

		/// <summary>
		/// An HTTP listener on a free loopback port; a port taken between the probe and the start is probed again.
		/// </summary>
		private static HttpListener ListenOnAFreePort(out string url)
		{
			while (true)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/siem/";
				probe.Stop();
				var listener = new HttpListener();
				listener.Prefixes.Add(url);
				try
				{
					listener.Start();
					return listener;
				}
				catch (Exception e) when (e is HttpListenerException || e is SocketException)
				{
					listener.Close();
				}
			}
		}

		[Fact]
		public void StartAndStopPostTheirAuditEventsToTheCrowdstrikeSiemWithTheKey()
		{
			var posts = new ConcurrentQueue<string>();
			using (var listener = ListenOnAFreePort(out string url))
			{
				SaveSettings(s =>
				{
					s.SharedSettings.General.CrowdstrikeSiemEnabled = true;
					s.SharedSettings.General.CrowdstrikeSiemApiUrl = url;
					s.SharedSettings.General.CrowdstrikeSiemApiKey = "siem-key";
				});
				Task.Run(() =>
				{
					while (true)
					{
						HttpListenerContext context;
						try
						{
							context = listener.GetContext();
						}
						catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
						{
							return;
						}

						using (var reader = new StreamReader(context.Request.InputStream))
						{
							JObject body = JObject.Parse(reader.ReadToEnd());
							posts.Enqueue($"{context.Request.HttpMethod} {context.Request.ContentType} {context.Request.Headers["Authorization"]} {body["Message"]}");
						}
						context.Response.Close();
					}
				});

				StartAndStopCore(() => posts.Count > 0);
			}

			// The stop event is sent before Stop returns.
			Assert.Equal(StartAndStop.Select(x => "POST application/json Bearer siem-key " + x), posts);
		}

		[Fact]
		public void StartAndStopRecordTheirAuditEventsThroughTheApi()
		{
			SaveSettings(s => { });

			StartAndStopCore(() => ApiAuditMessages().Length > 0);

			Assert.Equal(StartAndStop, ApiAuditMessages());
		}

		[Fact]
		public void ConnectivityCheckTestsTheConfiguredEndpointOrElseTheDefault()
		{
			Assert.True(((ITaskAction)container.Resolve<ICustomAdContainerInitializer>()
				.EnsureInitializedAsync(CancellationToken.None, 5, () => { })).WaitFor(TimeSpan.FromSeconds(20)));
			var monitor = container.Resolve<IServiceHealthMonitor>();
			var status = container.Resolve<IServiceHealthStatus>();
			string recordDn = AdContainerId.GarsaviaServerHealthStatus(container.Resolve<IMachinePersistentSettings>().MachineId).DistinguishedName.ToString();
			Func<GarsaviaAdServiceHealth> record = () => container.Resolve<IAdDataAccessProvider>().ReadUrlPayload<GarsaviaAdServiceHealth>(recordDn);

			SaveSettings(s => s.SharedSettings.General.GarsaviaApiEndpoint = "ftp:/bad");
			monitor.PerformConnectivityCheck();
			Assert.False(status.AreApisReachable);
			Assert.Equal("Unable to reach the Garsavia API at ftp:/bad.", record().Data.HealthCheckItems["ApiReachability"].LastErrorData.Message);

			// Cleared, the default endpoint is tested and the failure of the bad one no longer counts.
			SaveSettings(s => s.SharedSettings.General.GarsaviaApiEndpoint = "");
			monitor.PerformConnectivityCheck();
			Assert.True(status.AreApisReachable);
			Assert.False(record().Data.HealthCheckItems.ContainsKey("ApiReachability"));
		}
	}
}
