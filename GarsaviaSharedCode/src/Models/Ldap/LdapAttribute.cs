using System.Collections.Generic;
using System.Linq;

namespace GarsaviaSharedCode.Models.Ldap
{
	/// <summary>
	/// The values of one attribute of a directory object: strings, and byte arrays for binary attributes
	/// such as objectGUID.
	/// </summary>
	public class LdapAttribute
	{
		public LdapAttribute(IReadOnlyList<object> values)
		{
			Values = values;
		}

		public IReadOnlyList<object> Values { get; }

		/// <summary>
		/// The first value; null when there is none.
		/// </summary>
		public object Value => Values.FirstOrDefault();
	}
}
