using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// The monitoring policies of the shared settings.
	/// </summary>
	public class MonitoringPolicyCollection : List<GarsaviaForAdSharedSettingsV5.MonitoringPolicy>
	{
		/// <summary>
		/// The policy with the id (case ignored), or null.
		/// </summary>
		public GarsaviaForAdSharedSettingsV5.MonitoringPolicy PolicyById(string id)
		{
			return this.FirstOrDefault(x => string.Equals(x.Id, id, StringComparison.OrdinalIgnoreCase));
		}
	}
}
