/*
 * Accepts TCP connections on the loopback address and gives each one to its own request handler
 * task. Start creates a token source and queues a listener task that binds, retrying for up to a
 * minute, listens and loops on Accept while the running flag is set. Each accepted socket gets a
 * new handler from the factory, and the handler's task is added to a locked list and removed by
 * thread id when it completes. Stop clears the flag, closes the listener, cancels the token and
 * polls every second until the list is empty, then drops the token source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ObveRio.Abstract;
using ObveRio.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;

namespace ObveRio.Concrete
{
    public class ObveRioRelay : IObveRioRelay
    {
        /// <summary>
        /// Used when the configured port falls outside 1024 to 65535.
        /// </summary>
        private const UInt32 DefaultPort = 6164;
        private readonly ILoggerService loggerService;
        private readonly Func<IObveRioRequestHandler> requestHandlerFactory;
        private readonly ISocketFactory socketFactory;
        private readonly IMachinePersistentSettings machinePersistentSettings;
        private readonly IWaitService waitService;
        private readonly ITaskFactory taskFactory;

        /// <summary>
        /// The field holds the same socket as the using block in the listener task, so Stop can
        /// close it from another thread.
        /// </summary>
        private ISocket listener;
        /// <summary>
        /// Set true by the listener task itself; Stop does nothing while it is false.
        /// </summary>
        private bool running;
        private CancellationTokenSource cancelTokenSource;
        /// <summary>
        /// Holds the listener task and all open request tasks; every access takes a lock on the
        /// list, and WaitForAllThreads waits for it to empty.
        /// </summary>
        private List<ITask> threads;

        /// <summary>
        /// Raised after a finished handler's client socket has been disposed.
        /// </summary>
        public event EventHandler<RequestHandlerCompletedEventArgs> HandlerCompleted;

        public ObveRioRelay(ILoggerService loggerService, ISocketFactory socketFactory,
            Func<IObveRioRequestHandler> requestHandlerFactory, IMachinePersistentSettings machinePersistentSettings, IWaitService waitService, ITaskFactory taskFactory)
        {
            this.loggerService = loggerService;
            this.socketFactory = socketFactory;
            this.requestHandlerFactory = requestHandlerFactory;
            this.machinePersistentSettings = machinePersistentSettings;
            this.waitService = waitService;
            this.taskFactory = taskFactory;
            this.threads = new List<ITask>();
        }

        public void Start()
        {
            // The token source is created fresh on each Start, because Stop disposes it and sets
            // the field to null.
            this.cancelTokenSource = new CancellationTokenSource();
            this.StartListener();
        }

        public void Stop()
        {
            if (this.running)
            {
                this.running = false;

                try
                {
                    // Closing the listener is what ends a blocked Accept; any error from the close
                    // is ignored so the cancel and wait still run.
                    this.listener.Close();
                }
                catch (Exception)
                {
                    // ignore
                }

                // Cancelling reaches every handler, since each one received this source's token.
                this.cancelTokenSource.Cancel();

                // The token source is disposed only after this returns, so no handler still holds
                // a token from a disposed source.
                this.WaitForAllThreads();

                this.cancelTokenSource.Dispose();
                this.cancelTokenSource = null;
            }
        }

        private void StartListener()
        {
            ITaskAction task = this.taskFactory.Create(() =>
            {
                try
                {
                    try
                    {
                        IPAddress localhost = IPAddress.Parse("127.0.0.1");
                        // GetPort has already limited the value to 1024 to 65535, so the
                        // conversion to Int32 cannot overflow.
                        Int32 port = Convert.ToInt32(this.GetPort());
                        IPEndPoint endpoint = new IPEndPoint(localhost, port);

                        using (ISocket socket = this.listener = this.socketFactory.Create(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                        {
                            // Running must be true before the bind, because BindListenerToEndpoint
                            // stops retrying once it sees false.
                            this.running = true;

                            this.BindListenerToEndpoint(endpoint);
                            // The backlog allows 64 pending connections to queue while the loop
                            // hands off earlier ones.
                            this.listener.Listen(64);

                            this.loggerService.Info(LogEventCategory.Undefined, LogEventFunctionalArea.ServiceRelay, $"Listening on {localhost.MapToIPv4()}:{port}");

                            // Go into a loop and block forever waiting for incoming connections
                            while (this.running)
                            {
                                try
                                {
                                    ISocket client = this.listener.Accept();
                                    IObveRioRequestHandler handler = this.requestHandlerFactory.Invoke();
                                    // Each handler is given the relay's token, so Stop's Cancel
                                    // reaches every request in progress.
                                    ITask requestThread = handler.HandleRequest(this.cancelTokenSource.Token, client);

                                    // On completion the client socket is disposed, listeners are
                                    // told, and the list entry whose thread id matches the current
                                    // thread is removed.
                                    requestThread.ThreadCompleted += (s, e) =>
                                    {
                                        // Clean up when done
                                        client.Dispose();

                                        this.HandlerCompleted?.Invoke(this, new RequestHandlerCompletedEventArgs(requestThread));

                                        this.RemoveCurrentThread();
                                    };

                                    // Add the thread to our list
                                    lock (this.threads)
                                    {
                                        // The task is added before Start so the completion handler
                                        // has an entry to remove even if the request finishes at
                                        // once.
                                        this.threads.Add(requestThread);
                                    }

                                    requestThread.Start();
                                }
                                catch (Exception e)
                                {
                                    // After Stop clears the flag and closes the socket, the Accept
                                    // failure that follows is not logged and the loop ends.
                                    if (this.running)
                                    {
                                        this.loggerService.Error(LogEventCategory.Undefined, LogEventFunctionalArea.ExceptionHandling, e, "Error accepting connection: " + e.Message);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Runs whether the loop ended or setup threw, so the listener task leaves
                        // the list and WaitForAllThreads can finish.
                        this.RemoveCurrentThread();
                    }
                }
                catch (Exception e)
                {
                    // A rethrow from the bind, after its final attempt, passes through the finally
                    // above and is logged here as fatal.
                    this.loggerService.Fatal(LogEventCategory.Undefined, LogEventFunctionalArea.ExceptionHandling, e, "Error setting up socket for listening: " + e.Message);
                }

            });

            // Add the thread to our list
            lock (this.threads)
            {
                this.threads.Add(task);
            }
            
            task.Start();
        }

        private void WaitForAllThreads()
        {
            while (true)
            {
                lock (this.threads)
                {
                    if (!this.threads.Any())
                        break;
                }

                // Polls once a second, with the lock released during the wait so finishing tasks
                // can remove themselves.
                this.waitService.Wait(TimeSpan.FromSeconds(1));
            }
        }

        private void RemoveCurrentThread()
        {
            lock (this.threads)
            {
                // Matching is by ManagedThreadId, so only entries whose id equals the calling
                // thread's id are removed; a caller on another thread removes nothing.
                List<ITask> currentThreads = this.threads.Where(x => x.ManagedThreadId == Thread.CurrentThread.ManagedThreadId).ToList();

                foreach (ITask thread in currentThreads)
                {
                    this.threads.Remove(thread);
                }
            }
        }

        private void BindListenerToEndpoint(IPEndPoint endpoint)
        {
            this.loggerService.Debug(LogEventCategory.Lifecycle, LogEventFunctionalArea.ServiceRelay, "Beginning socket bind...");

            // Up to 60 attempts with a one second wait after each failure, so roughly one minute
            // in all.
            for (int i = 1; i <= 60; i++) // 1 minute max wait
            {
                //if we are not running, then we should break out of the loop and exit the thread.
                try
                {
                    if (!this.running)
                    {
                        break;
                    }

                    this.listener.Bind(endpoint);
                }
                catch (Exception)
                {
                    //if we got here, then the bind attempt above was unsuccessful.  Give up after the last attempt.
                    if (i == 60)
                    {
                        this.loggerService.Error(LogEventCategory.Lifecycle, LogEventFunctionalArea.ServiceRelay, "Unable to bind socket.");
                        throw;
                    }

                    // A progress message is logged after failed attempts 5, 10 and so on up to 55.
                    if (i % 5 == 0)
                    {
                        this.loggerService.Debug(LogEventCategory.Lifecycle, LogEventFunctionalArea.ServiceRelay, "Still attempting to bind socket...");
                    }

                    this.waitService.Wait(TimeSpan.FromSeconds(1));

                    continue;
                }

                // Successfully bound socket, break out of loop
                break;
            }
        }

        private UInt32 GetPort()
        {
            // For example, a stored 80 fails the range check and the relay uses 6164, while 8080
            // is returned as stored.
            UInt32 port = this.machinePersistentSettings.ServicePort;

            // Valid port?
            if (port >= 1024 && port <= 65535)
            {
                return port;
            }

            // Fallback to default port
            return DefaultPort;
        }
    }
}
