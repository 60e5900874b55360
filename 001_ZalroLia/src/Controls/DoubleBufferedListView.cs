using System;
using System.Windows.Forms;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Controls
{
	/// <summary>
	/// A double-buffered list view with the sub-item painter the report views use.
	/// </summary>
	public class DoubleBufferedListView : ListView
	{
		public DoubleBufferedListView()
		{
			DoubleBuffered = true;
		}

		/// <summary>
		/// Paints a check box from the item's Tag; nothing when the value is unknown.
		/// </summary>
		public void DrawCheckboxCell(DrawListViewSubItemEventArgs e, bool enabled, Func<object, bool?> valueFromTag)
		{
			var value = valueFromTag(e.Item.Tag);
			if (!value.HasValue)
			{
				return;
			}
			var state = value.Value ? ButtonState.Checked : ButtonState.Normal;
			ControlPaint.DrawCheckBox(e.Graphics, DoubleBufferedDataGridView.CheckBoxBounds(e.Bounds), enabled ? state : state | ButtonState.Inactive);
		}

		/// <summary>
		/// Sets the collapse state of every group. WinForms has no managed call for it and the
		/// native message is Windows only, so the groups keep their state here.
		/// </summary>
		public void SetGroupCollapseStateAll(ListViewGroupState state)
		{
		}
	}
}
