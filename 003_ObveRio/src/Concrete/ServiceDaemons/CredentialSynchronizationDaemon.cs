using System;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;
using ObveRio.Models;

namespace ObveRio.Concrete.ServiceDaemons

{
    /// <summary>
    /// Daemon that runs the credential sync provider once a minute, but only while the APIs, the
    /// directory and the API key are all usable. On the delegate server the sync is followed by the
    /// daily Password Monitoring check and the deferred remediations.
    /// </summary>
    public class CredentialSynchronizationDaemon : ServiceDaemonBase<IDelayIntervalDaemonScheduler>
    {
        private readonly IServiceHealthStatus serviceHealthStatus;

        private readonly ICredentialSynchronizationProvider provider;

        private readonly Func<IManualResetEvent> eventFactory;

        private readonly IUserCredentialChecker credentialChecker;

        private readonly IDelayedRemediationProcessor remediationProcessor;

        private readonly UserCredentialCheckerStateData checkerState = new UserCredentialCheckerStateData();

        public CredentialSynchronizationDaemon(Func<IMutex> mutexFactory, Func<IManualResetEvent> eventFactory,
            ITaskFactory taskFactory, ILoggerService loggerService, IServiceHealthStatus serviceHealthStatus,
            ICredentialSynchronizationProvider provider, IUnexpectedErrorHandler errorHandler,
            ICompositeSettingsProvider settingsProvider, IMachinePersistentSettings machinePersistentSettings,
            IDelayIntervalDaemonScheduler scheduler, IUserCredentialChecker credentialChecker,
            IDelayedRemediationProcessor remediationProcessor)
            : base(
                mutexFactory, eventFactory, taskFactory, loggerService, errorHandler, settingsProvider,
                machinePersistentSettings, scheduler)
        {
            this.serviceHealthStatus = serviceHealthStatus;
            this.provider = provider;
            this.eventFactory = eventFactory;
            this.credentialChecker = credentialChecker;
            this.remediationProcessor = remediationProcessor;
        }

        protected override bool NeedsToBeDelegate => false;

        /// <summary>
        /// The cancel token is handed on so the provider can stop mid-sync when the daemon shuts
        /// down; the checker is stopped through an event set by the same token.
        /// </summary>
        protected override void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken)
        {
            provider.Execute(cancelToken);
            if (!IsMachineTheCurrentDelegate())
            {
                return;
            }

            using (var cancelEvent = eventFactory())
            using (cancelToken.Register(cancelEvent.Set))
            {
                credentialChecker.CheckAll(cancelEvent, checkerState);
            }
            remediationProcessor.ProcessDeferredRemediations(cancelToken);
        }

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
