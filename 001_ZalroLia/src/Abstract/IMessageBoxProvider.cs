/*
 * Abstracts message boxes shown over an owner window: standard, scrolling, settings-update-failure
 * and license-limit variants.
 */
using System.Windows.Forms;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Abstract
{
    public interface IMessageBoxProvider
    {
		DialogResult Show(IWin32Window owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
		DialogResult ShowScrollingMessageOk(IWin32Window owner, string message, MessageBoxIcon icon);
		/// <summary>
		/// Unlike the other members it returns no DialogResult, so callers get nothing back from
		/// this dialog.
		/// </summary>
		void ShowCannotUpdateSettingsMessage(IWin32Window owner, string[] availableServers);
        DialogResult ShowInsufficientLicenseMessage(IWin32Window owner, AdPlanTypes subscriptionPlanType, bool enforceLicenseLimits, MessageBoxIcon icon);
    }
}
