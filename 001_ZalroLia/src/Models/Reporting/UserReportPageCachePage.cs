/*
 * Cached page of user report rows with its start and end indexes.
 */
using System.Collections.Generic;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Models.Reporting
{
    public class UserReportPageCachePage
    {
        public UserReportPageCachePage(IReadOnlyList<ActiveDirectoryUser> data, int indexStart, int indexEnd)
        {
            Data = data;
            IndexStart = indexStart;
            IndexEnd = indexEnd;
        }

        public IReadOnlyList<ActiveDirectoryUser> Data { get; private set; }
        public int IndexStart { get; }
        public int IndexEnd { get; }

        /// <summary>
        /// Replaces the data with an empty array but keeps both indexes, so the page still reports
        /// the range it covered.
        /// </summary>
        public void Clear()
        {
            Data = new ActiveDirectoryUser[0];
        }
    }
}
