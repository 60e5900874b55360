using System.Collections.Generic;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// Administration part of the shared settings.
	/// </summary>
	public class AdministrationSettings
	{
		public IList<string> AdministrativeNotificationEmailAddresses { get; set; } = new List<string>();
	}
}
