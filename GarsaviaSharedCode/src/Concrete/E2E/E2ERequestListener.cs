using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.E2E;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.E2E;

namespace GarsaviaSharedCode.Concrete.E2E
{
	/// <summary>
	/// Listens on 127.0.0.1 on a background thread. Each connection carries one request line
	/// and gets one response line; requests are handled one at a time.
	/// </summary>
	public class E2ERequestListener : IE2ERequestListener
	{
		private readonly Func<IManualResetEvent> eventFactory;
		private readonly ILoggerService logger;
		private IReadOnlyDictionary<E2ERequestCommand, IE2ERequestProcessor> processors;
		private IManualResetEvent cancelEvent;
		private TcpListener listener;
		private Thread acceptThread;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public E2ERequestListener(Func<IManualResetEvent> eventFactory, ILoggerService logger)
		{
			this.eventFactory = eventFactory;
			this.logger = logger;
		}

		/// <summary>
		/// Binds to loopback only. The processors are read later on the accept thread.
		/// </summary>
		public void Start(int port, IReadOnlyDictionary<E2ERequestCommand, IE2ERequestProcessor> processors)
		{
			this.processors = processors;
			cancelEvent = eventFactory();
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "E2E listener" };
			acceptThread.Start();
			logger.Info(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.Request, "E2E listener started on port " + port);
		}

		public void Stop()
		{
			if (listener == null)
			{
				return;
			}
			// The event is set before the listener closes, so a request still running sees the
			// cancellation. The event is disposed only after Join, once no handler can still use
			// it.
			cancelEvent.Set();
			// Closing the listener ends the blocked accept.
			listener.Stop();
			acceptThread.Join();
			cancelEvent.Dispose();
			listener = null;
		}

		/// <summary>
		/// Once Stop closes the listener, AcceptTcpClient throws, and that is the only way out of
		/// the loop. The next connection is not accepted until the current one is handled.
		/// </summary>
		private void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				// A failed connection is logged and the loop goes on.
				using (client)
				{
					try
					{
						Handle(client.GetStream());
					}
					catch (Exception ex)
					{
						logger.Error(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.Request, ex, "E2E connection failed");
					}
				}
			}
		}

		private void Handle(Stream stream)
		{
			var reader = new StreamReader(stream, Encoding.UTF8);
			// No byte order mark, so the response line starts straight with the JSON.
			var writer = new StreamWriter(stream, new UTF8Encoding(false));
			E2EResponse response;
			try
			{
				// One line per request. A closed stream or bad JSON goes to the catch, and the
				// client still gets a response carrying the error message.
				var request = JsonConvert.DeserializeObject<E2ERequest>(reader.ReadLine());
				// The processor gets the listener's cancel event, which Stop sets.
				response = processors.TryGetValue(request.Command, out var processor)
					? processor.ProcessRequest(cancelEvent, request)
					: new E2EResponse { Error = "Unknown command: " + request.Command };
			}
			catch (Exception ex)
			{
				logger.Error(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.Request, ex, "E2E request failed");
				response = new E2EResponse { Error = ex.Message };
			}
			writer.WriteLine(JsonConvert.SerializeObject(response));
			// The writer is never disposed, so without this flush the response could stay buffered
			// when the client closes.
			writer.Flush();
		}
	}
}
