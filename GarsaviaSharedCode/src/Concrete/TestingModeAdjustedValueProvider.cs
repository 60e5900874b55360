using System;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Values that a testing mode flag of this machine shortens.
	/// </summary>
	public class TestingModeAdjustedValueProvider : ITestingModeAdjustedValueProvider
	{
		private const string WebConsoleUrl = "https://console.vendor.example/";

		private readonly IMachinePersistentSettings machineSettings;

		public TestingModeAdjustedValueProvider(IMachinePersistentSettings machineSettings)
		{
			this.machineSettings = machineSettings;
		}

		/// <summary>
		/// Five minutes; thirty seconds under the fast daemon schedule.
		/// </summary>
		public TimeSpan GetHealthCheckInterval()
		{
			return machineSettings.TestingMode.HasFlag(TestingModeFlags.UseFastDaemonSchedule) ? TimeSpan.FromSeconds(30) : TimeSpan.FromMinutes(5);
		}

		public string GetFullUrlForWebConsole() => WebConsoleUrl;
	}
}
