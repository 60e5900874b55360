/*
 * A password grouping key with the number of accounts in it.
 */
namespace ZalroLia.Models.Reporting
{
    public class SharedPasswordGroup
    {
        public string PwdGrouping { get; set; }
        public int Count { get; set; }
    }
}
