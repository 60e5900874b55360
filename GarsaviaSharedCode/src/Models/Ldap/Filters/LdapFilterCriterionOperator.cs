namespace GarsaviaSharedCode.Models.Ldap.Filters
{
	/// <summary>
	/// How a criterion compares an attribute with its value.
	/// </summary>
	public enum LdapFilterCriterionOperator
	{
		Equal,
		StartsWith
	}
}
