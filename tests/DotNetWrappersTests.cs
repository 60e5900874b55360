using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework;
using Xunit;

namespace Security.Tests
{
	public class DotNetWrappersTests
	{
		private class RecordingErrorHandler : IUnexpectedErrorHandler
		{
			public readonly List<Exception> Errors = new List<Exception>();
			public void Handle(string source, Exception ex) { lock (Errors) Errors.Add(ex); }
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ThreadCompleted_FiresOnTheTasksOwnThreadAfterTheAction(bool actionThrows)
		{
			var errors = new RecordingErrorHandler();
			var tracker = new TaskTracker();
			var log = new List<string>();
			int actionThread = 0, completedThread = 0;
			ITaskAction task = new TaskFactory(tracker, errors).Create(() =>
			{
				actionThread = Thread.CurrentThread.ManagedThreadId;
				log.Add("action");
				if (actionThrows) throw new InvalidOperationException("boom");
			});
			task.ThreadCompleted += (s, e) => { completedThread = Thread.CurrentThread.ManagedThreadId; log.Add("completed"); };

			task.Start();
			tracker.WaitForAll();

			Assert.Equal(new[] { "action", "completed" }, log);
			Assert.Equal(task.ManagedThreadId, actionThread);
			Assert.Equal(task.ManagedThreadId, completedThread);
			Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, completedThread);
			Assert.Equal(actionThrows ? 1 : 0, errors.Errors.Count);
		}

		[Fact]
		public void WaitForAll_BlocksUntilRunningTasksEnd()
		{
			var tracker = new TaskTracker();
			var factory = new TaskFactory(tracker, new RecordingErrorHandler());
			int finished = 0;
			for (int i = 0; i < 3; i++)
			{
				factory.Run(() => { Thread.Sleep(200); Interlocked.Increment(ref finished); });
			}

			tracker.WaitForAll();

			Assert.Equal(3, finished);
		}

		[Fact]
		public void SocketAndStreams_CarryOneUnicodeLineOverLoopback()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			using (ISocket listener = new SocketFactory().Create(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
			{
				listener.Bind(new IPEndPoint(IPAddress.Parse("127.0.0.1"), port));
				listener.Listen(1);
				using (var client = new TcpClient("127.0.0.1", port))
				using (ISocket server = listener.Accept())
				using (Stream serverStream = server.CreateStream())
				{
					byte[] request = Encoding.Unicode.GetBytes("fdc9a847 Grüße\r\n");
					client.GetStream().Write(request, 0, request.Length);

					using (IStreamReader reader = new StreamReaderFactory().CreateUnicode(serverStream))
					using (IStreamWriter writer = new StreamWriterFactory().Create(serverStream))
					{
						Assert.Equal("fdc9a847 Grüße", reader.ReadLine());
						writer.WriteLine("SERVICE ACK");
						writer.Flush();
					}

					Assert.Equal("SERVICE ACK", new StreamReader(client.GetStream(), Encoding.UTF8).ReadLine());
				}
			}
		}
	}
}
