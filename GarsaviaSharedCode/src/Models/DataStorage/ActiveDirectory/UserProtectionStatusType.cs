namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Whether a user under policy is protected.
	/// </summary>
	public enum UserProtectionStatusType
	{
		Protected,
		GarsaviaProtectionNotEnabled,
		/// <summary>
		/// Not protected because the subscription has no licence left for the user.
		/// </summary>
		NaughtyList,
	}
}
