using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// General part of the shared settings.
	/// </summary>
	public class GarsaviaGeneralSettings
	{
		public bool NistComplianceSelected { get; set; }

		/// <summary>
		/// Machine id of the server that does the domain-wide jobs.
		/// </summary>
		public string DelegateServerMachineId { get; set; }

		public bool DisableGarsaviaPasswordCredProvider { get; set; }

		/// <summary>
		/// GUID of the credential provider the workstation client wraps instead of the Windows one.
		/// </summary>
		public string AlternateCredentialProviderGuid { get; set; }

		/// <summary>
		/// GUIDs of credential providers left selectable while the client is active.
		/// </summary>
		public string[] WhitelistedCredentialProviderGuids { get; set; } = new string[0];

		public string CrowdstrikeSiemApiUrl { get; set; }

		public string CrowdstrikeSiemApiKey { get; set; }

		public bool CrowdstrikeSiemEnabled { get; set; }

		/// <summary>
		/// The SMTP server alerts are sent through; null for the vendor's server.
		/// </summary>
		public GarsaviaApiEmailServerSettingsData EmailServerSettings { get; set; }

		/// <summary>
		/// Address of the Garsavia API; empty for the default.
		/// </summary>
		public string GarsaviaApiEndpoint { get; set; }

		public bool GarsaviaApiEndpointBypassProxy { get; set; }

		/// <summary>
		/// Timeout of API calls in milliseconds.
		/// </summary>
		public int ApiTimeout { get; set; } = 20000;
	}
}
