/*
 * Drains the remote command queue through the injected queue processor on a repeating delay. The
 * delay depends on the machine's persistent testing-mode flags: one minute when the fast-schedule
 * flag is set, twenty minutes otherwise. The daemon's cancel token is passed straight to the
 * processor, so queue work can stop when the daemon is cancelled.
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
    public class RemoteOperationDaemon : ServiceDaemonBase<IDelayIntervalDaemonScheduler>
    {
        private readonly IRemoteCommandQueueProcessor queueProcessor;


        public RemoteOperationDaemon(Func<IMutex> mutexFactory, Func<IManualResetEvent> eventFactory, ITaskFactory taskFactory, 
            ILoggerService loggerService, IUnexpectedErrorHandler errorHandler, ICompositeSettingsProvider settingsProvider, 
            IMachinePersistentSettings machinePersistentSettings, IRemoteCommandQueueProcessor queueProcessor, IDelayIntervalDaemonScheduler scheduler) 
            : base(mutexFactory, eventFactory, taskFactory, loggerService, errorHandler, settingsProvider, machinePersistentSettings, scheduler)
        {
            this.queueProcessor = queueProcessor;
        }

        protected override bool NeedsToBeDelegate => false;

        /// <summary>
        /// The testing-mode flags are read when the schedule is configured, not in the constructor.
        /// </summary>
        protected override void ConfigureSchedule()
            => Scheduler.RunAfterDelay(this.GetNormalDelay());

        protected override void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken)
            => this.queueProcessor.ProcessQueue(cancelToken);


        private TimeSpan GetInitialDelay()
            => this.MachinePersistentSettings.TestingMode.HasFlag(TestingModeFlags.UseFastDaemonSchedule)
                ? TimeSpan.FromSeconds(30)
                : TimeSpan.FromMinutes(2);
        /// <summary>
        /// HasFlag tests only the fast-schedule bit, so other testing-mode bits set alongside it
        /// don't change the chosen delay.
        /// </summary>
        private TimeSpan GetNormalDelay() =>
            this.MachinePersistentSettings.TestingMode.HasFlag(TestingModeFlags.UseFastDaemonSchedule)
                ? TimeSpan.FromSeconds(60)
                : TimeSpan.FromMinutes(20);
    }
}
