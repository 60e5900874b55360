/*
 * Describes the admin notification settings page as a dockable page. A controller reaches the
 * email, summary and validation controls through IControl handles, exchanges the summary switch,
 * its JobSchedule and a timezone string as plain values, and places validation tooltips by control
 * and Point.
 */
using System;
using System.Drawing;
using GarsaviaSharedCode.Models;

namespace ZalroLia.Abstract.UIViews
{
    public interface IAdminNotificationSettingsPageView :
        IBaseDockablePageContent
    {
        event EventHandler ValidationExecuted;

        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl TextBoxNotificationEmailAddresses { get; }

        IControl LabelValidating { get; }

        IControl CheckBoxPeriodicSummary { get; }

        IControl ComboBoxPeriodicSummaryPeriod { get; }

        bool ValidationTimerEnabled { get; set; }

        bool PeriodicSummaryEmailEnabled { get; set; }

        JobSchedule PeriodicSummaryEmailPeriod { get; set; }

        string Timezone { get; set; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void ClearToolTip();

        void SetValidationToolTipText(IControl control, string text);

        void ShowValidationToolTip(IControl control, Point point, int duration, string text);

        /// <summary>
        /// Both the ValidationExecuted event and this method are public on the interface, so any
        /// holder of the view can signal that validation ran, not only the view itself.
        /// </summary>
        void FireValidationExecuted();
    }
}
