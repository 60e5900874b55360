namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// A user, group or container chosen in the directory.
	/// </summary>
	public class ActiveDirectoryPath
	{
		public string DisplayName { get; set; }

		public string NativeGuid { get; set; }

		public string Path { get; set; }

		public string AccountName { get; set; }

		public string UserPrincipalName { get; set; }
	}
}
