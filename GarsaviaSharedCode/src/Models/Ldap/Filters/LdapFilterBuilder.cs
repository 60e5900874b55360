using System.Collections.Generic;
using System.Text;

namespace GarsaviaSharedCode.Models.Ldap.Filters
{
	/// <summary>
	/// Builds an LDAP search filter (RFC 4515) from criteria joined by one operator, And unless told otherwise.
	/// </summary>
	public class LdapFilterBuilder
	{
		private readonly List<string> criteria = new List<string>();
		private LdapFilterExpressionOperator expressionOperator = LdapFilterExpressionOperator.And;

		public LdapFilterBuilder UsingOperator(LdapFilterExpressionOperator expressionOperator)
		{
			this.expressionOperator = expressionOperator;
			return this;
		}

		/// <summary>
		/// Adds e.g. (cn=TRASH-*) for StartsWith "TRASH-". The value is escaped, so it matches literally.
		/// </summary>
		public LdapFilterBuilder AddCriterion(string attributeName, LdapFilterCriterionOperator criterionOperator, string value)
		{
			string wildcard = criterionOperator == LdapFilterCriterionOperator.StartsWith ? "*" : "";
			criteria.Add($"({attributeName}={Escape(value)}{wildcard})");
			return this;
		}

		/// <summary>
		/// The filter text; a single criterion stands alone.
		/// </summary>
		public string Build()
		{
			if (criteria.Count == 1)
			{
				return criteria[0];
			}
			return "(" + (expressionOperator == LdapFilterExpressionOperator.Or ? "|" : "&") + string.Concat(criteria) + ")";
		}

		private static string Escape(string value)
		{
			var escaped = new StringBuilder();
			foreach (char c in value ?? "")
			{
				escaped.Append(c == '\\' || c == '*' || c == '(' || c == ')' || c == '\0' ? "\\" + ((int)c).ToString("x2") : c.ToString());
			}
			return escaped.ToString();
		}
	}
}
