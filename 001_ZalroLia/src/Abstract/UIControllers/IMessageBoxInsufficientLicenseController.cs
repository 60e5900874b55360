/*
 * Controls the insufficient-license message box. ShowModal takes the plan type, the license-limit
 * flag and an icon and returns a DialogResult, and the view can open sales contact or the web
 * customer console.
 */
using System;
using System.Windows.Forms;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace ZalroLia.Abstract.UIControllers
{
    public interface IMessageBoxInsufficientLicenseController : ICustomMessageBoxController<IMessageBoxInsufficientLicenseView>, IDisposable
    {
        DialogResult ShowModal(IWin32Window parent, AdPlanTypes subscriptionPlanType, bool enforceLicenseLimits, MessageBoxIcon icon);
        void OpenContactSales();
        void OpenWebCustomerConsole();
    }
}
