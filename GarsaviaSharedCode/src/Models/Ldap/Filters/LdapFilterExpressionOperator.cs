namespace GarsaviaSharedCode.Models.Ldap.Filters
{
	/// <summary>
	/// How the criteria of a filter are joined.
	/// </summary>
	public enum LdapFilterExpressionOperator
	{
		And,
		Or
	}
}
