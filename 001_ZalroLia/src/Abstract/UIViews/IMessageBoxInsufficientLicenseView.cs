/*
 * Extends the custom message box with a ShowModal overload that takes the AdPlanTypes plan,
 * whether license limits are enforced and a MessageBoxIcon. It also adds a header label handle and
 * a switch for the enterprise message. The base ShowModal(parent) stays available.
 */
using GarsaviaSharedCode.Models.GarsaviaApi;
using System.Windows.Forms;

namespace ZalroLia.Abstract.UIViews
{
    public interface IMessageBoxInsufficientLicenseView:
        ICustomMessageBoxView
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl LabelInsufficientLicenseHeader { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        DialogResult ShowModal(IWin32Window parent, AdPlanTypes subscriptionPlanType, bool enforceLicenseLimits, MessageBoxIcon icon);

        void SetShowEnterpriseMessage(bool showEnterpriseMessage);

    }
}
