using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.CredentialManagement;
using GarsaviaSharedCode.Abstract.EntitySearch;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Concrete.CredentialManagement
{
	/// <summary>
	/// Looks the user up through the entity finder, uncached, so a user just added is found, with the
	/// names and email address the password checks compare with.
	/// </summary>
	public class ActiveDirectoryUserCredentialBuilder : IActiveDirectoryUserCredentialBuilder
	{
		private readonly IEntityFinder entityFinder;

		public ActiveDirectoryUserCredentialBuilder(IEntityFinder entityFinder)
		{
			this.entityFinder = entityFinder;
		}

		public ActiveDirectoryUserCredentials BuildBySamAccountNameUpnOrNativeGuid(string name, IAdAccessIssueStatusReporter statusReporter)
		{
			var user = entityFinder.LookupUser(name?.Trim(), false);
			return user == null ? null : new ActiveDirectoryUserCredentials
			{
				NativeGuid = user.NativeGuid,
				SamAccountName = user.SamAccountName,
				DisplayName = $"{user.FirstName} {user.LastName}".Trim(),
				Email = user.Email
			};
		}
	}
}
