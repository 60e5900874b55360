namespace GarsaviaSharedCode.Models.Ldap
{
	/// <summary>
	/// One object read from the directory, with the attributes that were asked for.
	/// </summary>
	public class LdapDirectoryObject
	{
		public LdapDirectoryObject(string distinguishedName, LdapAttributeCollection attributes)
		{
			DistinguishedName = distinguishedName;
			Attributes = attributes;
		}

		public string DistinguishedName { get; }

		public LdapAttributeCollection Attributes { get; }
	}
}
