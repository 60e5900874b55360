using System;
using System.IO;
using System.Net;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// A network socket.
	/// </summary>
	public interface ISocket : IDisposable
	{
		/// <summary>
		/// Binds the socket to a local end point.
		/// </summary>
		void Bind(IPEndPoint endpoint);

		/// <summary>
		/// Starts listening, queueing up to backlog connections.
		/// </summary>
		void Listen(int backlog);

		/// <summary>
		/// Blocks until a connection comes in and returns its socket.
		/// </summary>
		ISocket Accept();

		/// <summary>
		/// Closes the socket.
		/// </summary>
		void Close();

		/// <summary>
		/// A stream over the connected socket.
		/// </summary>
		Stream CreateStream();
	}
}
