using System.Collections.Generic;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Concrete.WebComms
{
	/// <summary>
	/// Opens the web help topic in the browser. All help addresses are kept here.
	/// </summary>
	public class WebHelpDocOpener : IOpener<WebHelpDocsType>
	{
		/// <summary>
		/// Must end with a slash, because the topic paths below are appended without one.
		/// </summary>
		private const string HelpRoot = "https://docs.vendor.example/garsavia-for-ad/";

		/// <summary>
		/// Every WebHelpDocsType that Open is called with needs an entry here. Urls[item] throws
		/// KeyNotFoundException for a type that has none.
		/// </summary>
		private static readonly Dictionary<WebHelpDocsType, string> Urls = new Dictionary<WebHelpDocsType, string>
		{
			{ WebHelpDocsType.MAIN_LANDING_PAGE, HelpRoot },
			{ WebHelpDocsType.SetupMonitoredEntities, HelpRoot + "setup/monitored-entities" },
			{ WebHelpDocsType.SetupPasswordPolicies, HelpRoot + "setup/password-policies" },
			{ WebHelpDocsType.MonitoredEntities, HelpRoot + "monitoring-policies/monitored-entities" },
			{ WebHelpDocsType.NetworkSettings, HelpRoot + "settings/network" },
			{ WebHelpDocsType.PasswordChange, HelpRoot + "monitoring-policies/password-change" },
			{ WebHelpDocsType.PasswordChangeOnRotation, HelpRoot + "setup/password-change" },
			{ WebHelpDocsType.PasswordMonitoring, HelpRoot + "monitoring-policies/password-monitoring" },
			{ WebHelpDocsType.PasswordPolicy, HelpRoot + "monitoring-policies/password-policy" },
			{ WebHelpDocsType.CredentialMonitoring, HelpRoot + "monitoring-policies/credential-monitoring" },
			{ WebHelpDocsType.AdPasswordMonitoring, HelpRoot + "setup/password-monitoring" },
			{ WebHelpDocsType.AdCredentialMonitoring, HelpRoot + "setup/credential-monitoring" },
		};

		private readonly IUrlOpener urlOpener;

		public WebHelpDocOpener(IUrlOpener urlOpener)
		{
			this.urlOpener = urlOpener;
		}

		public void Open(WebHelpDocsType item)
		{
			urlOpener.OpenUrl(Urls[item]);
		}
	}
}
