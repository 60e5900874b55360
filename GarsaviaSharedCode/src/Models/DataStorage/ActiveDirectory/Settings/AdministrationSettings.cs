using System.Collections.Generic;
using GarsaviaSharedCode.Models;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// Administration part of the shared settings.
	/// </summary>
	public class AdministrationSettings
	{
		public IList<string> AdministrativeNotificationEmailAddresses { get; set; } = new List<string>();

		public bool PeriodicSummaryEmailEnabled { get; set; }

		public JobSchedule PeriodicSummaryEmailPeriod { get; set; }

		/// <summary>
		/// Time zone id of the administrators, for the summary email's schedule.
		/// </summary>
		public string Timezone { get; set; }
	}
}
