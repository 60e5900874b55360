/*
 * Runs a forced garbage collection of the managed heap on a ten-minute delay, with no
 * prerequisites of its own and no delegate requirement.
 */
using System;
using System.Threading;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;

namespace ObveRio.Concrete.ServiceDaemons

{
    public class GarbageCollectionDaemon : ServiceDaemonBase<IDelayIntervalDaemonScheduler>
    {
        public GarbageCollectionDaemon(Func<IMutex> mutexFactory, Func<IManualResetEvent> eventFactory,
            ITaskFactory taskFactory, ILoggerService loggerService, IUnexpectedErrorHandler errorHandler,
            ICompositeSettingsProvider settingsProvider, IMachinePersistentSettings machinePersistentSettings,
            IDelayIntervalDaemonScheduler scheduler) : base(mutexFactory, eventFactory, taskFactory,
            loggerService, errorHandler, settingsProvider, machinePersistentSettings, scheduler)
        {
        }

        protected override bool NeedsToBeDelegate => false;

        /// <summary>
        /// GC.Collect() with no arguments collects every generation and blocks until it is done.
        /// </summary>
        protected override void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken)
            => GC.Collect();

        /// <summary>
        /// The ten minutes are fixed here; they are not read from settings or testing mode, unlike
        /// the remote-operation daemon's delay.
        /// </summary>
        protected override void ConfigureSchedule()
            => Scheduler.RunAfterDelay(TimeSpan.FromMinutes(10));
    }
}
