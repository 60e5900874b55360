using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;

namespace ZalroLia
{
	/// <summary>
	/// The console window: a header with the version, the menu tree on the left and the current
	/// page on the right. The controller picks the page for each menu node.
	/// </summary>
	public class MainForm : Form, IMainFormView
	{
		private readonly IMainFormController controller;
		private readonly Panel panelHeader = new Panel { Dock = DockStyle.Top, Height = 40, BackColor = Color.FromArgb(32, 48, 72) };
		private readonly Label labelVersion = new Label { AutoSize = true, ForeColor = Color.White, Anchor = AnchorStyles.Top | AnchorStyles.Right };
		private readonly TreeView treeMenu = new TreeView { Dock = DockStyle.Left, Width = 210, HideSelection = false, FullRowSelect = true, ShowLines = false, DrawMode = TreeViewDrawMode.OwnerDrawText };
		private readonly Panel panelContent = new Panel { Dock = DockStyle.Fill };

		public MainForm(IMainFormController controller, ISecurityProblemHandler securityProblemHandler)
		{
			this.controller = controller;
			controller.ViewContext = this;
			securityProblemHandler.MainFormView = this;

			Text = "Garsavia for Active Directory";
			ClientSize = new Size(1047, 700);
			StartPosition = FormStartPosition.CenterScreen;
			panelHeader.Controls.Add(new Label { AutoSize = true, ForeColor = Color.White, Font = new Font(SystemFonts.DefaultFont.FontFamily, 12f, FontStyle.Bold), Location = new Point(10, 10), Text = "Garsavia for Active Directory" });
			panelHeader.Controls.Add(labelVersion);

			var root = treeMenu.Nodes.Add("noderoot", "Dashboard");
			root.Nodes.Add("nodeSystemHealth", "System Health");
			root.Nodes.Add("nodeMonitoringPolicies", "Monitoring Policies");
			root.Nodes.Add("nodeSettings", "General Settings");
			root.Nodes.Add("nodeReporting", "Reporting");
			root.Nodes.Add("nodeProductSubscription", "Product Subscription");
			root.Nodes.Add("nodeTest", "Testing");
			root.Nodes.Add("nodeHelp", "Help");
			root.Nodes.Add("nodeSupport", "Support");

			Controls.Add(panelContent);
			Controls.Add(treeMenu);
			Controls.Add(panelHeader);

			treeMenu.DrawNode += TreeMenu_DrawNode;
			treeMenu.BeforeSelect += (s, e) => e.Cancel = !controller.MenuNodeBeforeChange(e.Node.Name);
			treeMenu.AfterSelect += (s, e) => controller.MenuNodeAfterChange(e.Node.Name);
			Shown += (s, e) => controller.Shown();
			FormClosing += (s, e) => e.Cancel = controller.NotifyFormClosing();
			FormClosed += (s, e) => controller.Dispose();
		}

		public IControl LabelVersion => new ControlAbstraction<Label>(labelVersion);
		public IControl PanelHeader => new ControlAbstraction<Panel>(panelHeader);
		public IControl PanelContent => new ControlAbstraction<Panel>(panelContent);

		public void ExpandMenuFull()
		{
			treeMenu.ExpandAll();
		}

		/// <summary>
		/// Node names are matched without regard to case.
		/// </summary>
		public void SetSelectedMenuNodeByName(string name)
		{
			var nodes = treeMenu.Nodes.Find(name, true);
			if (nodes.Length > 0)
			{
				treeMenu.SelectedNode = nodes[0];
			}
		}

		public void RedrawNavBar()
		{
			treeMenu.Invalidate();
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
		/// Draws the node text, and beside System Health a red badge with the count of open alerts.
		/// </summary>
		private void TreeMenu_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			// Every node is drawn here: Mono's default drawing loses the selected node's text when the
			// tree has no focus.
			if (e.Bounds.IsEmpty)
			{
				return;
			}
			var selected = (e.State & TreeNodeStates.Selected) != 0;
			e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, e.Bounds);
			TextRenderer.DrawText(e.Graphics, e.Node.Text, treeMenu.Font, e.Bounds.Location, selected ? SystemColors.HighlightText : SystemColors.WindowText);
			var alertCount = e.Node.Name == "nodeSystemHealth" ? controller.AlertCount : 0;
			if (alertCount <= 0)
			{
				return;
			}
			var textWidth = TextRenderer.MeasureText(e.Node.Text, treeMenu.Font).Width;
			var badge = new Rectangle(e.Bounds.X + textWidth + 6, e.Bounds.Y + 1, Math.Max(e.Bounds.Height - 2, 14), Math.Max(e.Bounds.Height - 2, 14));
			e.Graphics.FillEllipse(Brushes.Red, badge);
			TextRenderer.DrawText(e.Graphics, alertCount.ToString(), treeMenu.Font, badge, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
