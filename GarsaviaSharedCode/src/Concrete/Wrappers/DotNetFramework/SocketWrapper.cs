using System.IO;
using System.Net;
using System.Net.Sockets;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Wraps a System.Net.Sockets.Socket.
	/// </summary>
	public class SocketWrapper : ISocket
	{
		private readonly Socket socket;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SocketWrapper(Socket socket)
		{
			this.socket = socket;
		}

		/// <summary>
		/// Binds the socket to a local end point.
		/// </summary>
		public void Bind(IPEndPoint endpoint)
		{
			this.socket.Bind(endpoint);
		}

		/// <summary>
		/// Starts listening, queueing up to backlog connections.
		/// </summary>
		public void Listen(int backlog)
		{
			this.socket.Listen(backlog);
		}

		/// <summary>
		/// Blocks until a connection comes in and returns its socket.
		/// </summary>
		public ISocket Accept()
		{
			return new SocketWrapper(this.socket.Accept());
		}

		/// <summary>
		/// Closes the socket.
		/// </summary>
		public void Close()
		{
			this.socket.Close();
		}

		/// <summary>
		/// A stream over the connected socket. Closing the stream leaves the socket open.
		/// </summary>
		public Stream CreateStream()
		{
			return new NetworkStream(this.socket, false);
		}

		/// <summary>
		/// Closes the socket.
		/// </summary>
		public void Dispose()
		{
			this.socket.Dispose();
		}
	}
}
