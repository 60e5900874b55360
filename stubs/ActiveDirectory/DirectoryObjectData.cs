using GarsaviaSharedCode.Models.Ldap;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsaviaStubs.ActiveDirectory
{
	/// <summary>
	/// One object in the directory file. Attribute values are a string or an array of strings; the NT hash
	/// is kept beside the attributes, since a directory never hands it out as one.
	/// </summary>
	public class DirectoryObjectData
	{
		[JsonProperty("dn")]
		public string Dn { get; set; }

		[JsonProperty("attributes")]
		public Dictionary<string, JToken> Attributes { get; set; } = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);

		[JsonProperty("ntHash", NullValueHandling = NullValueHandling.Ignore)]
		public string NtHash { get; set; }

		/// <summary>
		/// The values as a directory gives them: strings, and the 16 bytes of objectGUID.
		/// </summary>
		public IReadOnlyList<object> GetValues(string name)
		{
			if (name.Equals("distinguishedName", StringComparison.OrdinalIgnoreCase))
			{
				return new object[] { Dn };
			}
			if (!Attributes.TryGetValue(name, out var token) || token == null || token.Type == JTokenType.Null)
			{
				return new object[0];
			}

			var strings = token is JArray array ? array.Select(t => (string)t) : new[] { (string)token };
			return name.Equals("objectGUID", StringComparison.OrdinalIgnoreCase)
				? strings.Select(s => (object)Guid.Parse(s).ToByteArray()).ToList()
				: strings.Cast<object>().ToList();
		}

		/// <summary>
		/// The object with the asked-for attributes, or all of them when none are named.
		/// </summary>
		public LdapDirectoryObject ToLdapObject(string[] attributeNames)
		{
			var names = attributeNames == null || attributeNames.Length == 0 ? Attributes.Keys.Concat(new[] { "distinguishedName" }) : attributeNames;
			var attributes = new LdapAttributeCollection();
			foreach (string name in names)
			{
				var values = GetValues(name);
				if (values.Count > 0 && !attributes.ContainsKey(name))
				{
					attributes.Add(name, new LdapAttribute(values));
				}
			}
			return new LdapDirectoryObject(Dn, attributes);
		}
	}
}
