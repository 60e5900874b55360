using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Dialogs
{
	/// <summary>
	/// Tells the user that the subscription does not cover all users, with links to sales and the
	/// web console.
	/// </summary>
	public class MessageBoxInsufficientLicense : Form, IMessageBoxInsufficientLicenseView
	{
		private readonly IMessageBoxInsufficientLicenseController controller;
		private readonly PictureBox pictureBoxIcon = new PictureBox { Location = new Point(12, 12), Size = new Size(32, 32) };
		private readonly Label labelHeader = new Label { Location = new Point(56, 12), Size = new Size(380, 60), Text = "Your subscription does not have enough licenses for the users under monitoring policies." };
		private readonly Label labelEnterprise = new Label { Location = new Point(56, 76), Size = new Size(380, 36), Text = "Please contact sales to add licenses to your subscription." };
		private readonly LinkLabel linkContactSales = new LinkLabel { Location = new Point(56, 116), AutoSize = true, Text = "Contact Sales" };
		private readonly LinkLabel linkWebConsole = new LinkLabel { Location = new Point(200, 116), AutoSize = true, Text = "Open the Web Console" };
		private readonly Button buttonOk = new Button { Location = new Point(361, 146), Text = "OK" };

		public MessageBoxInsufficientLicense(IMessageBoxInsufficientLicenseController controller)
		{
			this.controller = controller;
			controller.ViewContext = this;
			ClientSize = new Size(448, 180);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			Controls.AddRange(new Control[] { pictureBoxIcon, labelHeader, labelEnterprise, linkContactSales, linkWebConsole, buttonOk });
			linkContactSales.LinkClicked += (s, e) => controller.OpenContactSales();
			linkWebConsole.LinkClicked += (s, e) => controller.OpenWebCustomerConsole();
			buttonOk.Click += (s, e) => controller.CloseModal(1);
			FormClosed += (s, e) => controller.Dispose();
		}

		public IControl LabelInsufficientLicenseHeader => new ControlAbstraction<Label>(labelHeader);

		public DialogResult ShowModal(IWin32Window parent, AdPlanTypes subscriptionPlanType, bool enforceLicenseLimits, MessageBoxIcon icon)
		{
			return controller.ShowModal(parent, subscriptionPlanType, enforceLicenseLimits, icon);
		}

		public DialogResult ShowModal(IWin32Window parent)
		{
			return ShowDialog(parent);
		}

		public void SetShowEnterpriseMessage(bool showEnterpriseMessage)
		{
			labelEnterprise.Visible = showEnterpriseMessage;
		}

		public void SetIcon(Icon systemIcon)
		{
			pictureBoxIcon.Image = systemIcon.ToBitmap();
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
