using System;
using System.Linq;

using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management
{
	/// <summary>
	/// Logs a warning when the online servers of the domain run different versions (major.minor).
	/// </summary>
	public class DomainMixedGarsaviaForAdVersionsValidator : IDomainMixedGarsaviaForAdVersionsValidator
	{
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly ILoggerService loggerService;

		public DomainMixedGarsaviaForAdVersionsValidator(ICompositeSettingsProvider settingsProvider, ILoggerService loggerService)
		{
			this.settingsProvider = settingsProvider;
			this.loggerService = loggerService;
		}

		public void Validate()
		{
			// Versions are grouped by major.minor, so 5.2.1 and 5.2.7 fall in one group. A version
			// text that does not parse is grouped by its raw text, so it always counts as a
			// version of its own.
			var byVersion = settingsProvider.GetServerContainers(false, true, true)
				.GroupBy(x => Version.TryParse(x.GarsaviaForAdVersion, out var v) ? $"{v.Major}.{v.Minor}" : x.GarsaviaForAdVersion)
				.ToList();
			if (byVersion.Count > 1)
			{
				// Reads, for example, "5.2: DC1, DC2; 5.3: DC3". A server with no name is listed
				// by its machine id.
				string servers = string.Join("; ", byVersion.Select(g => $"{g.Key}: {string.Join(", ", g.Select(x => x.ServerName ?? x.MachineId))}"));
				loggerService.Warn(LogEventCategory.Configuration, LogEventFunctionalArea.ServiceHealth, "The servers of the domain run different versions. " + servers);
			}
		}
	}
}
