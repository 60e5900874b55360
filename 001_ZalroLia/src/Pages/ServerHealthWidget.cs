using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace ZalroLia.Pages
{
	/// <summary>
	/// One server's health: a coloured header with name and status, versions, the messages it
	/// reported (with dismiss links) and an action button.
	/// </summary>
	public class ServerHealthWidget : UserControl, IServerHealthWidgetView
	{
		private readonly IServerHealthWidgetController controller;
		private readonly Panel panelHeader = new Panel { Dock = DockStyle.Top, Height = 48, Padding = new Padding(6) };
		private readonly Label labelServerName = new Label { Dock = DockStyle.Top, Height = 18, ForeColor = Color.White, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
		private readonly Label labelServerStatus = new Label { Dock = DockStyle.Top, Height = 18, ForeColor = Color.White };
		private readonly FlowLayoutPanel flowBody = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Padding = new Padding(6) };
		private readonly Label labelOsVersionValue = new Label { AutoSize = true };
		private readonly Label labelGarsaviaVersionValue = new Label { AutoSize = true };
		private readonly FlowLayoutPanel flowMessages = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
		private readonly Button buttonWidgetAction = new Button { AutoSize = true, Visible = false };

		public ServerHealthWidget(IServerHealthWidgetController controller)
		{
			this.controller = controller;
			controller.ViewContext = this;
			AutoSize = true;
			// Wide enough for the status line with its heartbeat time.
			MinimumSize = new Size(420, 0);
			BorderStyle = BorderStyle.FixedSingle;
			// Top-docked controls added later dock first, so the name ends up above the status.
			panelHeader.Controls.Add(labelServerStatus);
			panelHeader.Controls.Add(labelServerName);
			flowBody.Controls.Add(new Label { AutoSize = true, Text = "Operating System:" });
			flowBody.Controls.Add(labelOsVersionValue);
			flowBody.Controls.Add(new Label { AutoSize = true, Text = "Garsavia for Active Directory Version:" });
			flowBody.Controls.Add(labelGarsaviaVersionValue);
			flowBody.Controls.Add(flowMessages);
			flowBody.Controls.Add(buttonWidgetAction);
			// The body is Fill and is added before the Top header, so it fills the area under the
			// header.
			Controls.Add(flowBody);
			Controls.Add(panelHeader);
			buttonWidgetAction.Click += (s, e) => ButtonWidgetActionClicked?.Invoke(this, EventArgs.Empty);
			controller.RefreshNeeded += Controller_RefreshNeeded;
			// Unhooking the event keeps the controller from holding a reference to the disposed
			// widget.
			Disposed += (s, e) => { controller.RefreshNeeded -= Controller_RefreshNeeded; controller.Dispose(); };
		}

		public event EventHandler<DismissHealthAlertEventArgs> DismissAlertClicked;
		public event EventHandler ButtonWidgetActionClicked;
		public event EventHandler RefreshNeeded;

		public ISystemHealthPageView PageViewContext { get; set; }
		public UserControl AsUserControl => this;
		/// <summary>
		/// Each read wraps the same label in a new abstraction.
		/// </summary>
		public IControl LabelServerName => new ControlAbstraction<Label>(labelServerName);
		public IControl LabelServerStatus => new ControlAbstraction<Label>(labelServerStatus);
		public IControl LabelOsVersionValue => new ControlAbstraction<Label>(labelOsVersionValue);
		public IControl LabelGarsaviaVersionValue => new ControlAbstraction<Label>(labelGarsaviaVersionValue);
		public IControl ButtonWidgetAction => new ControlAbstraction<Button>(buttonWidgetAction);

		public void Reload(GarsaviaAdServiceHealth serviceHealthData)
		{
			controller.Reload(serviceHealthData);
		}

		/// <summary>
		/// Each message's token becomes its link text; clicking the link dismisses or acts on the item.
		/// </summary>
		public void SetErrorMessages(IReadOnlyList<ErrorMessageData> errors)
		{
			flowMessages.Controls.Clear();
			foreach (var error in errors)
			{
				// Wraps 30 pixels inside the widget, never narrower than 200; for example, a width
				// of 420 gives 390.
				var message = new LinkLabel { AutoSize = true, MaximumSize = new Size(Math.Max(Width - 30, 200), 0) };
				// If the token is empty or absent from the template, the whole template is shown
				// as plain text with a zero-length link.
				var index = string.IsNullOrEmpty(error.Token) ? -1 : error.TemplateText.IndexOf(error.Token, StringComparison.Ordinal);
				if (index < 0)
				{
					message.Text = error.TemplateText;
					message.LinkArea = new LinkArea(0, 0);
				}
				else
				{
					// For example, the template "Disk low, {t} now" with token "{t}" and link text
					// "Clear" gives "Disk low, Clear now", with the link at index 10 and length 5.
					message.Text = error.TemplateText.Substring(0, index) + error.LinkText + error.TemplateText.Substring(index + error.Token.Length);
					// A null LinkText concatenates as empty, so its link length is 0.
					message.LinkArea = new LinkArea(index, (error.LinkText ?? string.Empty).Length);
					// Each message's handler captures its own error, because the foreach variable
					// is fresh on every iteration.
					message.LinkClicked += (s, e) => DismissAlertClicked?.Invoke(this, new DismissHealthAlertEventArgs(error.LinkTargetId, error.Data));
				}
				flowMessages.Controls.Add(message);
			}
		}

		public void SetHeaderColor(Color color)
		{
			panelHeader.BackColor = color;
		}

		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}

		public void Invoke(Action action)
		{
			this.DoInvoke(action);
		}

		private void Controller_RefreshNeeded(object sender, EventArgs e)
		{
			RefreshNeeded?.Invoke(this, EventArgs.Empty);
		}
	}
}
