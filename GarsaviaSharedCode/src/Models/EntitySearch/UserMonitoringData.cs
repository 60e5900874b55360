using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Models.EntitySearch
{
	/// <summary>
	/// How a user is monitored.
	/// </summary>
	public class UserMonitoringData
	{
		public bool HasPassword { get; set; }

		public UserProtectionStatusType ProtectionStatus { get; set; }
	}
}
