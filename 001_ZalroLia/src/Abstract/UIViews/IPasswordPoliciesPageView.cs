/*
 * Describes the password policies page as typed properties for character, common-password, name
 * blocking, repeat, similarity and length rules, plus a minimum length control handle and tooltip
 * calls. It carries the same rule properties as IMonitoringPoliciesPageView, but without the
 * policy list, the entity tree or the monitoring settings.
 */
using System.Drawing;
using GarsaviaSharedCode.Models;

namespace ZalroLia.Abstract.UIViews
{
    public interface IPasswordPoliciesPageView:
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl NumericUpDownMinimumPasswordLength { get; }

        bool RequireOneLowercaseChar { get; set; }

        bool RequireOneUppercaseChar { get; set; }

        bool RequireOneNumber { get; set; }

        bool RequireOneSymbol { get; set; }

        bool RejectCommonPasswords { get; set; }

        bool FuzzyPasswordMatching { get; set; }

        bool RootPasswordDetection { get; set; }

        bool UserDisplayNameBlocking { get; set; }

        bool UserNameBlocking { get; set; }

        bool UserEmailBlocking { get; set; }

        bool RepeatingCharacterBlockingEnabled { get; set; }

        int RepeatingCharacterBlockingMaxAllowed { get; set; }

        bool EnablePasswordSimilarityBlocking { get; set; }

        int PasswordSimilarityMinimumRequiredDistance { get; set; }

        bool PasswordSimilarityNormalizePasswordFirst { get; set; }

        /// <summary>
        /// Each length limit pairs an enabled flag with an int value, so a number can be held while
        /// its limit is off. Only the minimum also has a control handle.
        /// </summary>
        bool MinimumPasswordLengthEnabled { get; set; }
        int MinimumPasswordLength { get; set; }


        bool MaximumPasswordLengthEnabled { get; set; }
        int MaximumPasswordLength { get; set; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        void FireValidationExecuted();

        void SetToolTipText(IControl control, string text);

        void ShowToolTip(IControl control, Point point, string text, int duration);

        void ClearToolTip();
    }
}
