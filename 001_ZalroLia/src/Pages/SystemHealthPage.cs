using System;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;

namespace ZalroLia.Pages
{
	/// <summary>
	/// Health of every server running the service: one widget per server, refreshed on a timer.
	/// </summary>
	public class SystemHealthPage : UserControl, ISystemHealthPageView
	{
		private readonly ISystemHealthPageController controller;
		private readonly Func<IServerHealthWidgetView> widgetFactory;
		private readonly FlowLayoutPanel flowServers = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Padding = new Padding(12) };
		private readonly Label labelNoHealthInfo = new Label { Dock = DockStyle.Top, Height = 40, Padding = new Padding(12), Visible = false, Text = "No server has reported its health yet." };
		/// <summary>
		/// 60000 ms is one minute; it runs only while the controller enables it.
		/// </summary>
		private readonly Timer timerRefresh = new Timer { Interval = 60000 };

		public SystemHealthPage(ISystemHealthPageController controller, Func<IServerHealthWidgetView> widgetFactory)
		{
			this.controller = controller;
			this.widgetFactory = widgetFactory;
			controller.ViewContext = this;
			Controls.Add(flowServers);
			Controls.Add(labelNoHealthInfo);
			timerRefresh.Tick += (s, e) => controller.Reload();
			// The first load waits for the handle, so results can be marshalled to the UI thread.
			HandleCreated += (s, e) => controller.Reload();
			// The timer is stopped first so that no reload fires while the widgets are being
			// disposed.
			Disposed += (s, e) => { timerRefresh.Dispose(); ClearServers(); controller.Dispose(); };
		}

		public UserControl AsUserControl => this;
		public IControl LabelNoHealthInfo => new ControlAbstraction<Label>(labelNoHealthInfo);
		public bool AutoRefreshTimerEnabled { get { return timerRefresh.Enabled; } set { timerRefresh.Enabled = value; } }

		public IServerHealthWidgetView AddServer()
		{
			var widget = widgetFactory();
			widget.PageViewContext = this;
			// Leaves 40 pixels of the client width for padding and the scroll bar, never going
			// below 400.
			widget.Width = Math.Max(flowServers.ClientSize.Width - 40, 400);
			// A refresh from any one widget reloads the whole page.
			widget.RefreshNeeded += (s, e) => controller.Reload();
			flowServers.Controls.Add(widget.AsUserControl);
			return widget;
		}

		public void ClearServers()
		{
			// Disposing a child removes it from Controls, so index 0 is taken until the collection
			// is empty; a foreach would fail on the changing collection.
			while (flowServers.Controls.Count > 0)
			{
				flowServers.Controls[0].Dispose();
			}
		}

		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}

		public void Invoke(Action action)
		{
			this.DoInvoke(action);
		}
	}
}
