using System;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ObveRio.Concrete.ServiceDaemons

{
    /// <summary>
    /// Daemon that runs the credential sync provider once a minute, but only while the APIs, the
    /// directory and the API key are all usable.
    /// </summary>
    public class CredentialSynchronizationDaemon : ServiceDaemonBase<IDelayIntervalDaemonScheduler>
    {
        private readonly IServiceHealthStatus serviceHealthStatus;

        private readonly ICredentialSynchronizationProvider provider;


        public CredentialSynchronizationDaemon(Func<IMutex> mutexFactory, Func<IManualResetEvent> eventFactory,
            ITaskFactory taskFactory, ILoggerService loggerService, IServiceHealthStatus serviceHealthStatus,
            ICredentialSynchronizationProvider provider, IUnexpectedErrorHandler errorHandler,
            ICompositeSettingsProvider settingsProvider, IMachinePersistentSettings machinePersistentSettings,
            IDelayIntervalDaemonScheduler scheduler)
            : base(
                mutexFactory, eventFactory, taskFactory, loggerService, errorHandler, settingsProvider,
                machinePersistentSettings, scheduler)
        {
            this.serviceHealthStatus = serviceHealthStatus;
            this.provider = provider;
        }

        protected override bool NeedsToBeDelegate => false;

        /// <summary>
        /// The cancel token is handed on so the provider can stop mid-sync when the daemon shuts
        /// down.
        /// </summary>
        protected override void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken) 
            => provider.Execute(cancelToken);

        /// <summary>
        /// All three conditions must hold; an unreachable API, missing directory or any key status
        /// other than Active skips the run rather than letting the provider fail.
        /// </summary>
        protected override bool CheckPrerequisites()
            => serviceHealthStatus.AreApisReachable && serviceHealthStatus.IsActiveDirectoryAvailable &&
               serviceHealthStatus.KeyStatus == ApiKeyStatus.Active;

        /// <summary>
        /// One-minute delay keeps sync close to real time; each run still depends on
        /// CheckPrerequisites passing.
        /// </summary>
        protected override void ConfigureSchedule()
            => Scheduler.RunAfterDelay(TimeSpan.FromMinutes(1));
    }
}
