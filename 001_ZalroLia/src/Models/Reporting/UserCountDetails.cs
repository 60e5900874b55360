/*
 * User totals; the unprotected count is computed as total minus protected, so 10 and 4 give 6.
 */
namespace ZalroLia.Models.Reporting
{
    public class UserCountDetails
    {
        public int UserCount { get; set; }
        public int ProtectedUserCount { get; set; }
        public int UnprotectedUserCount => UserCount - ProtectedUserCount;
    }
}
