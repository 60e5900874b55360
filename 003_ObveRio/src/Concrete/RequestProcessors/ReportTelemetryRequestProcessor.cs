/*
 * Handles a local request to report telemetry: it acknowledges at once, then checks the settings,
 * the setup state and cancellation before calling the telemetry reporter. The caller reads a
 * line-based reply. The first line is SERVICE ACK. One outcome line follows: SERVICE OK, SERVICE
 * ABORT with a reason, or SERVICE ERROR with the exception message. Every outcome is also logged,
 * as a warning for aborts and as a critical entry for exceptions.
 */
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;

namespace ObveRio.Concrete.RequestProcessors
{
    public class ReportTelemetryRequestProcessor : IRequestProcessor
    {
        /// <summary>
        /// Does the actual reporting and is called at most once per request, only after every check
        /// below has passed.
        /// </summary>
        private readonly IDomainControllerTelemetryReporter telemetryReporter;

        private readonly IReadOnlySharedSettingsProvider settingsProvider;

        private readonly ILoggerService loggerService;

        public ReportTelemetryRequestProcessor(IDomainControllerTelemetryReporter telemetryReporter,
            IReadOnlySharedSettingsProvider settingsProvider,
            ILoggerService loggerService)
        {
            this.telemetryReporter = telemetryReporter;
            this.settingsProvider = settingsProvider;
            this.loggerService = loggerService;
        }
        
        public void ProcessRequest(CancellationToken cancelToken, string command, IStreamReader reader,
            IStreamWriter writer)
        {
            this.loggerService.Info(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio,
                "Received local request to report telemetry.");

            // The acknowledgement is written and flushed before the try block, so the caller gets
            // it before settings load or the report runs; a failure while writing it is not caught
            // here.
            writer.WriteLine("SERVICE ACK");
            writer.Flush();

            try
            {
                // Settings are loaded on every request with null as the domain argument; a null
                // result is treated as a load failure, not as an exception.
                var settings = this.settingsProvider.LoadForDomainWithoutCache(null);

                if (settings != null)
                {
                    if (settings.InitialSetupComplete)
                    {
                        this.loggerService.Info(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio,
                            $"Reporting telemetry to API.");

                        // Cancellation is checked once, just before reporting; Report takes no
                        // token, so a cancel that arrives during the report isn't seen here.
                        if (cancelToken.IsCancellationRequested)
                        {
                            this.loggerService.Warn(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio,
                                "Cancellation indicated. Aborting.");

                            writer.WriteLine("SERVICE ABORT: Cancelled.");
                            writer.Flush();
                            return;
                        }

                        this.telemetryReporter.Report();

                        writer.WriteLine("SERVICE OK");
                        writer.Flush();
                    }
                    else
                    {
                        this.loggerService.Warn(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio,
                            $"Initial setup is not complete. Aborting.");

                        writer.WriteLine("SERVICE ABORT: Initial setup incomplete.");
                        writer.Flush();
                    }
                }
                else
                {
                    this.loggerService.Warn(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio,
                        $"Could not load settings. Aborting.");

                    writer.WriteLine("SERVICE ABORT: Cannot load settings.");
                    writer.Flush();
                }
            }
            catch (System.Exception e)
            {
                // Any exception from loading settings, reporting or writing a status line ends up
                // here, and its message is sent to the caller after the ERROR prefix.
                this.loggerService.Critical(LogEventCategory.RemoteProcedureCall, LogEventFunctionalArea.ObveRio, e,
                    $"Unable to report telemetry: {e.Message}.");

                writer.WriteLine($"SERVICE ERROR: {e.Message}");
                writer.Flush();
            }
        }
    }
}
