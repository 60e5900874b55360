using System;
using System.Collections.Generic;
using System.Reflection;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Common part of the telemetry reporters: fills the fields every telemetry report carries.
	/// </summary>
	public abstract class TelemetryReporterBase
	{
		protected readonly ILoggerService logger;
		protected readonly IReadOnlySharedSettingsProvider settingsProvider;
		protected readonly IDns dns;
		protected readonly Func<IExternalProcessRunner> processRunnerFactory;

		protected TelemetryReporterBase(ILoggerService logger, IReadOnlySharedSettingsProvider settingsProvider, IDns dns,
			IWmiQueryProvider wmiQueryProvider, Func<IExternalProcessRunner> processRunnerFactory, IRegistryOperations registryOperations)
		{
			this.logger = logger;
			this.settingsProvider = settingsProvider;
			this.dns = dns;
			this.processRunnerFactory = processRunnerFactory;
		}

		/// <summary>
		/// New telemetry data with the domain, versions and install date filled in.
		/// </summary>
		protected T CreateTelemetryData<T>(Dictionary<string, IReadOnlyList<string>> sysInfo) where T : TelemetryData, new()
		{
			// The product's own assembly: under mono-service the entry assembly is the host.
			Assembly assembly = GetType().Assembly;
			string osName = GetSysInfoValue(sysInfo, "OS Name");
			string osVersion = GetSysInfoValue(sysInfo, "OS Version");

			return new T
			{
				Domain = GetSysInfoValue(sysInfo, "Domain"),
				ProductVersion = Utilities.GetAssemblyFileVersion(assembly),
				WindowsVersion = osName == null ? Utilities.GetOsVersionString() : $"{osName} {osVersion}".Trim(),
				NetFrameworkVersion = IdentifyDotNetFramework.Execute(),
				InstallDate = Utilities.GetApplicationInstallDate()
			};
		}

		/// <summary>
		/// The value of the key, its lines joined; null when the key is absent.
		/// </summary>
		protected string GetSysInfoValue(Dictionary<string, IReadOnlyList<string>> sysInfo, string key)
		{
			return sysInfo != null && sysInfo.TryGetValue(key, out IReadOnlyList<string> values) ? string.Join(", ", values) : null;
		}
	}
}
