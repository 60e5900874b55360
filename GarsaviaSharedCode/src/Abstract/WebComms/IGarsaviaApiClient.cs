using GarsaviaSharedCode.Models.RemoteCommands;
using System.Collections.Generic;
using System.Threading;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.Logging.Automation;

namespace GarsaviaSharedCode.Abstract.WebComms
{
	/// <summary>
	/// Calls on the Garsavia cloud API.
	/// </summary>
	public interface IGarsaviaApiClient
	{
		/// <summary>
		/// Status of the account, product key and subscription plan behind the given key.
		/// </summary>
		AccountStatusResponse GetAccountStatus(string apiKey);

		/// <summary>
		/// Looks one password up in the list of compromised passwords and counts the check in the
		/// domain's usage data. Pass the password when it is at hand; otherwise pass its NT hash,
		/// or the SHA-256 of that hash, in hex.
		/// </summary>
		bool IsPasswordCompromised(string domain, PasswordCheckUsageType usage, string password, string hash);

		GetPasswordChecksUsageData GetPasswordChangeUsageData(string domain, int month, int year);

		GetPasswordChecksUsageData GetCmpUsageData(string domain, int month, int year);

		/// <summary>
		/// Older name for the continuous monitoring usage data; the same figures as GetCmpUsageData.
		/// </summary>
		GetPasswordChecksUsageData GetCpmUsageData(string domain, int month, int year);

		/// <summary>
		/// Null when the policy uses the default email.
		/// </summary>
		GarsaviaApiAlertEmailSettings GetPasswordMonitoringAlertEmailSettings(string domain, string policyId);

		GarsaviaApiAlertEmailSettings GetCredentialMonitoringAlertEmailSettings(string domain, string policyId);

		/// <summary>
		/// Null settings restore the default email.
		/// </summary>
		void SetPasswordMonitoringAlertEmailSettings(string domain, string policyId, GarsaviaApiAlertEmailSettings settings);

		void SetCredentialMonitoringAlertEmailSettings(string domain, string policyId, GarsaviaApiAlertEmailSettings settings);

		/// <summary>
		/// The alert email as sent to the given user. Null settings leave the {companyName},
		/// {introText} and {footerText} placeholders for the caller to fill.
		/// </summary>
		GarsaviaAlertEmailTemplateData GetPasswordMonitoringAlertEmailTemplateData(string username, RemediationActionType remediationAction, int remediationDelay, GarsaviaApiAlertEmailSettings settings);

		GarsaviaAlertEmailTemplateData GetCredentialMonitoringAlertEmailTemplateData(string username, RemediationActionType remediationAction, int remediationDelay, GarsaviaApiAlertEmailSettings settings);

		/// <summary>
		/// Sends one admin alert about the given users.
		/// </summary>
		void SendAlert(AlertType alertType, AlertSubjectCompromisedUserData[] users);

		/// <summary>
		/// Null when the mail server settings look usable, otherwise what is wrong with them.
		/// </summary>
		string VerifyEmailServerSettings(GarsaviaApiEmailServerSettingsData data);

		/// <summary>
		/// True when the API answers at the given endpoint.
		/// </summary>
		bool TestConnection(string apiEndpoint);

		/// <summary>
		/// Takes a DomainControllerTelemetryData as well.
		/// </summary>
		void SendTelemetry(TelemetryData data);

		/// <summary>
		/// Records one entry of this server's audit log.
		/// </summary>
		void SendAuditLogEntry(AuditLogEntry entry);

		/// <summary>
		/// Remote commands queued for this server by the vendor's web console; each is handed out once.
		/// </summary>
		IReadOnlyList<RemoteCommand> GetRemoteCommands(string machineId);

		void UploadLogFilesArchive(string commandId, string zipFilename, CancellationToken cancelToken);
	}
}
