using System;
using System.Threading;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.Events;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// A daemon that runs its work on a thread of its own, waiting the scheduler's delay before each
	/// run. A run is skipped when the daemon must be the delegate and this machine is not, or when its
	/// prerequisites are not met. Errors go to the error handler and the Error event.
	/// </summary>
	public abstract class ServiceDaemonBase<TScheduler> : IDaemon where TScheduler : IDaemonScheduler
	{
		private readonly ITaskFactory taskFactory;
		private readonly ILoggerService loggerService;
		private readonly IUnexpectedErrorHandler errorHandler;
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly IMutex mutex;
		private readonly IManualResetEvent stopEvent;
		private readonly CancellationTokenSource cancelSource = new CancellationTokenSource();
		private ITaskAction loop;

		protected ServiceDaemonBase(Func<IMutex> mutexFactory, Func<IManualResetEvent> eventFactory, ITaskFactory taskFactory,
			ILoggerService loggerService, IUnexpectedErrorHandler errorHandler, ICompositeSettingsProvider settingsProvider,
			IMachinePersistentSettings machinePersistentSettings, TScheduler scheduler)
		{
			this.taskFactory = taskFactory;
			this.loggerService = loggerService;
			this.errorHandler = errorHandler;
			this.settingsProvider = settingsProvider;
			this.mutex = mutexFactory();
			this.stopEvent = eventFactory();
			MachinePersistentSettings = machinePersistentSettings;
			Scheduler = scheduler;
		}

		public event EventHandler<ErrorEventArgs> Error;

		protected TScheduler Scheduler { get; }

		protected IMachinePersistentSettings MachinePersistentSettings { get; }

		/// <summary>
		/// True if only the delegate server runs this daemon.
		/// </summary>
		protected abstract bool NeedsToBeDelegate { get; }

		/// <summary>
		/// True when the stored settings name this machine as the delegate server.
		/// </summary>
		protected bool IsMachineTheCurrentDelegate() => settingsProvider.Load()?.SharedSettings?.IsMachineTheCurrentDelegate(MachinePersistentSettings.MachineId) == true;

		protected abstract void Execute(DaemonExecuteImmediateArgs immediateArgs, CancellationToken cancelToken);

		/// <summary>
		/// Sets the schedule; called once on Start.
		/// </summary>
		protected abstract void ConfigureSchedule();

		/// <summary>
		/// False to skip this run. True by default.
		/// </summary>
		protected virtual bool CheckPrerequisites() => true;

		public void Start()
		{
			if (loop != null)
			{
				return;
			}

			ConfigureSchedule();
			loop = taskFactory.Run(RunLoop);
		}

		private bool disposed;

		public void Stop()
		{
			stopEvent.Set();
			cancelSource.Cancel();

			// A Stop from the daemon's own thread (an Error handler) cannot wait for itself.
			if (loop != null && loop.ManagedThreadId != Thread.CurrentThread.ManagedThreadId)
			{
				loop.WaitFor(Timeout.InfiniteTimeSpan);
			}
		}

		/// <summary>
		/// The core and the container both dispose the daemons, so a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (disposed)
			{
				return;
			}

			disposed = true;
			Stop();
			mutex.Dispose();
			stopEvent.Dispose();
			cancelSource.Dispose();
		}

		private void RunLoop()
		{
			while (!stopEvent.WaitOne(Scheduler.GetDelayBeforeNextRun()))
			{
				RunOnce();
			}
		}

		private void RunOnce()
		{
			string name = GetType().Name;
			try
			{
				if (NeedsToBeDelegate && !IsMachineTheCurrentDelegate())
				{
					loggerService.Trace(LogEventCategory.Background, LogEventFunctionalArea.Service, $"{name} skipped: this server is not the delegate.");
					return;
				}

				if (!CheckPrerequisites())
				{
					loggerService.Trace(LogEventCategory.Background, LogEventFunctionalArea.Service, $"{name} skipped: prerequisites not met.");
					return;
				}

				if (!mutex.WaitOne(TimeSpan.Zero))
				{
					return;
				}

				try
				{
					loggerService.Debug(LogEventCategory.Background, LogEventFunctionalArea.Service, $"{name} running.");
					Execute(null, cancelSource.Token);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
			}
			catch (OperationCanceledException) when (cancelSource.IsCancellationRequested)
			{
			}
			catch (Exception e)
			{
				errorHandler.Handle(name, e);
				Error?.Invoke(this, new ErrorEventArgs(e));
			}
		}
	}
}
