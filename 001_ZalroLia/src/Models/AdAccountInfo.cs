/*
 * Plain holder of three identifiers for one directory account.
 */
namespace ZalroLia.Models
{
    public class AdAccountInfo
    {
        public string NativeGuid { get; set; }
        public string SamAccountName { get; set; }
        public string UserPrincipalName { get; set; }
    }
}
