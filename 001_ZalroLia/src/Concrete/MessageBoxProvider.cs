using System;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Shows the console's message boxes. The two custom boxes are made on demand, because their
	/// controllers need this provider themselves.
	/// </summary>
	public class MessageBoxProvider : IMessageBoxProvider
	{
		private readonly Func<IMessageBoxWithScrollingAreaView> scrollingMessageBoxFactory;
		private readonly Func<IMessageBoxInsufficientLicenseView> insufficientLicenseMessageBoxFactory;

		public MessageBoxProvider(Func<IMessageBoxWithScrollingAreaView> scrollingMessageBoxFactory, Func<IMessageBoxInsufficientLicenseView> insufficientLicenseMessageBoxFactory)
		{
			this.scrollingMessageBoxFactory = scrollingMessageBoxFactory;
			this.insufficientLicenseMessageBoxFactory = insufficientLicenseMessageBoxFactory;
		}

		public DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(owner, message, caption, buttons, icon);
		}

		public DialogResult ShowScrollingMessageOk(IWin32Window owner, string message, MessageBoxIcon icon)
		{
			using (var view = scrollingMessageBoxFactory())
			{
				return view.ShowModalOk(owner, message, icon);
			}
		}

		public void ShowCannotUpdateSettingsMessage(IWin32Window owner, string[] availableServers)
		{
			var message = "The settings cannot be saved from this console, because a newer version of Garsavia for Active Directory is installed on other servers in the domain. Use the console on one of these servers:"
				+ Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, availableServers);
			ShowScrollingMessageOk(owner, message, MessageBoxIcon.Warning);
		}

		public DialogResult ShowInsufficientLicenseMessage(IWin32Window owner, AdPlanTypes subscriptionPlanType, bool enforceLicenseLimits, MessageBoxIcon icon)
		{
			using (var view = insufficientLicenseMessageBoxFactory())
			{
				return view.ShowModal(owner, subscriptionPlanType, enforceLicenseLimits, icon);
			}
		}
	}
}
