using System;
using System.Collections.Generic;

namespace GarsaviaSharedCode.Models.Ldap
{
	/// <summary>
	/// A directory object's attributes by name, ignoring case. Reading an attribute the object lacks gives null.
	/// </summary>
	public class LdapAttributeCollection : Dictionary<string, LdapAttribute>
	{
		public LdapAttributeCollection() : base(StringComparer.OrdinalIgnoreCase)
		{
		}

		public new LdapAttribute this[string name] => TryGetValue(name, out var attribute) ? attribute : null;
	}
}
