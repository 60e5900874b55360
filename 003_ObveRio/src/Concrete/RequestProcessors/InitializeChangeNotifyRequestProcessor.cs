using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;

namespace ObveRio.Concrete.RequestProcessors
{
    /// <summary>
    /// Handles the password filter's start: it carries no values, and the service answers that it is
    /// there.
    /// </summary>
    public class InitializeChangeNotifyRequestProcessor : IRequestProcessor
    {
        private readonly ILoggerService loggerService;

        public InitializeChangeNotifyRequestProcessor(ILoggerService loggerService)
        {
            this.loggerService = loggerService;
        }

        public void ProcessRequest(CancellationToken cancelToken, string command, IStreamReader reader,
            IStreamWriter writer)
        {
            this.loggerService.Info(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio,
                "Received local request from the password filter to initialize.");

            writer.WriteLine("SERVICE ACK");
            writer.Flush();
            writer.WriteLine("SERVICE OK");
            writer.Flush();
        }
    }
}
