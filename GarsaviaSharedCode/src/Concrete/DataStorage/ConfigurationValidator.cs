using System.Collections.Generic;
using System.Linq;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.DataStorage
{
	/// <summary>
	/// Finds what keeps the loaded settings from working: no API key, no enabled monitoring policy.
	/// Each problem found is logged.
	/// </summary>
	public class ConfigurationValidator : IConfigurationValidator
	{
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly ILoggerService loggerService;

		public ConfigurationValidator(ICompositeSettingsProvider settingsProvider, ILoggerService loggerService)
		{
			this.settingsProvider = settingsProvider;
			this.loggerService = loggerService;
		}

		/// <summary>
		/// Both checks always run, so several problems can come back at once. Each is logged as a
		/// warning and also returned. An empty result means none was found.
		/// </summary>
		public IEnumerable<string> Validate()
		{
			var settings = settingsProvider.Load().SharedSettings;
			var problems = new List<string>();
			if (string.IsNullOrWhiteSpace(settings.ApiKey))
			{
				problems.Add("No API key is set.");
			}
			if (!settings.EnabledMonitoringPolicies.Any())
			{
				problems.Add("No monitoring policy is enabled.");
			}

			problems.ForEach(x => loggerService.Warn(LogEventCategory.Configuration, LogEventFunctionalArea.Configuration, "Configuration problem: " + x));
			return problems;
		}
	}
}
