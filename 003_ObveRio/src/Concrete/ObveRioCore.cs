/*
 * Runs the service core's start and stop sequences and reacts to license, settings and daemon
 * error events while it runs. Start clears the cache, subscribes to product key changes and passes
 * EnsureInitializedAsync a callback that does the rest of startup: telemetry, sync, migration,
 * reporter setup, relay start, settings monitoring and daemon start, with two cancellation
 * checkpoints along the way. Stop cancels the shared token source first, winds the parts down
 * roughly in reverse, then waits on the task tracker. Dispose drops the product key handler, the
 * token source and every daemon. Start, then Stop, then Dispose is the order the code assumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.Logging.Automation;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.Audit;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaSharedCode.Models.Events;
using GarsaviaSharedCode.Models.Logging.Automation;

namespace ObveRio.Concrete
{
    /// <summary>
    /// Singleton-ish, purpose built class for the Core of the ObveRio
    /// </summary>
    public class ObveRioCore : IObveRioCore, IDisposable
    {
        private readonly ILoggerService loggerService;
        private readonly ICustomAdContainerInitializer containerInitializer;
        private readonly IObveRioRelay serviceRelay;
        private readonly ICredStoreMigrator credStoreMigrator;
        private readonly IServiceHealthMonitor healthMonitor;
        private readonly ICompositeSettingsProvider settingsProvider;
        private readonly IGarsaviaSettingsChangeMonitor settingsChangeMonitor;
        private readonly GarsaviaSharedCode.Abstract.DataStorage.Local.Settings.IMachinePersistentSettings machineSettings;
        private readonly GarsaviaSharedCode.Abstract.DataStorage.Local.IDataCacheItemInvalidator cacheItemInvalidator;
        private readonly IAdDataAccessSessionManager adDataAccessSessionManager;
        private readonly ITaskTracker taskTracker;
        /// <summary>
        /// Filled once from the injected sequence, so Start, Stop, hooking and Dispose all act on
        /// the same daemon instances.
        /// </summary>
        private readonly IDaemon[] daemons;
        private readonly IDomainControllerTelemetryReporter telemetryReporter;
        private readonly ICrowdstrikeSiemReporter crowdstrikeSiemReporter;
        private readonly IAuditLogEntryApiReporter auditLogEntryApiReporter;
        private readonly ISubscriptionDetailsChangeProcessor subscriptionDetailsChangeProcessor;
        private readonly IGarsaviaLicenseManager garsaviaLicenseManager;
        private readonly ITaskFactory taskFactory;
        /// <summary>
        /// One token source serves the whole instance: Stop cancels it and Dispose disposes it, but
        /// nothing creates a new one.
        /// </summary>
        private CancellationTokenSource cancelTokenSource;

        public ObveRioCore(ILoggerService loggerService, ICustomAdContainerInitializer containerInitializer, IObveRioRelay serviceRelay,
            ICredStoreMigrator credStoreMigrator, IServiceHealthMonitor healthMonitor, ICompositeSettingsProvider settingsProvider, IGarsaviaSettingsChangeMonitor settingsChangeMonitor,
            GarsaviaSharedCode.Abstract.DataStorage.Local.Settings.IMachinePersistentSettings machineSettings, GarsaviaSharedCode.Abstract.DataStorage.Local.IDataCacheItemInvalidator cacheItemInvalidator, IAdDataAccessSessionManager adDataAccessSessionManager, ITaskTracker taskTracker,
            IEnumerable<IDaemon> daemons, IDomainControllerTelemetryReporter telemetryReporter, ICrowdstrikeSiemReporter crowdstrikeSiemReporter, IAuditLogEntryApiReporter auditLogEntryApiReporter,
            ISubscriptionDetailsChangeProcessor subscriptionDetailsChangeProcessor, IGarsaviaLicenseManager garsaviaLicenseManager, ITaskFactory taskFactory)
        {
            this.loggerService = loggerService;
            this.containerInitializer = containerInitializer;
            this.serviceRelay = serviceRelay;
            this.credStoreMigrator = credStoreMigrator;
            this.healthMonitor = healthMonitor;
            this.settingsProvider = settingsProvider;
            this.settingsChangeMonitor = settingsChangeMonitor;
            this.machineSettings = machineSettings;
            this.cacheItemInvalidator = cacheItemInvalidator;
            this.adDataAccessSessionManager = adDataAccessSessionManager;
            this.taskTracker = taskTracker;
            // ToArray fixes the daemon set now, so a lazy sequence is enumerated only once and no
            // new instances appear between Start and Stop.
            this.daemons = daemons.ToArray();
            this.telemetryReporter = telemetryReporter;
            this.crowdstrikeSiemReporter = crowdstrikeSiemReporter;
            this.auditLogEntryApiReporter = auditLogEntryApiReporter;
            this.subscriptionDetailsChangeProcessor = subscriptionDetailsChangeProcessor;
            this.garsaviaLicenseManager = garsaviaLicenseManager;
            this.taskFactory = taskFactory;
            this.cancelTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Dispose drops only the product key handler, because Stop already removes the other event
        /// handlers.
        /// </summary>
        public void Dispose()
        {
            this.garsaviaLicenseManager.ProductKeyChanged -= this.GarsaviaLicenseManagerOnProductKeyChanged;
            this.cancelTokenSource.Dispose();
            foreach (IDaemon daemon in this.daemons)
            {
                daemon.Dispose();
            }
        }

        public void Start()
        {
            this.loggerService.Info(LogEventCategory.Lifecycle, LogEventFunctionalArea.Undefined, "Enter core START");

            // Clear the cache
            this.cacheItemInvalidator.Initialize();

            // Monitor product key changes
            this.garsaviaLicenseManager.ProductKeyChanged += this.GarsaviaLicenseManagerOnProductKeyChanged;

            // Ensure that the garsavia container exists, and that the OU, GPOs, etc are created
            // Yes, this is run in a separate task.
            this.containerInitializer.EnsureInitializedAsync(this.cancelTokenSource.Token, 5, () =>
            {
                // Check if the service is "cancelling" before starting new operations
                if (this.cancelTokenSource.Token.IsCancellationRequested)
                {
                    // Stop may cancel before the container work ends, so startup quits here
                    // without reporting, syncing or starting anything.
                    return;
                }

                this.loggerService.Info(LogEventCategory.Startup, LogEventFunctionalArea.TelemetryReporting, "Performing initial telemetry report");
                this.telemetryReporter.Report();

                // Its connectivity check syncs the account status for the first time, so the
                // subscription handler is attached first and hears that first sync.
                this.garsaviaLicenseManager.SubscriptionDetailsChanged += this.LicenseManagerOnSubscriptionDetailsChanged;
                this.healthMonitor.ServiceStarting();

                // Force a sync with the client at startup
                this.ForceClientSettingsSync();

                // Gets the shared token, so a Stop in mid-migration can cut it short; the check
                // below then skips the rest of startup.
                this.credStoreMigrator.Migrate(this.cancelTokenSource.Token);

                // Check again if the service is "cancelling" before starting new operations
                if (this.cancelTokenSource.Token.IsCancellationRequested)
                {
                    // This second checkpoint covers a cancel that arrives during the sync or
                    // migration, before the reporters, relay and daemons start.
                    return;
                }

                // Setup / start SIEM integrations
                this.auditLogEntryApiReporter.Init();
                this.crowdstrikeSiemReporter.Init();

                this.loggerService.Audit(new AuditEvent(AuditEventKind.StartService, LogEventCategory.Lifecycle, LogEventFunctionalArea.Undefined, "ObveRio is starting up.", null), false);
                this.loggerService.Info(LogEventCategory.Lifecycle, LogEventFunctionalArea.Undefined, "Start service daemons");
                // The relay starts only after the reporters are set up and the start audit is
                // written.
                this.serviceRelay.Start();

                // Start monitoring for settings and license changes
                this.settingsChangeMonitor.SettingsChanged += this.SettingsChangeMonitorOnSettingsChanged;
                // The handler is attached before Start so the monitor's first change event is not
                // missed.
                this.settingsChangeMonitor.Start();

                // Error handlers are attached before any daemon starts, so an error raised during
                // daemon.Start still triggers a connectivity check.
                this.HookDaemons();

                foreach (IDaemon daemon in this.daemons)
                {
                    daemon.Start();
                }

                this.loggerService.Info(LogEventCategory.Lifecycle, LogEventFunctionalArea.Undefined, "All service daemons started");

                // check flag value for testing mode feature to fatal startup
                if (this.machineSettings.TestingMode.HasFlag(TestingModeFlags.FatalStartupError))
                {
                    // This runs after all daemons are started, so the testing mode error fires
                    // with the service fully running.
                    throw new Exception("TEST FATAL STARTUP ERROR HANDLING - NOT A REAL ERROR");
                }
            });

            // Start does not wait on a result from EnsureInitializedAsync, so this line may be
            // logged before the startup callback has run.
            this.loggerService.Info(LogEventCategory.Lifecycle, LogEventFunctionalArea.Undefined, "Exit core START");
        }

        public void Stop()
        {
            this.loggerService.Audit(new AuditEvent(AuditEventKind.StopService, LogEventCategory.Shutdown, LogEventFunctionalArea.Undefined, "ObveRio is shutting down.", null), true);
            this.loggerService.Info(LogEventCategory.Shutdown, LogEventFunctionalArea.Undefined, "Stop service daemons");

            // cancel all tasks
            this.cancelTokenSource?.Cancel();
            // This is called after the token is cancelled, so the session manager learns of the
            // shutdown right away and not after the daemons stop.
            this.adDataAccessSessionManager.NotifyCancelSessionCleanupOperations();


            this.healthMonitor.ServiceStopping();

            // Call stop on all daemons
            foreach (IDaemon daemon in this.daemons)
            {
                // Each daemon's Stop runs in array order, the same order Start used.
                daemon.Stop();
            }

            // Handlers are removed only after every daemon has stopped, so an error during
            // shutdown still triggers a connectivity check.
            this.UnhookDaemons();

            // Stop watching for settings and license changes
            this.settingsChangeMonitor.Stop();
            this.settingsChangeMonitor.SettingsChanged -= this.SettingsChangeMonitorOnSettingsChanged;
            // The subscription handler is removed here rather than in Dispose, because it is only
            // attached inside the startup callback.
            this.garsaviaLicenseManager.SubscriptionDetailsChanged -= this.LicenseManagerOnSubscriptionDetailsChanged;
            // The relay is stopped after the settings monitor, so no settings event arrives while
            // the relay is shutting down.
            this.serviceRelay.Stop();

            // stop SIEM integrations
            this.crowdstrikeSiemReporter.DeInit();
            this.auditLogEntryApiReporter.DeInit();

            this.loggerService.Info(LogEventCategory.Shutdown, LogEventFunctionalArea.Undefined, "All service daemons stopped");
            this.loggerService.Info(LogEventCategory.Shutdown, LogEventFunctionalArea.Undefined, "Wait for all async tasks to exit");

            // wait until all async tasks finish
            this.taskTracker.WaitForAll();

            // This is logged only after the task tracker's WaitForAll call returns.
            this.loggerService.Info(LogEventCategory.Shutdown, LogEventFunctionalArea.Undefined, "All async tasks stopped");

            this.loggerService.AutomationInfo(AutomationEventKind.ServiceStopping);
        }

        /// <summary>
        /// Only logs a settings change; this class takes no other action on it.
        /// </summary>
        private void SettingsChangeMonitorOnSettingsChanged(object sender, EventArgs e)
        {
            this.loggerService.Debug(LogEventCategory.Runtime, LogEventFunctionalArea.Configuration, "GARSAVIA SETTINGS CHANGE");
            this.loggerService.AutomationInfo(AutomationEventKind.ServiceSettingsChange);
        }

        private void LicenseManagerOnSubscriptionDetailsChanged(object sender, SubscriptionDetailsChangedEventArgs e)
        {
            // Enum.GetName returns null when e.Changes matches no single named value, and then the
            // brackets are logged empty.
            this.loggerService.Debug(LogEventCategory.Runtime, LogEventFunctionalArea.Configuration, "GARSAVIA SUBSCRIPTION DETAILS CHANGE. [" + Enum.GetName(typeof(SubscriptionPlanChangedTypes), e.Changes) + "]");
            // Passes the shared token, so a sync that starts during shutdown sees the
            // cancellation.
            this.subscriptionDetailsChangeProcessor.SyncUserCountsIfNeeded(e.Changes, this.cancelTokenSource.Token);
        }

        private void GarsaviaLicenseManagerOnProductKeyChanged(object sender, EventArgs e)
        {
            // The report is handed to taskFactory.Run, not called inline on the thread that raised
            // the event.
            this.taskFactory.Run(this.telemetryReporter.Report);
        }

        /// <summary>
        /// Loads the composite settings and saves them back unchanged, so the save pushes the
        /// current values out at startup.
        /// </summary>
        private void ForceClientSettingsSync()
        {
            // If service is in local mode, then forcing a sync might error out if the client left the ou
            if (this.settingsProvider.CanSave(null))
            {
                // CanSave(null) must pass first; otherwise the method skips the load entirely and
                // nothing is saved.
                GarsaviaForAdCompositeSettings settings = this.settingsProvider.Load();

                // A null result, or settings with no SharedSettings part, means there is nothing
                // to push, so the save is skipped.
                if (settings?.SharedSettings != null)
                {
                    this.settingsProvider.Save(settings);
                }
            }
        }

        /// <summary>
        /// Hook into error events in all daemons
        /// </summary>
        private void HookDaemons()
        {
            foreach (IDaemon daemon in this.daemons)
            {
                daemon.Error += this.Daemon_Error;
            }
        }

        /// <summary>
        /// Unhook error events in all daemons
        /// </summary>
        private void UnhookDaemons()
        {
            foreach (IDaemon daemon in this.daemons)
            {
                // Uses the same handler instance as HookDaemons so the removal matches the earlier
                // subscription.
                daemon.Error -= this.Daemon_Error;
            }
        }

        /// <summary>
        /// Handler for daemon error events
        /// </summary>
        private void Daemon_Error(object sender, ErrorEventArgs e)
        {
            // Perform a connectivity check in case the error was due to connectivity issues,
            // which will allow us to quickly assess the extent of the outage.
            this.healthMonitor.PerformConnectivityCheck();
        }
    }
}
