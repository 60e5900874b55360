using Autofac;
using Microsoft.Win32;
using ObveRio;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Security.Tests
{
	/// <summary>
	/// The service's own container over temp copies of the directory, the API stand-in's data and
	/// the credential cache, with the relay on a free port (the saved port is put back after).
	/// </summary>
	public abstract class ServiceTestBase : IDisposable
	{
		protected readonly string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		private const string ProductKey = @"SOFTWARE\WOW6432Node\Garsavia\Garsavia for Active Directory";
		private static readonly string[] Variables = { "GARSAVIA_DIRECTORY_FILE", "GARSAVIA_API_STANDIN_DIR", "GARSAVIA_CREDENTIAL_FOLDER" };
		protected readonly IContainer container;
		private readonly object savedPort;
		protected readonly int port;

		protected ServiceTestBase()
		{
			Environment.SetEnvironmentVariable("GARSAVIA_DIRECTORY_FILE", Path.Combine(temp, "directory.json"));
			Environment.SetEnvironmentVariable("GARSAVIA_API_STANDIN_DIR", Path.Combine(temp, "api"));
			Environment.SetEnvironmentVariable("GARSAVIA_CREDENTIAL_FOLDER", Path.Combine(temp, "credentials"));
			// The relay listens on a free port, so a service running on this machine is not disturbed.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				savedPort = key.GetValue("ServicePort");
				key.SetValue("ServicePort", port, RegistryValueKind.DWord);
			}
			container = ContainerRegistration.RegisterServices();
		}

		public void Dispose()
		{
			container.Dispose();
			using (var key = Registry.LocalMachine.CreateSubKey(ProductKey))
			{
				if (savedPort != null) key.SetValue("ServicePort", savedPort, RegistryValueKind.DWord);
				else key.DeleteValue("ServicePort", false);
			}
			foreach (var name in Variables)
			{
				Environment.SetEnvironmentVariable(name, null);
			}
			Directory.Delete(temp, true);
		}
	}
}
