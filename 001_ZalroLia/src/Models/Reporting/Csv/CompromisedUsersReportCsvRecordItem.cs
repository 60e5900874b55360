/*
 * Maps a user from the shared entity-search model onto one row of the compromised-users CSV. The
 * row adds detection and remediation columns to the identity columns inherited from the base
 * record.
 */
using GarsaviaSharedCode.Models.EntitySearch;
using System;

namespace ZalroLia.Models.Reporting.Csv
{
	public class CompromisedUsersReportCsvRecordItem : UserReportCsvRecordItem
	{
		/// <summary>
		/// Holds user.CompromisedOn, or DateTime.MinValue when that is null, because this property
		/// cannot hold null.
		/// </summary>
		public DateTime DetecteddOn { get; set; }
		/// <summary>
		/// Built from IsPasswordCompromised: true gives "Password Compromised", false gives
		/// "Password Out-of-Policy".
		/// </summary>
		public string DetectionType { get; set; }
		public string CompromiseType { get; set; }
		public string RemediationPolicyApplied { get; set; }
		public string RemediationActionTaken { get; set; }
		public string RemediationActionStatus { get; set; }
		public static CompromisedUsersReportCsvRecordItem
			CreateFromActiveDirectoryUser(ActiveDirectoryUser user)
		{
			var record = new CompromisedUsersReportCsvRecordItem()
			{
				NativeGuid = user.NativeGuid,
				FirstName = user.FirstName,
				LastName = user.LastName,
				Username = user.Username,
				DetecteddOn = user.CompromisedOn ?? DateTime.MinValue,
				DetectionType = $"Password {(user.IsPasswordCompromised ? "Compromised": "Out-of-Policy")}",
				CompromiseType = user.CompromiseType,
				RemediationPolicyApplied = user.RemediationPolicyNameAppliedText,
				RemediationActionTaken = user.RemediationActionAppliedText,
				RemediationActionStatus = user.RemediationActionStatusText
			};
			return record;
		}
	}
}
