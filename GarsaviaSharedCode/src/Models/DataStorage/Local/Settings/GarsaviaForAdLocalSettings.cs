using Newtonsoft.Json;

namespace GarsaviaSharedCode.Models.DataStorage.Local.Settings
{
	/// <summary>
	/// Settings of this machine, stored by the proxy settings tool (DPAPI + JSON). The JSON shape is
	/// the tool's own; every property must round-trip.
	/// </summary>
	public class GarsaviaForAdLocalSettings
	{
		/// <summary>
		/// Outbound proxy used by the service. An empty ServerHost means no proxy is set.
		/// </summary>
		public class GarsaviaForAdProxySettings
		{
			public string ServerHost { get; set; }

			public int ServerPort { get; set; }

			public string Username { get; set; }

			public string Password { get; set; }

			public GarsaviaForAdProxySettings()
			{
				ServerHost = string.Empty;
				ServerPort = 8080;
				Username = string.Empty;
				Password = string.Empty;
			}
		}

		/// <summary>
		/// Counters kept by the service.
		/// </summary>
		public class GarsaviaForAdUsageStats
		{
			public int TotalChecks { get; set; }

			public int TotalMatches { get; set; }

			public int FuzzyMatches { get; set; }

			public int LocalDictionaryMatches { get; set; }

			public int SimilarityMatches { get; set; }

			public int RootPasswordMatches { get; set; }

			public int DisplayNameMatches { get; set; }

			public int LoginNameMatches { get; set; }

			public int EmailMatches { get; set; }

			public int CredentialMatches { get; set; }

			public int RepeatingCharactersMatches { get; set; }
		}

		/// <summary>
		/// Stored under the JSON name "cpmUsage".
		/// </summary>
		[JsonProperty(PropertyName = "cpmUsage")]
		public GarsaviaForAdUsageStats CmpUsage { get; set; }

		public GarsaviaForAdUsageStats PasswordChangeUsage { get; set; }

		public GarsaviaForAdProxySettings ProxySettings { get; set; }

		public GarsaviaForAdLocalSettings()
		{
			ProxySettings = new GarsaviaForAdProxySettings();
			CmpUsage = new GarsaviaForAdUsageStats();
			PasswordChangeUsage = new GarsaviaForAdUsageStats();
		}
	}
}
