using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json;

using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DataStorage.Local.Settings;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Constants;
using GarsaviaSharedCode.Exceptions;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Local.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace GarsaviaSharedCode.Concrete.DataStorage
{
	/// <summary>
	/// The shared settings are kept as the JSON payload of the product's root container; the local ones
	/// as the LocalSettings value under the product's HKLM key (base64 of machine DPAPI of UTF-8 JSON),
	/// the same way the proxy settings tool writes them. Shared settings read are reused for as long as
	/// the caching policy allows; every caller gets its own copy.
	/// </summary>
	public class CompositeSettingsProvider : ICompositeSettingsProvider
	{
		private const string LocalSettingsValue = "LocalSettings";

		/// <summary>
		/// A server that has not sent a heartbeat for this long counts as offline.
		/// </summary>
		private static readonly TimeSpan OfflineAfter = TimeSpan.FromDays(1);

		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IMachinePersistentSettings machineSettings;
		private readonly IDateTimeProvider dateTimeProvider;
		private readonly DataCachingPolicy cachingPolicy;
		private readonly object sync = new object();
		private string cachedJson;
		private DateTime cachedAtUtc;

		public CompositeSettingsProvider(IAdDataAccessProvider adDataAccessProvider, IMachinePersistentSettings machineSettings,
			IDateTimeProvider dateTimeProvider, DataCachingPolicy cachingPolicy)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.machineSettings = machineSettings;
			this.dateTimeProvider = dateTimeProvider;
			this.cachingPolicy = cachingPolicy;
		}

		public string CurrentDomainDnsName => adDataAccessProvider.GetDomainAttributes(null).DomainDnsName;

		private static string SettingsDn => AdContainerId.Garsavia().DistinguishedName.ToString();

		/// <summary>
		/// Major and minor version of this program; servers compare on these two only.
		/// </summary>
		private static Version ThisVersion => MajorMinor(Assembly.GetExecutingAssembly().GetName().Version.ToString());

		public GarsaviaForAdCompositeSettings Load(bool ignoreCache = false)
		{
			string json;
			lock (sync)
			{
				if (ignoreCache || cachedJson == null || dateTimeProvider.UtcNow - cachedAtUtc >= cachingPolicy.ReadGarsaviaSettingsFromAd)
				{
					// A domain without stored settings starts from fresh defaults.
					Remember(adDataAccessProvider.ReadUrlPayload<GarsaviaForAdSharedSettingsV5>(SettingsDn) ?? new GarsaviaForAdSharedSettingsV5());
				}
				json = cachedJson;
			}

			return new GarsaviaForAdCompositeSettings
			{
				SharedSettings = JsonConvert.DeserializeObject<GarsaviaForAdSharedSettingsV5>(json),
				LocalSettings = ReadLocalSettings()
			};
		}

		public void Save(GarsaviaForAdCompositeSettings settings)
		{
			var newer = NewerServerNames();
			if (newer.Any())
			{
				throw new IncompatibleVersionException(newer);
			}

			lock (sync)
			{
				adDataAccessProvider.WriteUrlPayload(SettingsDn, settings.SharedSettings);
				Remember(settings.SharedSettings);
			}
			WriteLocalSettings(settings.LocalSettings);
		}

		/// <summary>
		/// False when the directory cannot be reached (its error is added) or when servers of a newer
		/// version own the settings (their names are added).
		/// </summary>
		public bool CanSave(List<string> errors = null)
		{
			List<string> problems;
			try
			{
				problems = NewerServerNames();
			}
			catch (Exception ex)
			{
				problems = new List<string> { ex.Message };
			}

			errors?.AddRange(problems);
			return !problems.Any();
		}

		public IEnumerable<GarsaviaAdServer> GetServerContainers(bool includeOfflineServers, bool includeThisServer, bool includeOlderVersions)
		{
			string serversDn = AdContainerId.GarsaviaServer("0").DistinguishedName.GetParentDn().ToString();
			var servers = adDataAccessProvider.GetChildObjects(serversDn, new string[0])
				.Select(x => adDataAccessProvider.ReadUrlPayload<GarsaviaAdServer>(x.DistinguishedName))
				.Where(x => !string.IsNullOrEmpty(x?.MachineId))
				.ToList();

			string machineId = includeThisServer ? null : machineSettings.MachineId;
			DateTime utcNow = dateTimeProvider.UtcNow;
			Version thisVersion = ThisVersion;
			return servers.Where(x => includeThisServer || !string.Equals(x.MachineId, machineId, StringComparison.OrdinalIgnoreCase))
				.Where(x => includeOfflineServers || utcNow - x.LastHeartbeatUtc < OfflineAfter)
				.Where(x => includeOlderVersions || MajorMinor(x.GarsaviaForAdVersion) >= thisVersion)
				.ToList();
		}

		public GarsaviaAdCurrentDelegate LoadCurrentDelegateData()
		{
			return adDataAccessProvider.ReadUrlPayload<GarsaviaAdCurrentDelegate>(AdContainerId.GarsaviaCurrentDelegate().DistinguishedName.ToString());
		}

		private List<string> NewerServerNames()
		{
			Version thisVersion = ThisVersion;
			return GetServerContainers(true, true, true).Where(x => MajorMinor(x.GarsaviaForAdVersion) > thisVersion)
				.Select(x => x.ServerName ?? x.MachineId).ToList();
		}

		private void Remember(GarsaviaForAdSharedSettings settings)
		{
			cachedJson = JsonConvert.SerializeObject(settings);
			cachedAtUtc = dateTimeProvider.UtcNow;
		}

		private static Version MajorMinor(string version)
		{
			return Version.TryParse(version, out var parsed) ? new Version(parsed.Major, parsed.Minor) : new Version(0, 0);
		}

		private static GarsaviaForAdLocalSettings ReadLocalSettings()
		{
			using (var key = Registry.LocalMachine.OpenSubKey(LocalStorage.CurrentRegistryRoot))
			{
				string stored = key?.GetValue(LocalSettingsValue) as string;
				if (string.IsNullOrWhiteSpace(stored))
				{
					return new GarsaviaForAdLocalSettings();
				}

				byte[] json = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.LocalMachine);
				return JsonConvert.DeserializeObject<GarsaviaForAdLocalSettings>(Encoding.UTF8.GetString(json));
			}
		}

		private static void WriteLocalSettings(GarsaviaForAdLocalSettings settings)
		{
			byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(settings ?? new GarsaviaForAdLocalSettings()));
			using (var key = Registry.LocalMachine.CreateSubKey(LocalStorage.CurrentRegistryRoot))
			{
				key.SetValue(LocalSettingsValue, Convert.ToBase64String(ProtectedData.Protect(json, null, DataProtectionScope.LocalMachine)), RegistryValueKind.String);
			}
		}
	}
}
