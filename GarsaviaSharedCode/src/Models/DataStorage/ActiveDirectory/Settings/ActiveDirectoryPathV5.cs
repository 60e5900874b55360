using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings
{
	/// <summary>
	/// A directory entry chosen for a monitoring policy (settings version 5).
	/// </summary>
	public class ActiveDirectoryPathV5 : ActiveDirectoryPath
	{
	}
}
