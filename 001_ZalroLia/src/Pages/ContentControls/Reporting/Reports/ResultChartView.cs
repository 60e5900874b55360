using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers.Reporting.Reports;
using ZalroLia.Abstract.UIViews.Reporting.Reports;
using ZalroLia.Concrete;
using ZalroLia.Models.Reporting;

namespace ZalroLia.Pages.ContentControls.Reporting.Reports
{
	/// <summary>
	/// The monthly password checks as stacked columns: checks without a match, and matches on top.
	/// Pointing at a month shows its breakdown.
	/// </summary>
	public class ResultChartView : UserControl, IResultChartView
	{
		/// <summary>
		/// Used for both the legend swatches and the stacked columns, so the two always match.
		/// </summary>
		private static readonly Color CallsColor = Color.SteelBlue;
		private static readonly Color MatchesColor = Color.Firebrick;

		private readonly IResultChartViewController controller;
		private readonly Panel chart = new Panel { Dock = DockStyle.Fill, BackColor = Color.White, Visible = false };
		private readonly Label labelMessage = new Label { Dock = DockStyle.Top, Height = 40, TextAlign = ContentAlignment.MiddleCenter };
		private readonly ToolTip toolTip = new ToolTip { AutoPopDelay = 30000 };
		private ResultChartDataLastNMonths data = new ResultChartDataLastNMonths();
		private int hintIndex = -1;

		public ResultChartView(IResultChartViewController controller)
		{
			this.controller = controller;
			Controls.Add(chart);
			Controls.Add(labelMessage);
			chart.Paint += (s, e) => Draw(e.Graphics);
			chart.Resize += (s, e) => chart.Invalidate();
			chart.MouseMove += (s, e) => ShowHint(e.Location);
			ChartResults = new ControlAbstraction<Panel>(chart);
			LabelMessage = new ControlAbstraction<Label>(labelMessage);
			// The tooltip and the controller are disposed together with the view.
			Disposed += (s, e) => { toolTip.Dispose(); controller.Dispose(); };
			// Handed to the controller only after ChartResults and LabelMessage have been set.
			controller.ViewContext = this;
		}

		public UserControl AsUserControl => this;
		public IControl ChartResults { get; }
		public IControl LabelMessage { get; }

		public string GetReportDescription(ConsoleReportType reportType) => ReportDescriptions.For(reportType);

		public void LoadReport(ConsoleReportType reportType) => controller.Reload(reportType);

		public void RenderChartData(ResultChartDataLastNMonths data)
		{
			this.data = data;
			chart.Invalidate();
		}

		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}

		public void Invoke(Action action)
		{
			this.DoInvoke(action);
		}

		/// <summary>
		/// This leaves 60 px on the left for the axis labels, 40 px on top for the legend, 30 px on
		/// the right and 50 px below for the month names. Each side is kept at 10 px or more, so a
		/// tiny panel still gives a usable rectangle.
		/// </summary>
		private Rectangle PlotArea => new Rectangle(60, 40, Math.Max(chart.Width - 90, 10), Math.Max(chart.Height - 90, 10));

		private void Draw(Graphics g)
		{
			var area = PlotArea;
			var points = data.DataPoints;
			// The tallest column is checks plus matches, summed as long so that two large ints
			// cannot overflow. It is at least 1, so an empty or all-zero series never divides by
			// zero.
			long max = Math.Max(1, points.Select(x => (long)x.PasswordApiCalls + x.PasswordApiMatches).DefaultIfEmpty(0).Max());
			g.DrawLine(Pens.Gray, area.Left, area.Bottom, area.Right, area.Bottom);
			g.DrawLine(Pens.Gray, area.Left, area.Top, area.Left, area.Bottom);
			g.DrawString(max.ToString("N0"), Font, Brushes.Black, 4, area.Top - 6);
			g.DrawString("0", Font, Brushes.Black, 40, area.Bottom - 6);
			using (var calls = new SolidBrush(CallsColor))
			using (var matches = new SolidBrush(MatchesColor))
			{
				g.FillRectangle(calls, area.Left, 12, 12, 12);
				g.DrawString("Checks", Font, Brushes.Black, area.Left + 16, 10);
				g.FillRectangle(matches, area.Left + 90, 12, 12, 12);
				g.DrawString("Matches", Font, Brushes.Black, area.Left + 106, 10);
				for (int i = 0; i < points.Count; i++)
				{
					var slot = Slot(i, points.Count);
					// Heights scale against max in long arithmetic. With a 200 px plot, a max of
					// 1,000 and 250 checks, the column is 50 px.
					int callsHeight = (int)(area.Height * (long)points[i].PasswordApiCalls / max);
					int matchesHeight = (int)(area.Height * (long)points[i].PasswordApiMatches / max);
					g.FillRectangle(calls, slot.Left, area.Bottom - callsHeight, slot.Width, callsHeight);
					// Matches sit on top of the checks column, so both heights must use the same
					// max.
					g.FillRectangle(matches, slot.Left, area.Bottom - callsHeight - matchesHeight, slot.Width, matchesHeight);
					g.DrawString(points[i].Date.ToString("MMM yyyy"), Font, Brushes.Black, slot.Left, area.Bottom + 6);
				}
			}
			if (points.Count == 0)
				g.DrawString("No data for the last six months.", Font, Brushes.Gray, area.Left + 10, area.Top + 10);
		}

		private Rectangle Slot(int index, int count)
		{
			var area = PlotArea;
			// Each month gets an equal share of the width, and its column fills the middle half.
			// For example, 400 px over 4 months gives 100 px slots with 50 px columns starting 25
			// px in.
			int width = area.Width / Math.Max(count, 1);
			return new Rectangle(area.Left + index * width + width / 4, area.Top, width / 2, area.Height);
		}

		private void ShowHint(Point location)
		{
			// This is the month under the pointer, or -1 between columns. It uses the same Slot as
			// Draw, so hints line up with the columns.
			int index = Enumerable.Range(0, data.DataPoints.Count).Where(i => Slot(i, data.DataPoints.Count).Contains(location)).DefaultIfEmpty(-1).First();
			// The tooltip is not shown again on every mouse move while the pointer stays over the
			// same column.
			if (index == hintIndex)
				return;
			hintIndex = index;
			if (index < 0)
				toolTip.Hide(chart);
			else
				toolTip.Show(data.DataPoints[index].HintText, chart, location.X + 12, location.Y + 12);
		}
	}
}
