using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Abstract.CredentialManagement
{
	/// <summary>
	/// Looks a user up in the directory and builds the user's credentials.
	/// </summary>
	public interface IActiveDirectoryUserCredentialBuilder
	{
		/// <summary>
		/// Null when no user has that SAM account name, UPN or native GUID.
		/// </summary>
		ActiveDirectoryUserCredentials BuildBySamAccountNameUpnOrNativeGuid(string name, IAdAccessIssueStatusReporter statusReporter);
	}
}
