using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Autofac;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;

using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models.E2E;

namespace Security.Tests
{
	/// <summary>
	/// The CLI's real Main against the shared E2E listener. Sets registry values and Console.Out,
	/// so it runs in the "Registry and console" collection.
	/// </summary>
	[Collection("Registry and console")]
	public class CliE2ETests
	{
		private const string ProductKey = @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory";

		private class RecordingProcessor : IE2ERequestProcessor
		{
			public readonly List<string> Arguments = new List<string>();

			public E2EResponse ProcessRequest(IManualResetEvent cancelEvent, E2ERequest request)
			{
				Arguments.Add(JsonConvert.SerializeObject(request.Arguments));
				if (request.Command == E2ERequestCommand.ResetUserLastCPPCheckTime) throw new InvalidOperationException("boom");
				return new E2EResponse { Data = "OK" };
			}
		}

		[Fact]
		public void RequestsReachTheServiceProcessorThroughTheListener()
		{
			var processor = new RecordingProcessor();
			int port = FreePort();
			using (var container = WelroFen.ContainerRegistration.RegisterServices())
			{
				var listener = container.Resolve<IE2ERequestListener>();
				listener.Start(port, new Dictionary<E2ERequestCommand, IE2ERequestProcessor>
				{
					{ E2ERequestCommand.RemoveCachedCredentials, processor },
					{ E2ERequestCommand.ResetUserLastCPPCheckTime, processor },
				});
				try
				{
					WithPorts(port, null, () =>
					{
						Assert.Equal((0, "OK"), RunMain("RemoveCachedCreds", "--user", "jdoe"));
						Assert.Equal((0, "OK"), RunMain("removecachedcreds", "--all", "--user", "x"));
						// Error replies still exit 0: a processor's exception, a command with no processor.
						Assert.Equal((0, "boom"), RunMain("ResetUserLastCheckTime", "-u", "jdoe"));
						Assert.Equal((0, "Unknown command: GetServiceVersion"), RunMain("GetServiceVersion"));
					});
				}
				finally
				{
					listener.Stop();
				}
			}
			Assert.Equal(new[] { "{\"USER\":\"jdoe\"}", "{\"ALL\":true}", "{\"USER\":\"jdoe\"}" }, processor.Arguments);
		}

		[Theory]
		[InlineData("GetServiceVersion", "FATAL: Garsavia Service is not configured for E2E automation. Set the E2EServicePort (DWORD) value in the registry.")]
		[InlineData("GetConsoleVersion", "FATAL: Garsavia Console is not configured for E2E automation. Set the E2EConsolePort (DWORD) value in the registry.")]
		public void PortNotSetExitsOne(string verb, string message)
		{
			WithPorts(null, 0, () => Assert.Equal((1, message), RunMain(verb)));
		}

		[Theory]
		[InlineData("--help")]
		[InlineData("NoSuchVerb")]
		[InlineData("RemoveCachedCreds", "--bogus")]
		public void ParseErrorsExitThree(params string[] args)
		{
			var (code, output) = RunMain(args);
			Assert.Equal(3, code);
			Assert.StartsWith("Parsing errors:", output);
		}

		private static (int, string) RunMain(params string[] args)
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

		/// <summary>
		/// Runs body with the E2E port values set (null = absent), then puts the old values back.
		/// </summary>
		private static void WithPorts(int? servicePort, int? consolePort, Action body)
		{
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				object oldService = key.GetValue("E2EServicePort"), oldConsole = key.GetValue("E2EConsolePort");
				try
				{
					SetDword(key, "E2EServicePort", servicePort);
					SetDword(key, "E2EConsolePort", consolePort);
					body();
				}
				finally
				{
					SetDword(key, "E2EServicePort", oldService);
					SetDword(key, "E2EConsolePort", oldConsole);
				}
			}
		}

		private static void SetDword(RegistryKey key, string name, object value)
		{
			if (value == null) key.DeleteValue(name, false);
			else key.SetValue(name, value, RegistryValueKind.DWord);
		}

		private static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}
}
