using System.Windows.Forms;
using ZalroLia.Abstract.UIControllers.Reporting.Reports.User.Base;
using ZalroLia.Abstract.UIViews.Reporting.Reports.User.Base;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports.User.Base
{
	/// <summary>
	/// Base of the paged user reports shown in a virtual grid (UserDisplayViewControl): rows are asked
	/// of the controller as they scroll into view; the page size follows the grid's height.
	/// </summary>
	public abstract class BaseUserReportCachePagingDataGridView : BaseUserReportCacheView, IBaseUserReportCacheWithPagingView
	{
		private readonly IBaseUserReportCacheWithPagingViewController controller;

		protected BaseUserReportCachePagingDataGridView(IBaseUserReportCacheWithPagingViewController controller)
			: base(controller)
		{
			this.controller = controller;
			Resize += (s, e) =>
			{
				if (Initialized)
					controller.ReInitializePaging();
			};
		}

		/// <summary>
		/// Custom cell painting is on once the view is set up.
		/// </summary>
		protected bool CanCustomPaint => Initialized && !IsDisposed;

		private DataGridView Grid => UserDisplayViewControl?.AsControl as DataGridView;

		/// <summary>
		/// Rows that fit in the grid, at least one.
		/// </summary>
		public int VisibleRowCount
		{
			get
			{
				var grid = Grid;
				if (grid == null)
					return 1;
				int height = grid.ClientSize.Height - (grid.ColumnHeadersVisible ? grid.ColumnHeadersHeight : 0);
				return System.Math.Max(1, height / System.Math.Max(1, grid.RowTemplate.Height));
			}
		}

		/// <summary>
		/// Shows the sort glyph on the sorted column only.
		/// </summary>
		public void UpdateColumnHeader(int sortColumnIndex, bool sortAscending)
		{
			var grid = Grid;
			if (grid == null)
				return;
			foreach (DataGridViewColumn column in grid.Columns)
			{
				if (column.SortMode == DataGridViewColumnSortMode.NotSortable)
					continue;
				column.HeaderCell.SortGlyphDirection = column.Index != sortColumnIndex ? SortOrder.None
					: sortAscending ? SortOrder.Ascending : SortOrder.Descending;
			}
		}

		protected void RedrawUsersGrid()
		{
			Grid?.Invalidate();
		}
	}
}
