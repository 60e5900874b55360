/*
 * Declares a contract for a user cache indexed by grid row. The caller sets sort columns and a
 * filter builder, calls Init with a page size, and invalidates the cache when either changes.
 */
using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Abstract
{
    public interface IUserReportInfiniteScrollPageCache : IDisposable
    {
        int TotalUserCount { get; }

        IReadOnlyDictionary<string, bool> SortColumns { get; set; }
        Action<DatabaseFilterBuilder> FilterBuildAction { get; set; }
        
        void Init(int pageSize);
        void Invalidate();
        ActiveDirectoryUser GetUser(int rowIndex);
    }
}
