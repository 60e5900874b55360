using System;
using System.Linq;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ObveRio.Concrete.RequestProcessors.Base
{
    /// <summary>
    /// Base class for the password filter's requests that work on a password change. Its values follow
    /// the command line, one per line. The work is done only while the service meets the credential
    /// sync's prerequisites; otherwise the answer is an abort, and the filter lets the change through.
    /// The values are never logged: they hold the password.
    /// </summary>
    public abstract class PasswordFilterRequestProcessorBase : IRequestProcessor
    {
        private readonly IServiceHealthStatus healthStatus;

        protected readonly ILoggerService Logger;

        protected PasswordFilterRequestProcessorBase(IServiceHealthStatus healthStatus, ILoggerService logger)
        {
            this.healthStatus = healthStatus;
            this.Logger = logger;
        }

        /// <summary>
        /// The number of value lines after the command line.
        /// </summary>
        protected abstract int ValueCount { get; }

        /// <summary>
        /// Does the work once the prerequisites are met, and returns the result line.
        /// </summary>
        protected abstract string Process(string[] values, CancellationToken cancelToken);

        /// <summary>
        /// Protocol: an ACK line first, then exactly one of SERVICE OK, SERVICE REJECT: match types,
        /// SERVICE ABORT: reason, or SERVICE ERROR: message, each flushed at once.
        /// </summary>
        public void ProcessRequest(CancellationToken cancelToken, string command, IStreamReader reader,
            IStreamWriter writer)
        {
            this.Logger.Info(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio,
                $"Received local request {this.GetType().Name}.");

            writer.WriteLine("SERVICE ACK");
            writer.Flush();

            string reply;
            try
            {
                string[] values = Enumerable.Range(0, this.ValueCount).Select(x => Utilities.UnicodeToUtf8(reader.ReadLine())).ToArray();
                string unmet = this.UnmetPrerequisite();
                if (unmet != null)
                {
                    this.Logger.Warn(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio, $"{unmet} Aborting.");
                    reply = $"SERVICE ABORT: {unmet}";
                }
                else
                {
                    reply = this.Process(values, cancelToken);
                }
            }
            catch (Exception e)
            {
                this.Logger.Critical(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio, e,
                    $"Unable to process the request: {e.Message}.");
                reply = $"SERVICE ERROR: {e.Message}";
            }

            writer.WriteLine(reply);
            writer.Flush();
        }

        /// <summary>
        /// The first of the credential sync daemon's prerequisites that is not met, or null.
        /// </summary>
        private string UnmetPrerequisite()
        {
            if (!this.healthStatus.AreApisReachable)
            {
                return "The Garsavia API is not reachable.";
            }
            if (!this.healthStatus.IsActiveDirectoryAvailable)
            {
                return "Active Directory is not available.";
            }
            return this.healthStatus.KeyStatus == ApiKeyStatus.Active ? null : $"The product key is not active ({this.healthStatus.KeyStatus}).";
        }
    }
}
