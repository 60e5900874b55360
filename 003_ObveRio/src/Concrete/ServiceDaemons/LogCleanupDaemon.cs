/*
 * Hands log archiving and purging to the injected log archiver every twelve hours; the daemon
 * itself only supplies the arguments and the schedule.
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
    public class LogCleanupDaemon : ServiceDaemonBase<IDelayIntervalDaemonScheduler>
    {
        /// <summary>
        /// The archiver performs all the work, and this class holds no other state.
        /// </summary>
        private readonly ILogArchiver logArchiver;

        public LogCleanupDaemon(Func<IMutex> mutexFactory, Func<IManualResetEvent> eventFactory,
            ITaskFactory taskFactory, ILoggerService loggerService, IUnexpectedErrorHandler errorHandler,
            ICompositeSettingsProvider settingsProvider, IMachinePersistentSettings machinePersistentSettings,
            IDelayIntervalDaemonScheduler scheduler, ILogArchiver logArchiver) : base(mutexFactory, eventFactory, 
                taskFactory, loggerService, errorHandler, settingsProvider, machinePersistentSettings, scheduler) { this.logArchiver = logArchiver; }

        protected override bool NeedsToBeDelegate => false;

        /// <summary>
        /// Every run passes null and 30 as the arguments; nothing in this class varies them.
        /// </summary>
        protected override void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken)
            => this.logArchiver.ArchivePreviousAndPurgeOverflow(null, 30);

        /// <summary>
        /// Twelve hours gives two runs a day while the service stays up.
        /// </summary>
        protected override void ConfigureSchedule()
            => Scheduler.RunAfterDelay(TimeSpan.FromHours(12));
    }
}
