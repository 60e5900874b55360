/*
 * Describes the dashboard page as IControl handles grouped by area. Besides license and monitoring
 * status, the NIST, compromised passwords, out-of-policy passwords and compromised credentials
 * areas each have a status bar, header and body, and the last three also have a see-more link.
 * Apart from the handles, the only plain values are the see-more link target string and the
 * refresh timer switch.
 */
namespace ZalroLia.Abstract.UIViews
{
    public interface IDashboardPageView:
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl LinkLabelEnterProductKey { get; }

        IControl LinkLabelSeeMore { get; }
        /// <summary>
        /// The target is a settable string kept apart from the LinkLabelSeeMore handle, so the
        /// controller sets it without going through the control.
        /// </summary>
        string LinkLabelSeeMoreTarget { get; set; }

        IControl LinkLabelClickToSetup { get; }

        IControl PanelLicenseStatus { get; }

        IControl PanelMonitoringStatus { get; }

        IControl LabelLicenseStatus { get; }

        IControl LabelLicenseStatusDetails { get; }

        IControl LabelLicenseAvailableCount { get; }

        IControl LabelMonitoringStatus { get; }

        IControl LabelMonitoringStatusDetails { get; }

        IControl LinkLabelDownloadNewVersion { get; }


        // NIST

        IControl PanelNistStatus { get; }

        IControl PanelNistStatusBar { get; }

        IControl LabelNistStatusHeader { get; }

        IControl RichTextBoxNistStatusBody { get; }


        // COMPROMISED PASSWORDS

        IControl PanelCompromisedPasswordsStatusBar { get; }

        IControl LabelCompromisedPasswordsStatusHeader { get; }

        IControl LabelCompromisedPasswordsStatusBody { get; }

        IControl LinkLabelCompromisedPasswordsStatusSeeMore { get; }


        // OUT OF POLICY PASSWORDS

        IControl PanelOutOfPolicyPasswordsStatusBar { get; }

        IControl LabelOutOfPolicyPasswordsStatusHeader { get; }

        IControl LabelOutOfPolicyPasswordsStatusBody { get; }

        IControl LinkLabelOutOfPolicyPasswordsStatusSeeMore { get; }


        // COMPROMISED CREDENTIALS

        IControl PanelCompromisedCredentials { get; }

        IControl PanelCompromisedCredentialsStatusBar { get; }

        IControl LabelCompromisedCredentialsStatusHeader { get; }

        IControl LabelCompromisedCredentialsStatusBody { get; }

        IControl LinkLabelCompromisedCredentialsStatusSeeMore { get; }


        IControl LabelCurrentSubscriptionPlanName { get; }


        /// <summary>
        /// The timer is exposed only as a bool, so the controller switches it on and off without
        /// holding the timer object.
        /// </summary>
        bool TimerRefreshEnabled { get; set; }


        /// <summary>
        /// Two message labels sit beside one insufficient-license panel, and each has its own
        /// handle, so they can be shown or hidden independently.
        /// </summary>
        IControl LabelInsufficientLicenseMessageEnterprise { get; }

        IControl LabelInsufficientLicenseMessageECommerce { get; }

        IControl PanelInsufficientLicenseCount { get; }

        IControl LabelNotAllUsersProtected { get; }
    }
}
