/*
 * Serves users to a virtual-mode grid row by row while holding only two fixed-size pages in
 * memory, fetched from the report data cache with the current filter and sort. Init sets the page
 * size and loads the first two pages, and Invalidate reloads them after a sort or filter change.
 * On a miss, GetUser fetches the page containing the row and replaces whichever held page lies
 * farther from it, so scrolling keeps the neighbouring page. Pages always start at multiples of
 * the page size.
 */
using System;
using System.Collections.Generic;
using ZalroLia.Abstract;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Local.Database;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Concrete
{
    public class UserReportInfiniteScrollPageCache: IUserReportInfiniteScrollPageCache
    {
        private IReportDataCache reportDataCache;

        private int rowsPerPage;

        /// <summary>
        /// Holds two pages once Init has run; it is empty before Init and after Dispose.
        /// </summary>
        private UserReportPageCachePage[] pages = new UserReportPageCachePage[] { };

        /// <summary>
        /// Empty user returned for any row before Init, and for positions past the end of a short
        /// page.
        /// </summary>
        private ActiveDirectoryUser nullRecord = new ActiveDirectoryUser();

        public IReadOnlyDictionary<string, bool> SortColumns { get; set; } = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        public Action<DatabaseFilterBuilder> FilterBuildAction { get; set; } = null;
        public UserReportInfiniteScrollPageCache(IReportDataCache reportDataCache)
        {
            this.reportDataCache = reportDataCache;
        }

        /// <summary>
        /// Queried from the data cache on every access, using only the filter and not the sort.
        /// </summary>
        public int TotalUserCount => reportDataCache.GetTotalUserCount(FilterBuildAction);

        public void Dispose()
        {
            reportDataCache = null;
            nullRecord = null;
            pages = new UserReportPageCachePage[] { };
            FilterBuildAction = null;
        }

        public void Init(int pageSize)
        {
            // A zero page size would make the page arithmetic divide by zero. Before Init,
            // rowsPerPage is zero and GetUser returns the empty record.
            if (pageSize <= 0) throw new ArgumentOutOfRangeException(nameof(pageSize), pageSize, "Must be a positive value.");
            rowsPerPage = pageSize;
            LoadInitialPages();
        }

        public void Invalidate()
        {
            LoadInitialPages();
        }

        public ActiveDirectoryUser GetUser(int rowIndex)
        {
            if (rowsPerPage == 0)
                return nullRecord;

            var user = GetUserFromCache(rowIndex);
            if (user != null)
            {
                return user;
            }
            
            // On a miss, the page holding the row is fetched and replaces one held page, so the
            // second lookup finds the row.
            CacheRequiredPage(rowIndex);
            return GetUserFromCache(rowIndex);
        }

        private void LoadInitialPages()
        {
            if (rowsPerPage == 0)
                return;

            pages = new[]
            {
                new UserReportPageCachePage(reportDataCache.GetPageOfUsers(FilterBuildAction, SortColumns, CalcPageStart(0), rowsPerPage), CalcPageStart(0), CalcPageEnd(0)),
                new UserReportPageCachePage(reportDataCache.GetPageOfUsers(FilterBuildAction, SortColumns, CalcPageStart(rowsPerPage), rowsPerPage), CalcPageStart(rowsPerPage), CalcPageEnd(rowsPerPage))
            };
        }

        private ActiveDirectoryUser GetUserFromCache(int rowIndex)
        {
           if(IsRowCachedInPage(0, rowIndex))
               return FetchSingleUserRecord(0, rowIndex);

           if(IsRowCachedInPage(1, rowIndex))
               return FetchSingleUserRecord(1, rowIndex);

            return null;
        }

        private ActiveDirectoryUser FetchSingleUserRecord(int pageIndex, int rowIndex)
        {
            // With 50 rows per page, row 137 is position 37 in the page covering 100 to 149. On a
            // short last page that position can lie past the data, which gives the empty record.
            var localIndex = rowIndex % rowsPerPage;
            if (localIndex < pages[pageIndex].Data.Count)
                return pages[pageIndex].Data[localIndex];

            return nullRecord;
        }

        private void CacheRequiredPage(int rowIndex)
        {
            var page = reportDataCache.GetPageOfUsers(FilterBuildAction, SortColumns, CalcPageStart(rowIndex), rowsPerPage);
            pages[GetIndexToUnusedPage(rowIndex)].Clear();
            pages[GetIndexToUnusedPage(rowIndex)] = new UserReportPageCachePage(page, CalcPageStart(rowIndex), CalcPageEnd(rowIndex));
        }

        /// <summary>
        /// Chooses which held page to replace and keeps the one nearer rowIndex. With pages 0-49
        /// and 50-99 and row 137, the distances past their ends are 88 and 38, so page 0 is
        /// replaced. With pages 100-149 and 50-99 and row 20, the distances to their starts are 80
        /// and 30, so page 0 (100-149) is replaced.
        /// </summary>
        private int GetIndexToUnusedPage(int rowIndex)
        {
            if (rowIndex > pages[0].IndexEnd && rowIndex > pages[1].IndexEnd)
            {
                var offsetFromPageZero = rowIndex - pages[0].IndexEnd;
                var offsetFromPageOne = rowIndex - pages[1].IndexEnd;
                if (offsetFromPageZero < offsetFromPageOne)
                    return 1;
                return 0;
            }

            var offsetFromStartOfPageZero = pages[0].IndexStart - rowIndex;
            var offsetFromStartOfPageOne = pages[1].IndexStart - rowIndex;

            if (offsetFromStartOfPageZero < offsetFromStartOfPageOne)
                return 1;
            return 0;
        }

        private bool IsRowCachedInPage(int pageIndex, int rowIndex)
        {
            return rowIndex <= pages[pageIndex].IndexEnd && rowIndex >= pages[pageIndex].IndexStart;
        }

        private int CalcPageStart(int rowIndex)
        {
            // Integer division rounds down to the page boundary. With 50 rows per page, row 137
            // starts its page at 100, and CalcPageEnd gives 149.
            return rowIndex / rowsPerPage * rowsPerPage;
        }

        private int CalcPageEnd(int rowIndex)
        {
            return CalcPageStart(rowIndex) + rowsPerPage - 1;
        }
    }
}
