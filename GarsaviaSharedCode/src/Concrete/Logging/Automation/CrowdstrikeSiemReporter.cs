using System.Net;
using Newtonsoft.Json;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Abstract.Logging.Automation;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.Logging.Automation;

namespace GarsaviaSharedCode.Concrete.Logging.Automation
{
	/// <summary>
	/// Forwards audit events to a CrowdStrike SIEM: while the General settings enable it with a URL, each
	/// audit entry is POSTed there as JSON with the API key as a bearer token.
	/// </summary>
	public class CrowdstrikeSiemReporter : AuditLogForwarderBase, ICrowdstrikeSiemReporter
	{
		private readonly IReadOnlySharedSettingsProvider settingsProvider;
		private string apiUrl;
		private string apiKey;

		public CrowdstrikeSiemReporter(ILoggerService loggerService, IReadOnlySharedSettingsProvider settingsProvider) : base(loggerService)
		{
			this.settingsProvider = settingsProvider;
		}

		/// <summary>
		/// The URL and key are taken once, here. Settings changed later are not seen until this
		/// runs again.
		/// </summary>
		protected override bool Configure()
		{
			GarsaviaGeneralSettings general = settingsProvider.Load()?.General;
			// Missing settings, a disabled flag or a blank URL all turn forwarding off.
			if (general == null || !general.CrowdstrikeSiemEnabled || string.IsNullOrWhiteSpace(general.CrowdstrikeSiemApiUrl))
			{
				loggerService.Info(LogEventCategory.Startup, LogEventFunctionalArea.Service, "CrowdStrike SIEM reporting is not enabled; nothing will be sent.");
				return false;
			}

			apiUrl = general.CrowdstrikeSiemApiUrl;
			apiKey = general.CrowdstrikeSiemApiKey;
			loggerService.Info(LogEventCategory.Startup, LogEventFunctionalArea.Service, $"Audit events are sent to the CrowdStrike SIEM at {apiUrl}.");
			return true;
		}

		protected override void Send(AuditLogEntry entry)
		{
			// A new client for each entry. UploadString throws on a failed request, and it is not
			// caught here.
			using (var client = new WebClient())
			{
				client.Headers[HttpRequestHeader.ContentType] = "application/json";
				client.Headers[HttpRequestHeader.Authorization] = "Bearer " + apiKey;
				client.UploadString(apiUrl, "POST", JsonConvert.SerializeObject(entry));
			}
		}
	}
}
