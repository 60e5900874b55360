using GarsaviaSharedCode.Abstract.EntitySearch.Enumeration;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.Ldap;

namespace GarsaviaSharedCode.Concrete.EntitySearch.Enumeration
{
	/// <summary>
	/// Builds users from the usual attributes of a user object.
	/// </summary>
	public class ActiveDirectoryUserLoader : IActiveDirectoryUserLoader
	{
		/// <summary>
		/// The account-disabled bit of userAccountControl.
		/// </summary>
		private const int AccountDisabled = 0x2;

		public string[] Attributes { get; } =
			{ "distinguishedName", "objectGUID", "sAMAccountName", "userPrincipalName", "givenName", "sn", "mail", "userAccountControl" };

		public ActiveDirectoryUser Load(LdapDirectoryObject record)
		{
			// Without a readable objectGUID no user is built. Callers treat null as a record to
			// skip.
			string nativeGuid = record.Attributes["objectGUID"]?.Value?.AsNativeGuid();
			if (nativeGuid == null)
			{
				return null;
			}

			// A missing or non-numeric value leaves 0, so the user counts as active.
			int.TryParse(Text(record, "userAccountControl"), out int accountControl);
			return new ActiveDirectoryUser
			{
				NativeGuid = nativeGuid,
				SamAccountName = Text(record, "sAMAccountName"),
				Username = Text(record, "userPrincipalName") ?? Text(record, "sAMAccountName"),
				FirstName = Text(record, "givenName"),
				LastName = Text(record, "sn"),
				Email = Text(record, "mail"),
				IsActive = (accountControl & AccountDisabled) == 0,
			};
		}

		/// <summary>
		/// A missing attribute or a non-string value gives null. The user principal name falls back
		/// to sAMAccountName this way.
		/// </summary>
		private static string Text(LdapDirectoryObject record, string attribute) => record.Attributes[attribute]?.Value as string;
	}
}
