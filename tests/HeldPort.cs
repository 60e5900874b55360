using Microsoft.Win32;
using System;
using System.Net;
using System.Net.Sockets;

namespace Security.Tests
{
	/// <summary>
	/// A free loopback port, written to the test run's registry under the given value. A bound socket
	/// (not listening) keeps it until disposed, so no other socket is handed the port before the program
	/// under test listens on it; Mono binds every socket with SO_REUSEADDR, so the program's bind succeeds.
	/// </summary>
	internal sealed class HeldPort : IDisposable
	{
		private readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

		public HeldPort(string registryValue)
		{
			socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			socket.Bind(new IPEndPoint(IPAddress.Loopback, 0));
			Number = ((IPEndPoint)socket.LocalEndPoint).Port;
			using (var key = Registry.LocalMachine.CreateSubKey(GarsaviaSharedCode.Constants.LocalStorage.CurrentRegistryRoot))
			{
				key.SetValue(registryValue, Number, RegistryValueKind.DWord);
			}
		}

		public int Number { get; }

		public void Dispose() => socket.Dispose();
	}
}
