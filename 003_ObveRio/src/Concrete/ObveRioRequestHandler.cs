using System;
using System.IO;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;

namespace ObveRio.Concrete
{
    public class ObveRioRequestHandler : IObveRioRequestHandler
    {
        private readonly ILoggerService loggerService;
        private readonly IStreamReaderFactory readerFactory;
        private readonly IStreamWriterFactory writerFactory;
        private readonly Func<string, IRequestProcessor> requestProcessorFactory;
        private readonly ITaskFactory taskFactory;
        private readonly IServiceHealthStatus healthStatus;
        private readonly IServiceHealthMonitor healthMonitor;
        private readonly IUnexpectedErrorHandler errorHandler;

        public ObveRioRequestHandler(ILoggerService loggerService, IStreamReaderFactory readerFactory,
            IStreamWriterFactory writerFactory, Func<string, IRequestProcessor> requestProcessorFactory, ITaskFactory taskFactory, IServiceHealthStatus healthStatus, IServiceHealthMonitor healthMonitor, IUnexpectedErrorHandler errorHandler)
        {
            this.loggerService = loggerService;
            this.readerFactory = readerFactory;
            this.writerFactory = writerFactory;
            this.requestProcessorFactory = requestProcessorFactory;
            this.taskFactory = taskFactory;
            this.healthStatus = healthStatus;
            this.healthMonitor = healthMonitor;
            this.errorHandler = errorHandler;
        }

        /// <summary>
        /// Returns an unstarted task; the relay starts it after hooking completion and recording
        /// it.
        /// </summary>
        public ITask HandleRequest(CancellationToken cancelToken, ISocket socket)
        {
            return this.taskFactory.Create(() =>
            {
                this.loggerService.Trace(LogEventCategory.Undefined, LogEventFunctionalArea.Request, "Entering HandleRequest");
                try
                {

                    using (Stream stream = socket.CreateStream())
                    {
                        using (IStreamReader reader = this.readerFactory.CreateUnicode(stream))
                        {
                            using (IStreamWriter writer = this.writerFactory.Create(stream))
                            {
                                // Blocks until the other side responds back with the request
                                string request = Utilities.UnicodeToUtf8(reader.ReadLine());

                                // The processor is chosen by the request text itself.
                                IRequestProcessor processor = this.requestProcessorFactory.Invoke(request);

                                // Connectivity check tells us we can connect to the Garsavia API
                                // (which requires an internet connection), so let's kick off a
                                // check now to be sure we are up to date.
                                this.UpdateConnectivityStatus();

                                processor.ProcessRequest(cancelToken, request, reader, writer);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Every failure is handed to the error handler and the task still completes
                    // normally, so the relay's completion cleanup always runs.
                    this.errorHandler.Handle(this.GetType().Name + ".HandleRequest", e);
                }
                finally
                {
                    this.loggerService.Trace(LogEventCategory.Undefined, LogEventFunctionalArea.Request, "Leaving HandleRequest");
                }
            });
        }

        private void UpdateConnectivityStatus()
        {
            // If everything seems ok, then there is no point in updating the 
            // connectivity status keys, so we only lighten the load here to a point.
            // This will still get triggered in subsequent iterations of the service loop.
            if (!this.healthStatus.AreApisReachable || !this.healthStatus.IsActiveDirectoryAvailable)
            {
                this.healthMonitor.PerformConnectivityCheck();
            }
        }
    }
}
