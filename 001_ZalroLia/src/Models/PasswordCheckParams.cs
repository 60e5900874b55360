/*
 * Carries a username and a password to be checked together.
 */
namespace ZalroLia.Models
{
    public class PasswordCheckParams
    {
        public string UsernameToCheck { get; set; }
        public string PasswordToCheck { get; set; }
    }
}
