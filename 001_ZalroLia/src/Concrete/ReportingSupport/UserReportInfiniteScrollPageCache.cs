using System;
using System.Collections.Generic;
using System.Linq;
using ZalroLia.Abstract.ReportingSupport;
using ZalroLia.Abstract.ReportingSupport.ReportDataAccess.SqlHandling.Base;
using ZalroLia.Models.Reporting;
using ZalroLia.Models.Reporting.ReportContext;
using GarsaviaSharedCode.Models.EntitySearch;

namespace ZalroLia.Concrete.ReportingSupport
{
	/// <summary>
	/// Keeps two pages of rows in memory for a virtual grid and fetches the page that holds a row when
	/// neither does, dropping the page used longest ago.
	/// </summary>
	public class UserReportInfiniteScrollPageCache<TContext> : IUserReportInfiniteScrollPageCache<TContext>
		where TContext : UserReportContext
	{
		private readonly List<UserReportPageCachePage> pages = new List<UserReportPageCachePage>();
		private IUserReportPagedSqlHandlerBase<TContext> sqlHandler;
		private Func<TContext> getCurrentContextFunc;
		private int pageSize;

		public void Init(int pageSize, IUserReportPagedSqlHandlerBase<TContext> sqlHandler, Func<TContext> getCurrentContextFunc)
		{
			this.pageSize = Math.Max(pageSize, 1);
			this.sqlHandler = sqlHandler;
			this.getCurrentContextFunc = getCurrentContextFunc;
			Invalidate();
		}

		public void Invalidate()
		{
			pages.Clear();
		}

		/// <summary>
		/// Null before Init and for a row past the end of the data.
		/// </summary>
		public ActiveDirectoryUser GetUser(int rowIndex)
		{
			if (sqlHandler == null || rowIndex < 0)
			{
				return null;
			}
			var page = pages.FirstOrDefault(x => rowIndex >= x.IndexStart && rowIndex <= x.IndexEnd);
			if (page == null)
			{
				int start = rowIndex / pageSize * pageSize;
				page = new UserReportPageCachePage(sqlHandler.GetPageOfUsers(getCurrentContextFunc(), start, pageSize), start, start + pageSize - 1);
				if (pages.Count == 2)
				{
					pages.RemoveAt(0);
				}
			}
			else
			{
				pages.Remove(page);
			}
			pages.Add(page);
			int offset = rowIndex - page.IndexStart;
			return offset < page.Data.Count ? page.Data[offset] : null;
		}

		public void Dispose()
		{
			pages.Clear();
		}
	}
}
