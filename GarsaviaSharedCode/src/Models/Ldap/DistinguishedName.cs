using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GarsaviaSharedCode.Models.Ldap
{
	/// <summary>
	/// A parsed distinguished name: its relative names from the object itself up to the top.
	/// </summary>
	public class DistinguishedName
	{
		private readonly IReadOnlyList<string> parts;

		private DistinguishedName(IReadOnlyList<string> parts)
		{
			this.parts = parts;
		}

		/// <summary>
		/// The value of the first relative name, e.g. "Servers" for "CN=Servers,CN=Garsavia,...".
		/// </summary>
		public string Name => parts[0].Substring(parts[0].IndexOf('=') + 1).Trim();

		/// <summary>
		/// Parses e.g. "CN=Servers,DC=garsavia,DC=test". An escaped comma stays inside its part.
		/// </summary>
		public static DistinguishedName Create(string dn)
		{
			if (string.IsNullOrWhiteSpace(dn))
			{
				throw new ArgumentException("A distinguished name is required.", nameof(dn));
			}

			var parts = new List<string>();
			var part = new StringBuilder();
			for (int i = 0; i < dn.Length; i++)
			{
				if (dn[i] == '\\' && i + 1 < dn.Length)
				{
					part.Append(dn[i]).Append(dn[++i]);
				}
				else if (dn[i] == ',')
				{
					parts.Add(part.ToString().Trim());
					part.Clear();
				}
				else
				{
					part.Append(dn[i]);
				}
			}
			parts.Add(part.ToString().Trim());

			if (parts.Any(p => p.IndexOf('=') <= 0))
			{
				throw new FormatException($"Not a distinguished name: {dn}");
			}
			return new DistinguishedName(parts);
		}

		/// <summary>
		/// The name one level up; null at the top.
		/// </summary>
		public DistinguishedName GetParentDn() => parts.Count > 1 ? new DistinguishedName(parts.Skip(1).ToList()) : null;

		public override string ToString() => string.Join(",", parts);
	}
}
