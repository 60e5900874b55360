/*
 * Exposes a password policy editor as typed properties that read and write the checkbox and
 * spinner controls directly, so the controls themselves hold all of the state. Every user edit
 * raises SettingChanged with the edited child control as sender. Length and character-class edits
 * also raise PasswordComplexitySettingChanged. The constructor registers a help tooltip for each
 * question-mark icon. On Load the tooltips are initialized, and after that the dependent controls
 * are enabled or disabled to match their checkboxes. Disposal tears the tooltips down again.
 */
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Concrete;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
    public partial class PasswordPolicySettings : UserControl
    {
        #region Tooltip related

        /// <summary>
        /// Tooltip texts for the help icons. Each one is paired with an icon and a title in the
        /// constructor.
        /// </summary>
        private const string ToolTipTextRejectCommonPassword =
            "Garsavia's database contains two types of passwords: " +
            "those that have been exposed in data breaches and " +
            "those that have been recovered in the dictionaries that hackers use to crack passwords. " +
            "By enabling this option, you are expanding the list of passwords we will check against to include the latter. " +
            "This setting is recommended as it will catch weak passwords which may not necessarily have been exposed in a breach yet.";

        private const string ToolTipTextUseFuzzyLogic =
            "Fuzzy password matching will ignore case and perform common leet speak substitutions as part of the password screening process. " +
            "For example, if Garsavia's DB contained the password \"georgie\", but not the password \"g30RGi3\", this password would still be matched if fuzzy matching is enabled. " +
            "This setting is recommended.";

        private const string ToolTipTextRootPasswordDetection =
            "Users will often add numbers and/or symbols to the beginning or end of their password in an attempt to reuse the same root password.  " +
            "For example, a user might change their password from \"Password123!\" to \"Password124!\".  " +
            "In cases where the original password was compromised for that user, it can be trivial for hackers to ascertain and guess the pattern being used.  " +
            "Enable this option to screen for such root passwords by first dropping any leading or trailing numbers or symbols.";

        private const string ToolTipTextUserDisplayNameBlocking =
            "When enabled, users will not be able to use their first or last name as any part of their password. " +
            "If fuzzy password matching is enabled, variants of the first and last names using leet speek substitutions " +
            "(e.g. 1 for i, 0 for o, 4 for a, etc.) will also be blocked.";

        private const string ToolTipTextUserNameBlocking =
            "When enabled, users will not be able to use their login username as any part of their password. " +
            "If fuzzy password matching is enabled, variants of the password using leet speek substitutions will also be blocked.";

        private const string ToolTipTextUserEmailBlocking =
            "When enabled, users will not be able to use their email address in Active Directory as any part of their password. " +
            " If fuzzy password matching is enabled, variants of the password using leet speek substitutions will also be blocked.";

        private const string ToolTipTextRepeatingCharacterBlocking =
            "When enabled, users will not be able to choose a password containing a character which " +
            "repeats consecutively more than the selected number of times.";

        private const string TooltipTextPasswordSimilarity =
            "Password Similarity Blocking blocks users from choosing a new password which is too similar to their current one. " +
            "You can define the minimum number of differences required between the new and current password using the Minimum Required Distance setting. " +
            "This distance is defined as the number of character additions, substitutions or deletions required to make the two passwords identical. " +
            "For example, if the original password was \"Flatirons2018!\" and the new password was \"Flatirons!2019$\", the distance would be 3.";


        private const string TooltipTextMinRequiredDistance =
            "This is the minimum number of differences between the current and new passwords which is acceptable. " +
            "A difference is calculated using the Damerau–Levenshtein algorithm, and includes any character added, deleted, replaced or transposed with an adjacent character. " +
            "For instance, the two passwords 'password' and 'apswoort' have 4 differences, one for transposing 'pa' at the beginning, " +
            "one for dropping the 's', one for adding the 'o' and one for replacing 'd' with 't'. " +
            "Case changes are only considered differences if the Normalize Password First option is disabled.";

        private const string TooltipTextNormalizeFirst =
            "When enabled, passwords will be normalized prior to checking similarity.  " +
            "Normalization involves lower casing the password and then performing common leet speak substitutions (o for 0, l for 1, e for 3, a for 4, etc.). " +
            "As an example, without normalization, the two passwords 'georgie' and 'G30rg13' would have 5 differences. " +
            "After normalization, the passwords would be considered identical.";

        private const string TooltipTextEnforceMinimumPasswordLength =
            "Enabling this setting may conflict with Active Directory's built-in minimum length requirements.  " +
            "We recommend disabling that policy in Active Directory if you wish to use Garsavia's settings instead.";

        private const string TooltipTextEnforceMaximumPasswordLength =
            "Enabling this setting may conflict with Active Directory's built-in minimum length requirements. " +
            "We recommend disabling that setting in Active Directory and using Garsavia’s minimum and maximum length settings instead.";

        /// <summary>
        /// Shared by all four character-class icons: symbol, uppercase, lowercase and number.
        /// </summary>
        private const string TooltipTextEnforcePasswordComplexity =
            "Enabling this setting may conflict with Active Directory's built-in password complexity requirements.  " +
            "We recommend disabling that policy in Active Directory if you wish to use Garsavia's settings instead.";

        /// <summary>
        /// Created and filled in the constructor. It is attached to this control in the Load
        /// handler and released in the Disposed handler, so registrations happen before attachment.
        /// </summary>
        private readonly ITooltipManager tooltipManager;

        #endregion

        #region Events

        /// <summary>
        /// Raised for every user-visible setting edit. The sender is the child control that
        /// changed, not this control.
        /// </summary>
        public event System.EventHandler SettingChanged;

        /// <summary>
        /// Raised only by the overview link, with this control as sender and empty args.
        /// </summary>
        public event System.EventHandler OpenWebHelp;

        /// <summary>
        /// Raised when any min/max length checkbox or character-class checkbox toggles, always with
        /// this control as sender. The spinners' value changes do not raise it.
        /// </summary>
        public event System.EventHandler PasswordComplexitySettingChanged;

        #endregion

        #region Public properties

        /// <summary>
        /// Gives callers the minimum-length spinner wrapped as an IControl. It is assigned in the
        /// constructor after InitializeComponent, because the spinner field is null before that.
        /// </summary>
        public IControl NumericUpDownMinimumPasswordLength { get; }

        /// <summary>
        /// Like the other bool properties, this passes straight through to a checkbox. Assigning a
        /// value different from the current one raises CheckedChanged, so loading saved settings
        /// through these setters also fires SettingChanged and any complexity event.
        /// </summary>
        public bool RequireOneLowercaseChar
        {
            get => checkBoxRequireOneLowercaseChar.Checked;
            set => checkBoxRequireOneLowercaseChar.Checked = value;
        }

        public bool RequireOneUppercaseChar
        {
            get => checkBoxRequireOneUppercaseChar.Checked;
            set => checkBoxRequireOneUppercaseChar.Checked = value;
        }

        public bool RequireOneNumber
        {
            get => checkBoxRequireNumber.Checked;
            set => checkBoxRequireNumber.Checked = value;
        }

        public bool RequireOneSymbol
        {
            get => checkBoxRequireSymbol.Checked;
            set => checkBoxRequireSymbol.Checked = value;
        }

        public bool RejectCommonPasswords
        {
            get => checkBoxRejectCommonPasswords.Checked;
            set => checkBoxRejectCommonPasswords.Checked = value;
        }

        public bool FuzzyPasswordMatching
        {
            get => checkBoxFuzzyPasswordMatching.Checked;
            set => checkBoxFuzzyPasswordMatching.Checked = value;
        }

        public bool UserDisplayNameBlocking
        {
            get => checkBoxUserDisplayNameBlocking.Checked;
            set => checkBoxUserDisplayNameBlocking.Checked = value;
        }

        public bool UserNameBlocking
        {
            get => checkBoxUserNameBlocking.Checked;
            set => checkBoxUserNameBlocking.Checked = value;
        }

        public bool UserEmailBlocking
        {
            get => checkBoxUserEmailBlocking.Checked;
            set => checkBoxUserEmailBlocking.Checked = value;
        }

        public bool RootPasswordDetection
        {
            get => checkBoxRootPasswordDetect.Checked;
            set => checkBoxRootPasswordDetect.Checked = value;
        }

        /// <summary>
        /// Unlike the other flags, this setter also enables or disables the count spinner itself.
        /// </summary>
        public bool RepeatingCharacterBlockingEnabled
        {
            get => checkBoxRepeatCharacterBlockingEnabled.Checked;
            set
            {
                // Assigning the value the checkbox already has raises no CheckedChanged. The next
                // line keeps the spinner in step in that case too.
                checkBoxRepeatCharacterBlockingEnabled.Checked = value;
                numericUpDownRepeatingCharacterCount.Enabled = value;
            }
        }

        public int RepeatingCharacterBlockingMaxAllowed
        {
            // The spinner has no decimal places, so the conversion only turns a whole decimal into
            // an int.
            get => System.Convert.ToInt32(numericUpDownRepeatingCharacterCount.Value);
            // The value must lie between the spinner's minimum of 2 and its default maximum of
            // 100, or the NumericUpDown setter throws.
            set => numericUpDownRepeatingCharacterCount.Value = value;
        }

        public bool MinimumPasswordLengthEnabled
        {
            get => checkBoxMinPasswordLength.Checked;
            set => checkBoxMinPasswordLength.Checked = value;
        }

        public int MinimumPasswordLength
        {
            get => System.Convert.ToInt32(numericUpDownMinimumPasswordLength.Value);
            // The sanitized value must fall within the spinner's range of 1 to 256, or the setter
            // throws. If the value changes, ValueChanged runs the reconciliation that keeps the
            // minimum below the maximum.
            set => numericUpDownMinimumPasswordLength.Value = GarsaviaSharedCode.Utilities.SanitizePasswordLength(value);
        }

        public bool MaximumPasswordLengthEnabled
        {
            get => checkBoxMaxPasswordLength.Checked;
            set => checkBoxMaxPasswordLength.Checked = value;
        }

        public int MaximumPasswordLength
        {
            get => System.Convert.ToInt32(numericUpDownMaximumPasswordLength.Value);
            // Changing the maximum does not run the min/max reconciliation. Only edits to the
            // minimum check the pair.
            set => numericUpDownMaximumPasswordLength.Value = GarsaviaSharedCode.Utilities.SanitizePasswordLength(value);
        }

        public bool EnablePasswordSimilarityBlocking
        {
            get => checkBoxEnablePasswordSimilarityBlocking.Checked;
            set => checkBoxEnablePasswordSimilarityBlocking.Checked = value;
        }

        public int MinimumRequiredDistance
        {
            get => System.Convert.ToInt32(numericUpDownMinRequiredDistance.Value);
            // Clamps the value into the spinner's range of 1 to 8 so the setter cannot throw. For
            // example, 0 becomes 1 and 12 becomes 8.
            set => numericUpDownMinRequiredDistance.Value = System.Math.Min(8, System.Math.Max(1, value));
        }

        public bool NormalizePasswordFirst
        {
            get => checkBoxNormalizeFirst.Checked;
            set  => checkBoxNormalizeFirst.Checked = value;
        }

        #endregion
        
        #region Public methods

        /// <summary>
        /// InitializeComponent must run first, since every control field used below is created
        /// there.
        /// </summary>
        public PasswordPolicySettings()
        {
            InitializeComponent();

            // Wraps the minimum-length spinner so callers can reach it without depending on
            // NumericUpDown directly.
            NumericUpDownMinimumPasswordLength =
                new ControlAbstraction<NumericUpDown>(numericUpDownMinimumPasswordLength);

            tooltipManager = new TooltipManager();
            tooltipManager.RegisterTooltip(pictureBoxRejectPasswordHelp, "Reject Common Passwords",
                ToolTipIcon.Info, ToolTipTextRejectCommonPassword,
                true);
            tooltipManager.RegisterTooltip(pictureBoxUseFuzzyLogicHelp, "Fuzzy Password Matching",
                ToolTipIcon.Info, ToolTipTextUseFuzzyLogic, true);
            tooltipManager.RegisterTooltip(pictureBoxUserDisplayNameBlockingHelp, "User Name Blocking",
                ToolTipIcon.Info, ToolTipTextUserDisplayNameBlocking,
                true);
            tooltipManager.RegisterTooltip(pictureBoxUserNameBlockingHelp, "User Login Name Blocking",
                ToolTipIcon.Info, ToolTipTextUserNameBlocking,
                true);
            tooltipManager.RegisterTooltip(pictureBoxUserEmailBlockingHelp, "User Email Address Blocking",
                ToolTipIcon.Info, ToolTipTextUserEmailBlocking,
                true);

            tooltipManager.RegisterTooltip(pictureBoxRootPasswordDetectHelp, "Screen Root Passwords", ToolTipIcon.Info,
                ToolTipTextRootPasswordDetection,
                true);

            tooltipManager.RegisterTooltip(pictureBoxRepeatingCharacterBlockingHelp, "Repeat Character Blocking",
                ToolTipIcon.Info, ToolTipTextRepeatingCharacterBlocking,
                true);

            tooltipManager.RegisterTooltip(pictureBoxPasswordSimilarityHelp, "Password Similarity Blocking",
                ToolTipIcon.Info, TooltipTextPasswordSimilarity, true);
            tooltipManager.RegisterTooltip(pictureBoxMinRequiredDistanceHelp, "Minimum Required Distance",
                ToolTipIcon.Info, TooltipTextMinRequiredDistance, true);
            tooltipManager.RegisterTooltip(pictureBoxNormailzeFirstHelp, "Normalize Password First",
                ToolTipIcon.Info, TooltipTextNormalizeFirst, true);

            tooltipManager.RegisterTooltip(pictureBoxMinPasswordLengthHelp, "Enforce Minimum Password Length",
                ToolTipIcon.Info, TooltipTextEnforceMinimumPasswordLength, true);
            tooltipManager.RegisterTooltip(pictureBoxMaxPasswordLengthHelp, "Enforce Maximum Password Length",
                ToolTipIcon.Info, TooltipTextEnforceMaximumPasswordLength, true);
            tooltipManager.RegisterTooltip(pictureBoxSymbolsHelp, "Require Symbol", ToolTipIcon.Info,
                TooltipTextEnforcePasswordComplexity, true);
            tooltipManager.RegisterTooltip(pictureBoxUppercaseHelp, "Require Uppercase", ToolTipIcon.Info,
                TooltipTextEnforcePasswordComplexity, true);
            tooltipManager.RegisterTooltip(pictureBoxLowercaseHelp, "Require Lowercase", ToolTipIcon.Info,
                TooltipTextEnforcePasswordComplexity, true);
            tooltipManager.RegisterTooltip(pictureBoxNumberHelp, "Require Number", ToolTipIcon.Info,
                TooltipTextEnforcePasswordComplexity, true);

            // Releases the tooltip manager when the control is disposed.
            Disposed += PasswordPolicySettings_Disposed;
            // Added after InitializeComponent has already subscribed PasswordPolicySettings_Load.
            // Handlers run in subscription order, so the tooltips are initialized before OnLoad
            // syncs the enabled states.
            Load += OnLoad;
        }

        #endregion

        #region Private events

        private void PasswordPolicySettings_Disposed(object sender, System.EventArgs e)
        {
            // Pairs with Initialize in the Load handler.
            tooltipManager.DeInitialize();
        }

        private void PasswordPolicySettings_Load(object sender, System.EventArgs e)
        {
            // Attaches the registered tooltips once the control is loading, which is later than
            // construction.
            tooltipManager.Initialize(this);
        }

        private void AnyCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Shared by the checkboxes whose toggling affects no other control, so all this
            // handler does is forward the change.
            SettingChanged?.Invoke(sender, e);
        }

        private void labelRepeatingCharacters_Click(object sender, System.EventArgs e)
        {
            // Goes through the property rather than the checkbox, so the count spinner's Enabled
            // state and the CheckedChanged events follow as well.
            RepeatingCharacterBlockingEnabled = !RepeatingCharacterBlockingEnabled;
        }

        private void numericUpDownRepeatingCharacterCount_ValueChanged(object sender, System.EventArgs e)
        {
            // Forwards the change. The spinner's own range already bounds the value.
            SettingChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Runs once on first load. Properties set by a caller before the control is shown can
        /// leave the dependent controls out of step, because the designer starts the distance
        /// controls disabled and the repeat-count spinner enabled.
        /// </summary>
        private void OnLoad(object sender, System.EventArgs e)
        {
            EnableOrDisablePasswordSimilarityOptions();
            EnableOrDisableRepeatingCharOptions();
            // Unsubscribes so this sync runs from this handler at most once.
            Load -= OnLoad;
        }

        /// <summary>
        /// Ties the distance label, the distance spinner and the normalize checkbox to the
        /// similarity checkbox, because those options only apply when similarity blocking is on.
        /// </summary>
        private void EnableOrDisablePasswordSimilarityOptions()
        {
            var enabled = checkBoxEnablePasswordSimilarityBlocking.Checked;

            labelMinRequiredDistance.Enabled = enabled;
            numericUpDownMinRequiredDistance.Enabled = enabled;
            checkBoxNormalizeFirst.Enabled = enabled;
        }

        /// <summary>
        /// Reads the property, which reflects the checkbox's Checked state.
        /// </summary>
        private void EnableOrDisableRepeatingCharOptions()
        {
            numericUpDownRepeatingCharacterCount.Enabled = RepeatingCharacterBlockingEnabled;
        }
        /// <summary>
        /// Updates the dependent controls before notifying listeners, so subscribers see a
        /// consistent enabled state.
        /// </summary>
        private void checkBoxEnablePasswordSimilarityBlocking_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableOrDisablePasswordSimilarityOptions();
            SettingChanged?.Invoke(sender, e);
        }

        private void numericUpDownMinRequiredDistance_ValueChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Marks the link as visited and leaves the actual help opening to whoever handles
        /// OpenWebHelp.
        /// </summary>
        private void MoreInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            labelOverview.LinkVisited = true;
            OpenWebHelp?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Clicking the label text toggles its checkbox through the property, so CheckedChanged
        /// raises both events and the spinner is enabled or disabled.
        /// </summary>
        private void labelMinimumPasswordLength_Click(object sender, System.EventArgs e)
        {
            MinimumPasswordLengthEnabled = !MinimumPasswordLengthEnabled;
        }

        private void labelMaximumPasswordLength_Click(object sender, System.EventArgs e)
        {
            MaximumPasswordLengthEnabled = !MaximumPasswordLengthEnabled;
        }

        /// <summary>
        /// The min-length spinner starts disabled. Only this handler enables it, once the checkbox
        /// becomes checked.
        /// </summary>
        private void checkBoxMinPasswordLength_CheckedChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);

            numericUpDownMinimumPasswordLength.Enabled = checkBoxMinPasswordLength.Checked;

            // Length limits count as complexity settings, so this also raises the complexity
            // event.
            PasswordComplexitySettingChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void checkBoxMaxPasswordLength_CheckedChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);

            numericUpDownMaximumPasswordLength.Enabled = checkBoxMaxPasswordLength.Checked;
            PasswordComplexitySettingChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void numericUpDownMinPasswordLength_ValueChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);

            // Keeps the minimum strictly below the maximum. For example, with max 10, setting min
            // to 10 moves max to 11. The assignments below re-enter this handler through
            // ValueChanged, each time with a pair that now satisfies the check.
            if (MinimumPasswordLength >= MaximumPasswordLength)
            {
                // The maximum cannot go above 256, so in this case the minimum is pulled down
                // instead. With max 256, setting min to 256 resets min to 255.
                if (MaximumPasswordLength == 256)
                {
                    MinimumPasswordLength = 255;
                }
                else
                {
                    // Setting the maximum does not re-check the pair, because its handler only
                    // forwards the change.
                    MaximumPasswordLength = MinimumPasswordLength + 1;
                }
            }
        }

        private void numericUpDownMaxPasswordLength_ValueChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// This handler and the three after it are identical. Each forwards the edit and then
        /// raises the complexity event.
        /// </summary>
        private void checkBoxRequireOneLowercaseChar_CheckedChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);
            PasswordComplexitySettingChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void checkBoxRequireOneUppercaseChar_CheckedChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);
            PasswordComplexitySettingChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void checkBoxRequireNumber_CheckedChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);
            PasswordComplexitySettingChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void checkBoxRequireSymbol_CheckedChanged(object sender, System.EventArgs e)
        {
            SettingChanged?.Invoke(sender, e);
            PasswordComplexitySettingChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Syncs the count spinner from the checkbox before notifying listeners, just as the
        /// similarity handler does for its options.
        /// </summary>
        private void checkBoxRepeatCharacterBlockingEnabled_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableOrDisableRepeatingCharOptions();
            SettingChanged?.Invoke(sender, e);
        }

        #endregion
    }
}
