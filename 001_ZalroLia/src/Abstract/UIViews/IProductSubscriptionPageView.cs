/*
 * Describes the product subscription page, where an API key is entered and licenses can be synced.
 * Most status and subscription details come as a panel handle paired with a label handle, so the
 * container and its text are reached separately; the last sync row has two labels.
 */
namespace ZalroLia.Abstract.UIViews
{
    public interface IProductSubscriptionPageView:
        IBaseDockablePageContent
    {
        IControl ButtonSave { get; }
        IControl ButtonRevert { get; }
        IControl ButtonSyncLicenses { get; }

        IControl TextBoxApiKey { get; }

        IControl PanelLicenseStatus { get; }
        IControl LabelLicenseStatus { get; }

        IControl PanelLicenseStatusDetail { get; }
        IControl LabelLicenseStatusDetail { get; }

        IControl PanelSubscriptionDetails { get; }

        IControl PanelSubscriptionPlanType { get; }
        IControl LabelSubscriptionPlanType { get; }

        IControl PanelSubscriptionLicensedUsers { get; }
        IControl LabelSubscriptionLicensedUsers { get; }

        IControl PanelSubscriptionAvailableLicenses { get; }
        IControl LabelSubscriptionAvailableLicenses { get; }

        IControl PanelSubscriptionLastSyncDetails { get; }
        IControl LabelSubscriptionLastSyncLicenseDate { get; }
        IControl LabelSubscriptionLastSyncLicenseDetails { get; }

        IControl PanelSubscriptionFullCredMonitoring { get; }
        IControl LabelSubscriptionFullCredMonitoring { get; }

        IControl PanelSubscriptionMutiPolicySupport { get; }
        IControl LabelSubscriptionMutiPolicySupport { get; }

        /// <summary>
        /// The validation timer is exposed only as a bool, so the controller switches it without
        /// holding the timer itself.
        /// </summary>
        bool ValidationTimerEnabled { get; set; }


        void FireValidationExecuted();
    }
}
