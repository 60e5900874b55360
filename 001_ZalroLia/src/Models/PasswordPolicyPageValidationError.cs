/*
 * Page validation error tagged with the password policy field concerned.
 */
namespace ZalroLia.Models
{
    public class PasswordPolicyPageValidationError : PageValidationError
    {
        public PasswordPolicyPageFieldTypes FieldType { get; set; }
    }
}
