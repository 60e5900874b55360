using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// Settings shared by all servers and consoles of the domain, kept in Active Directory.
	/// The stored version is GarsaviaForAdSharedSettingsV5.
	/// </summary>
	public abstract class GarsaviaForAdSharedSettings
	{
		public string ApiKey { get; set; }

		public bool InitialSetupComplete { get; set; }

		public bool InitialScanComplete { get; set; }

		public bool InitialDailyLicenseScanComplete { get; set; }

		public GarsaviaGeneralSettings General { get; set; } = new GarsaviaGeneralSettings();

		public CustomPasswordDictionarySettings CustomPasswordDictionary { get; set; } = new CustomPasswordDictionarySettings();

		public MonitoringPolicyCollection MonitoringPolicies { get; set; } = new MonitoringPolicyCollection();

		/// <summary>
		/// All policies as stored, disabled ones included.
		/// </summary>
		[JsonIgnore]
		public IEnumerable<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> RawMonitoringPolicies => MonitoringPolicies;

		[JsonIgnore]
		public IEnumerable<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> EnabledMonitoringPolicies => MonitoringPolicies.Where(x => !x.Disabled);

		[JsonIgnore]
		public GarsaviaForAdSharedSettingsV5.MonitoringPolicy DefaultMonitoringPolicy => MonitoringPolicies.FirstOrDefault(x => x.IsDefault);

		/// <summary>
		/// True if the machine is the delegate named in the general settings.
		/// </summary>
		public bool IsMachineTheCurrentDelegate(string machineId)
		{
			return !string.IsNullOrWhiteSpace(machineId)
				&& string.Equals(General?.DelegateServerMachineId, machineId, StringComparison.OrdinalIgnoreCase);
		}
	}
}
