using NLog;
using NLog.Config;
using NLog.Targets;
using ObveRio;
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The service's own container, with the relay on a free port of the test run's registry, held until the
	/// test ends.
	/// </summary>
	public abstract class ServiceTestBase : PartTestBase
	{
		private readonly HeldPort relayPort = new HeldPort("ServicePort");
		private LoggingRule startWatch;
		private bool ownLogConfiguration;

		protected ServiceTestBase()
		{
			container = ContainerRegistration.RegisterServices();
		}

		protected int RelayPort => relayPort.Number;

		/// <summary>
		/// Sends the request line and the lines of its values as the relay's clients do (UTF-16) and reads
		/// the two reply lines, trying again until the relay listens (it binds in a task of its own after its Start returns).
		/// </summary>
		protected string[] SendToRelay(string request, params string[] values)
		{
			var deadline = DateTime.UtcNow.AddSeconds(20);
			while (true)
			{
				try
				{
					using (var client = new TcpClient("127.0.0.1", RelayPort))
					using (var stream = client.GetStream())
					{
						var lines = Encoding.Unicode.GetBytes(string.Concat(new[] { request }.Concat(values).Select(x => x + "\r\n")));
						stream.Write(lines, 0, lines.Length);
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

		/// <summary>
		/// Starts the core (by its Start or the service's OnStart) and waits until that start has finished: the core
		/// starts its relay, settings monitor and daemons in a task after Start returns, and its last step logs
		/// "All service daemons started". A stop before that stops what is not yet running and then waits for it.
		/// The log rule stays until the test ends, so the stop's log entries go out as the start's did.
		/// </summary>
		protected void StartCore(Action start)
		{
			var started = new ManualResetEventSlim();
			startWatch = new LoggingRule("Garsavia", LogLevel.Info, new MethodCallTarget("CoreStarted", (entry, parameters) =>
			{
				if (entry.Message == "All service daemons started")
					started.Set();
			}));
			ownLogConfiguration = LogManager.Configuration == null;
			var configuration = LogManager.Configuration ?? new LoggingConfiguration();
			configuration.LoggingRules.Add(startWatch);
			if (ownLogConfiguration)
				LogManager.Configuration = configuration;
			else
				LogManager.ReconfigExistingLoggers();

			start();
			Assert.True(started.Wait(TimeSpan.FromSeconds(60)), "The core's start did not finish.");
		}

		public override void Dispose()
		{
			if (startWatch != null)
			{
				LogManager.Configuration?.LoggingRules.Remove(startWatch);
				if (ownLogConfiguration)
					LogManager.Configuration = null;
				else
					LogManager.ReconfigExistingLoggers();
			}
			base.Dispose();
			relayPort.Dispose();
		}
	}
}
