/*
 * Runs a periodic health pass: it records a heartbeat, runs a service health checkup and then
 * synchronizes the server's health status, in that order. The interval between passes is not fixed
 * here; it comes from the testing-mode-adjusted value provider. The checkup and the
 * synchronization both receive the daemon's cancel token.
 */
using System;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;

namespace ObveRio.Concrete.ServiceDaemons

{
    public class ServiceHealthDaemon : ServiceDaemonBase<IDelayIntervalDaemonScheduler>
    {
        private readonly IServiceHealthMonitor healthMonitor;

        private readonly IServiceHeartbeatProvider heartbeatProvider;

        private readonly ITestingModeAdjustedValueProvider testingValueProvider;

        private readonly IServerHealthDataSynchronizer healthDataSynchronizer;


        public ServiceHealthDaemon(Func<IMutex> mutexFactory, Func<IManualResetEvent> eventFactory, ITaskFactory taskFactory,
            ILoggerService loggerService, IServiceHealthMonitor healthMonitor, IServiceHeartbeatProvider heartbeatProvider,
            IUnexpectedErrorHandler errorHandler, ICompositeSettingsProvider settingsProvider, ITestingModeAdjustedValueProvider testingValueProvider,
            IServerHealthDataSynchronizer healthDataSynchronizer, IMachinePersistentSettings machinePersistentSettings, IDelayIntervalDaemonScheduler scheduler)
            : base(mutexFactory, eventFactory, taskFactory, loggerService, errorHandler, settingsProvider, 
                machinePersistentSettings, scheduler)
        {
            this.healthMonitor = healthMonitor;
            this.heartbeatProvider = heartbeatProvider;
            this.testingValueProvider = testingValueProvider;
            this.healthDataSynchronizer = healthDataSynchronizer;
        }

        protected override bool NeedsToBeDelegate => false;

        protected override void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken)
        {
            // The heartbeat goes first and takes no token, so it is recorded even if the checkup
            // or the synchronization later throws or is cancelled.
            this.heartbeatProvider.Pulse();
            this.healthMonitor.PerformCheckup(cancelToken);
            // Runs only after the checkup returns, so it follows that pass's checkup; an exception
            // from the checkup skips the synchronization for this pass.
            this.healthDataSynchronizer.SynchronizeHealthStatus(cancelToken);
        }

        /// <summary>
        /// The provider is asked for the interval each time the schedule is configured, rather than
        /// storing a value at construction.
        /// </summary>
        protected override void ConfigureSchedule()
            => Scheduler.RunAfterDelay(this.testingValueProvider.GetHealthCheckInterval());
    }
}
