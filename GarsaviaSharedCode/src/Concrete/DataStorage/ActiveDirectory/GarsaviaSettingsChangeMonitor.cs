using System;
using System.Threading;
using Newtonsoft.Json;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Reads the stored shared settings on a timer and raises SettingsChanged when they differ from the
	/// last read. Polls every minute, every second under the fast daemon schedule.
	/// </summary>
	public class GarsaviaSettingsChangeMonitor : IGarsaviaSettingsChangeMonitor
	{
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly IMachinePersistentSettings machineSettings;
		private readonly ILoggerService loggerService;
		private readonly object sync = new object();
		private Timer timer;
		private TimeSpan interval;
		private string lastJson;

		public GarsaviaSettingsChangeMonitor(ICompositeSettingsProvider settingsProvider, IMachinePersistentSettings machineSettings, ILoggerService loggerService)
		{
			this.settingsProvider = settingsProvider;
			this.machineSettings = machineSettings;
			this.loggerService = loggerService;
		}

		public event EventHandler SettingsChanged;

		public void Start()
		{
			lock (sync)
			{
				// A second Start does nothing while running.
				if (timer != null)
				{
					return;
				}

				interval = machineSettings.TestingMode.HasFlag(TestingModeFlags.UseFastDaemonSchedule) ? TimeSpan.FromSeconds(1) : TimeSpan.FromMinutes(1);
				// A baseline, so the first poll has something to compare; if it fails, the first
				// good read only sets the baseline.
				lastJson = TryRead();
				// One shot, armed again after each poll, so polls never overlap.
				timer = new Timer(_ => Poll(), null, interval, Timeout.InfiniteTimeSpan);
			}
		}

		public void Stop()
		{
			lock (sync)
			{
				timer?.Dispose();
				timer = null;
			}
		}

		private void Poll()
		{
			string json = TryRead();
			bool changed;
			lock (sync)
			{
				// A failed read raises nothing and keeps the last good JSON. Any difference in the
				// serialized text counts as a change.
				changed = json != null && lastJson != null && json != lastJson;
				lastJson = json ?? lastJson;
			}

			if (changed)
			{
				// Raised outside the lock, so a handler may call Stop.
				SettingsChanged?.Invoke(this, EventArgs.Empty);
			}

			lock (sync)
			{
				// After Stop the timer is null, so a poll still running does not re-arm it.
				timer?.Change(interval, Timeout.InfiniteTimeSpan);
			}
		}

		private string TryRead()
		{
			try
			{
				return JsonConvert.SerializeObject(settingsProvider.Load(true).SharedSettings);
			}
			catch (Exception ex)
			{
				loggerService.Warn(LogEventCategory.Configuration, LogEventFunctionalArea.Configuration, $"Unable to read the settings to check them for changes: {ex.Message}");
				return null;
			}
		}
	}
}
