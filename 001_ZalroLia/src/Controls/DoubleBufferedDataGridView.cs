using System.Drawing;
using System.Windows.Forms;

namespace ZalroLia.Controls
{
	/// <summary>
	/// A double-buffered grid with the cell painters the report views use. Each Draw method paints
	/// the whole cell and marks it handled.
	/// </summary>
	public class DoubleBufferedDataGridView : DataGridView
	{
		public DoubleBufferedDataGridView()
		{
			DoubleBuffered = true;
		}

		/// <summary>
		/// True when the cell is a data cell and the view may paint it itself.
		/// </summary>
		public bool ShouldDrawCell(DataGridViewCellPaintingEventArgs e, bool canCustomPaint)
		{
			return canCustomPaint && e.RowIndex >= 0 && e.ColumnIndex >= 0;
		}

		/// <summary>
		/// Paints the cell's text; an underlined font marks a cell that has a tooltip.
		/// </summary>
		public void DrawNormalCell(DataGridViewCellPaintingEventArgs e, Font font = null, bool underline = false, StringAlignment centeringFormat = StringAlignment.Center)
		{
			e.PaintBackground(e.ClipBounds, IsSelected(e));
			var baseFont = font ?? e.CellStyle.Font ?? Font;
			using (var drawFont = underline ? new Font(baseFont, baseFont.Style | FontStyle.Underline) : null)
			using (var brush = new SolidBrush(IsSelected(e) ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor))
			using (var format = new StringFormat { Alignment = centeringFormat, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
			{
				e.Graphics.DrawString(e.FormattedValue?.ToString() ?? string.Empty, drawFont ?? baseFont, brush, e.CellBounds, format);
			}
			e.Handled = true;
		}

		/// <summary>
		/// Paints the cell's value as a check box, greyed when not enabled.
		/// </summary>
		public void DrawCheckboxCell(DataGridViewCellPaintingEventArgs e, bool enabled)
		{
			e.PaintBackground(e.ClipBounds, IsSelected(e));
			var state = (e.Value as bool? ?? false) ? ButtonState.Checked : ButtonState.Normal;
			ControlPaint.DrawCheckBox(e.Graphics, CheckBoxBounds(e.CellBounds), enabled ? state : state | ButtonState.Inactive);
			e.Handled = true;
		}

		/// <summary>
		/// Paints the cell's text as a link.
		/// </summary>
		public void DrawHyperlinkCell(DataGridViewCellPaintingEventArgs e)
		{
			e.PaintBackground(e.ClipBounds, IsSelected(e));
			using (var linkFont = new Font(Font, FontStyle.Underline))
			{
				TextRenderer.DrawText(e.Graphics, e.FormattedValue?.ToString() ?? string.Empty, linkFont, e.CellBounds, Color.Blue, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			}
			e.Handled = true;
		}

		internal static Rectangle CheckBoxBounds(Rectangle cell)
		{
			return new Rectangle(cell.X + (cell.Width - 13) / 2, cell.Y + (cell.Height - 13) / 2, 13, 13);
		}

		private bool IsSelected(DataGridViewCellPaintingEventArgs e)
		{
			return (e.State & DataGridViewElementStates.Selected) != 0;
		}
	}
}
