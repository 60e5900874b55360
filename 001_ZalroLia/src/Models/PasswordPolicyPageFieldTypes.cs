/*
 * Password policy page field kinds; only minimum password length is defined.
 */
namespace ZalroLia.Models
{
	public enum PasswordPolicyPageFieldTypes
	{
		MinimumPasswordLength
	}
}
