/*
 * Deletes trashed directory containers through the injected disposer on a fixed delay, gated by
 * directory availability. Unlike the other daemons in this set, it reports true for
 * NeedsToBeDelegate. Its only prerequisite is the directory flag from the service health status;
 * API reachability and key status are not consulted.
 */
using System;
using System.Threading;
using ObveRio.Abstract;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;

namespace ObveRio.Concrete.ServiceDaemons

{
    /// <summary>
    /// Daemon that deletes trashed containers under the Garsavia container every five minutes while
    /// the directory is reachable.
    /// </summary>
    public class TrashedContainerDisposalDaemon : ServiceDaemonBase<IDelayIntervalDaemonScheduler>
    {
        /// <summary>
        /// Receives the search root and the cancel token on each run and does the actual deletion.
        /// </summary>
        private readonly ITrashedContainerDisposer trashedContainerDisposer;
        /// <summary>
        /// Shared health status, of which only the directory-availability flag is read here.
        /// </summary>
        private readonly IServiceHealthStatus serviceHealthStatus;

        public TrashedContainerDisposalDaemon(Func<IMutex> mutexFactory, Func<IManualResetEvent> eventFactory,
            ITaskFactory taskFactory, ILoggerService loggerService, IUnexpectedErrorHandler errorHandler,
            ICompositeSettingsProvider settingsProvider, IMachinePersistentSettings machinePersistentSettings,
            IDelayIntervalDaemonScheduler scheduler, ITrashedContainerDisposer trashedContainerDisposer,
            IServiceHealthStatus serviceHealthStatus)
        : base(mutexFactory, eventFactory, taskFactory, loggerService, errorHandler, settingsProvider, machinePersistentSettings, scheduler)
        {
            this.trashedContainerDisposer = trashedContainerDisposer;
            this.serviceHealthStatus = serviceHealthStatus;
        }

        /// <summary>
        /// True here, while every other daemon in this document returns false; this is the one
        /// daemon whose work removes directory objects.
        /// </summary>
        protected override bool NeedsToBeDelegate => true;

        /// <summary>
        /// The search root is the Garsavia container's distinguished name, so only trash containers
        /// beneath it are passed to the disposer.
        /// </summary>
        protected override void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken) 
            => this.trashedContainerDisposer.DeleteTrashContainers(AdContainerId.Garsavia().DistinguishedName, cancelToken);

        /// <summary>
        /// The directory flag alone is a weaker gate than the credential sync daemon uses, which
        /// also requires reachable APIs and an active key.
        /// </summary>
        protected override bool CheckPrerequisites() =>
            serviceHealthStatus.IsActiveDirectoryAvailable;

        /// <summary>
        /// A fixed five-minute delay that testing mode does not adjust.
        /// </summary>
        protected override void ConfigureSchedule() =>
            this.Scheduler.RunAfterDelay(TimeSpan.FromMinutes(5));
    }
}
