/*
 * Initial scan outcome: result rows fixed at construction, an optional error, and a flag for
 * exceeding the licensed user count.
 */
using System;
using System.Collections.Generic;

namespace ZalroLia.Models
{
    public class InitialScanResults
    {
        public InitialScanResults(IReadOnlyList<InitialScanResultItem> items)
        {
            Items = items;
        }

        public IReadOnlyList<InitialScanResultItem> Items { get; }
        public Exception Error { get; set; }
        public bool ExceededLicensedUserCount { get; set; }
    }
}
