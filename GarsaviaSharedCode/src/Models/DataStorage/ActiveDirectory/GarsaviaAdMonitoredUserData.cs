namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Record of a user under policy, kept in the user's container.
	/// </summary>
	public class GarsaviaAdMonitoredUserData
	{
		public string NativeGuid { get; set; }

		public UserProtectionStatusType ProtectionStatus { get; set; }
	}
}
