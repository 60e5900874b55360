using GarsaviaSharedCode.Models.Ldap;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GarsaviaStubs.ActiveDirectory
{
	/// <summary>
	/// Evaluates LDAP search filters (RFC 4515) for the domain-controller stand-in: &amp;, |, !, equality,
	/// presence, substrings, &gt;= and &lt;=. Comparisons ignore case; numbers compare as numbers.
	/// </summary>
	public static class LdapFilterEvaluator
	{
		public static Func<DirectoryObjectData, bool> Parse(string filter)
		{
			string text = (filter ?? "").Trim();
			int pos = 0;
			var match = ParseFilter(text, ref pos);
			if (pos != text.Length)
			{
				throw Bad(text);
			}
			return match;
		}

		private static Func<DirectoryObjectData, bool> ParseFilter(string f, ref int pos)
		{
			Expect(f, ref pos, '(');
			Func<DirectoryObjectData, bool> match;
			char c = pos < f.Length ? f[pos] : ')';
			if (c == '&' || c == '|')
			{
				pos++;
				var parts = new List<Func<DirectoryObjectData, bool>>();
				while (pos < f.Length && f[pos] == '(')
				{
					parts.Add(ParseFilter(f, ref pos));
				}
				match = c == '&' ? o => parts.All(p => p(o)) : o => parts.Any(p => p(o));
			}
			else if (c == '!')
			{
				pos++;
				var inner = ParseFilter(f, ref pos);
				match = o => !inner(o);
			}
			else
			{
				// A value carries ')' only escaped, so the first one closes the item.
				int end = f.IndexOf(')', pos);
				if (end < 0)
				{
					throw Bad(f);
				}
				match = ParseItem(f.Substring(pos, end - pos), f);
				pos = end;
			}
			Expect(f, ref pos, ')');
			return match;
		}

		private static Func<DirectoryObjectData, bool> ParseItem(string item, string filter)
		{
			int eq = item.IndexOf('=');
			if (eq <= 0)
			{
				throw Bad(filter);
			}
			string op = item[eq - 1] == '>' || item[eq - 1] == '<' ? item.Substring(eq - 1, 2) : "=";
			string attribute = item.Substring(0, eq - op.Length + 1).Trim();
			string value = item.Substring(eq + 1);
			if (attribute.Contains(":"))
			{
				throw new NotSupportedException($"The directory stand-in has no extensible matching: {filter}");
			}

			if (op == "=" && value == "*")
			{
				return o => o.GetValues(attribute).Count > 0;
			}
			if (op == "=" && value.Contains("*"))
			{
				string pattern = "^" + string.Join(".*", value.Split('*').Select(p => Regex.Escape(Encoding.UTF8.GetString(Unescape(p))))) + "$";
				var regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
				return o => o.GetValues(attribute).OfType<string>().Any(regex.IsMatch);
			}

			byte[] raw = Unescape(value);
			string text = Encoding.UTF8.GetString(raw);
			switch (op)
			{
				case ">=":
					return o => o.GetValues(attribute).OfType<string>().Any(v => Compare(v, text) >= 0);
				case "<=":
					return o => o.GetValues(attribute).OfType<string>().Any(v => Compare(v, text) <= 0);
				default:
					return o => o.GetValues(attribute).Any(v => v is byte[] bytes ? bytes.SequenceEqual(raw) : IsEqual(attribute, (string)v, text));
			}
		}

		private static bool IsEqual(string attribute, string value, string asserted)
		{
			if (string.Equals(value, asserted, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			// As a domain controller does, objectCategory=person names the class, whose category is CN=Person;
			// a user's category is Person too.
			if (!attribute.Equals("objectCategory", StringComparison.OrdinalIgnoreCase) || asserted.Contains("="))
			{
				return false;
			}
			string className = asserted.Equals("user", StringComparison.OrdinalIgnoreCase) ? "person" : asserted;
			return DistinguishedName.Create(value).Name.Replace("-", "").Equals(className, StringComparison.OrdinalIgnoreCase);
		}

		private static int Compare(string value, string asserted)
		{
			return long.TryParse(value, out long a) && long.TryParse(asserted, out long b)
				? a.CompareTo(b)
				: string.Compare(value, asserted, StringComparison.OrdinalIgnoreCase);
		}

		private static byte[] Unescape(string value)
		{
			var bytes = new List<byte>();
			for (int i = 0; i < value.Length; i++)
			{
				if (value[i] == '\\' && i + 2 < value.Length)
				{
					bytes.Add(Convert.ToByte(value.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
				{
					bytes.AddRange(Encoding.UTF8.GetBytes(value[i].ToString()));
				}
			}
			return bytes.ToArray();
		}

		private static void Expect(string f, ref int pos, char c)
		{
			if (pos >= f.Length || f[pos] != c)
			{
				throw Bad(f);
			}
			pos++;
		}

		private static FormatException Bad(string filter) => new FormatException($"Bad LDAP filter: {filter}");
	}
}
