namespace ZalroLia.Pages.ContentControls.Monitoring
{
    partial class PasswordPolicySettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.groupBoxAdditionalPolicies = new System.Windows.Forms.GroupBox();
            this.pictureBoxMaxPasswordLengthHelp = new System.Windows.Forms.PictureBox();
            this.pictureBoxLowercaseHelp = new System.Windows.Forms.PictureBox();
            this.pictureBoxUppercaseHelp = new System.Windows.Forms.PictureBox();
            this.pictureBoxNumberHelp = new System.Windows.Forms.PictureBox();
            this.pictureBoxSymbolsHelp = new System.Windows.Forms.PictureBox();
            this.pictureBoxMinPasswordLengthHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxRequireSymbol = new System.Windows.Forms.CheckBox();
            this.checkBoxRequireNumber = new System.Windows.Forms.CheckBox();
            this.checkBoxRequireOneUppercaseChar = new System.Windows.Forms.CheckBox();
            this.checkBoxRequireOneLowercaseChar = new System.Windows.Forms.CheckBox();
            this.checkBoxMaxPasswordLength = new System.Windows.Forms.CheckBox();
            this.labelMaximumPasswordLength = new System.Windows.Forms.Label();
            this.numericUpDownMaximumPasswordLength = new System.Windows.Forms.NumericUpDown();
            this.checkBoxMinPasswordLength = new System.Windows.Forms.CheckBox();
            this.labelMinimumPasswordLength = new System.Windows.Forms.Label();
            this.numericUpDownMinimumPasswordLength = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxNormailzeFirstHelp = new System.Windows.Forms.PictureBox();
            this.pictureBoxMinRequiredDistanceHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxNormalizeFirst = new System.Windows.Forms.CheckBox();
            this.labelMinRequiredDistance = new System.Windows.Forms.Label();
            this.numericUpDownMinRequiredDistance = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxPasswordSimilarityHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxEnablePasswordSimilarityBlocking = new System.Windows.Forms.CheckBox();
            this.labelRepeatingCharacters = new System.Windows.Forms.Label();
            this.numericUpDownRepeatingCharacterCount = new System.Windows.Forms.NumericUpDown();
            this.pictureBoxRepeatingCharacterBlockingHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxRepeatCharacterBlockingEnabled = new System.Windows.Forms.CheckBox();
            this.pictureBoxUserEmailBlockingHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxUserEmailBlocking = new System.Windows.Forms.CheckBox();
            this.pictureBoxUserNameBlockingHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxUserNameBlocking = new System.Windows.Forms.CheckBox();
            this.pictureBoxUserDisplayNameBlockingHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxUserDisplayNameBlocking = new System.Windows.Forms.CheckBox();
            this.groupBoxScreening = new System.Windows.Forms.GroupBox();
            this.pictureBoxRootPasswordDetectHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxRootPasswordDetect = new System.Windows.Forms.CheckBox();
            this.pictureBoxUseFuzzyLogicHelp = new System.Windows.Forms.PictureBox();
            this.pictureBoxRejectPasswordHelp = new System.Windows.Forms.PictureBox();
            this.checkBoxFuzzyPasswordMatching = new System.Windows.Forms.CheckBox();
            this.checkBoxRejectCommonPasswords = new System.Windows.Forms.CheckBox();
            this.labelOverview = new System.Windows.Forms.LinkLabel();
            this.groupBoxAdditionalPolicies.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMaxPasswordLengthHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLowercaseHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUppercaseHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNumberHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSymbolsHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMinPasswordLengthHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaximumPasswordLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimumPasswordLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNormailzeFirstHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMinRequiredDistanceHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinRequiredDistance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPasswordSimilarityHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRepeatingCharacterCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRepeatingCharacterBlockingHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUserEmailBlockingHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUserNameBlockingHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUserDisplayNameBlockingHelp)).BeginInit();
            this.groupBoxScreening.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRootPasswordDetectHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUseFuzzyLogicHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRejectPasswordHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxAdditionalPolicies
            // 
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxMaxPasswordLengthHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxLowercaseHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxUppercaseHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxNumberHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxSymbolsHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxMinPasswordLengthHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxRequireSymbol);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxRequireNumber);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxRequireOneUppercaseChar);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxRequireOneLowercaseChar);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxMaxPasswordLength);
            this.groupBoxAdditionalPolicies.Controls.Add(this.labelMaximumPasswordLength);
            this.groupBoxAdditionalPolicies.Controls.Add(this.numericUpDownMaximumPasswordLength);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxMinPasswordLength);
            this.groupBoxAdditionalPolicies.Controls.Add(this.labelMinimumPasswordLength);
            this.groupBoxAdditionalPolicies.Controls.Add(this.numericUpDownMinimumPasswordLength);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxNormailzeFirstHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxMinRequiredDistanceHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxNormalizeFirst);
            this.groupBoxAdditionalPolicies.Controls.Add(this.labelMinRequiredDistance);
            this.groupBoxAdditionalPolicies.Controls.Add(this.numericUpDownMinRequiredDistance);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxPasswordSimilarityHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxEnablePasswordSimilarityBlocking);
            this.groupBoxAdditionalPolicies.Controls.Add(this.labelRepeatingCharacters);
            this.groupBoxAdditionalPolicies.Controls.Add(this.numericUpDownRepeatingCharacterCount);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxRepeatingCharacterBlockingHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxRepeatCharacterBlockingEnabled);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxUserEmailBlockingHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxUserEmailBlocking);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxUserNameBlockingHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxUserNameBlocking);
            this.groupBoxAdditionalPolicies.Controls.Add(this.pictureBoxUserDisplayNameBlockingHelp);
            this.groupBoxAdditionalPolicies.Controls.Add(this.checkBoxUserDisplayNameBlocking);
            this.groupBoxAdditionalPolicies.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxAdditionalPolicies.Location = new System.Drawing.Point(7, 174);
            this.groupBoxAdditionalPolicies.Name = "groupBoxAdditionalPolicies";
            this.groupBoxAdditionalPolicies.Size = new System.Drawing.Size(423, 345);
            this.groupBoxAdditionalPolicies.TabIndex = 27;
            this.groupBoxAdditionalPolicies.TabStop = false;
            this.groupBoxAdditionalPolicies.Text = "Additional Password Policies";
            // 
            // pictureBoxMaxPasswordLengthHelp
            // 
            this.pictureBoxMaxPasswordLengthHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxMaxPasswordLengthHelp.Location = new System.Drawing.Point(337, 316);
            this.pictureBoxMaxPasswordLengthHelp.Name = "pictureBoxMaxPasswordLengthHelp";
            this.pictureBoxMaxPasswordLengthHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxMaxPasswordLengthHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxMaxPasswordLengthHelp.TabIndex = 58;
            this.pictureBoxMaxPasswordLengthHelp.TabStop = false;
            // 
            // pictureBoxLowercaseHelp
            // 
            this.pictureBoxLowercaseHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxLowercaseHelp.Location = new System.Drawing.Point(326, 30);
            this.pictureBoxLowercaseHelp.Name = "pictureBoxLowercaseHelp";
            this.pictureBoxLowercaseHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxLowercaseHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxLowercaseHelp.TabIndex = 57;
            this.pictureBoxLowercaseHelp.TabStop = false;
            // 
            // pictureBoxUppercaseHelp
            // 
            this.pictureBoxUppercaseHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxUppercaseHelp.Location = new System.Drawing.Point(328, 53);
            this.pictureBoxUppercaseHelp.Name = "pictureBoxUppercaseHelp";
            this.pictureBoxUppercaseHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxUppercaseHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxUppercaseHelp.TabIndex = 56;
            this.pictureBoxUppercaseHelp.TabStop = false;
            // 
            // pictureBoxNumberHelp
            // 
            this.pictureBoxNumberHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxNumberHelp.Location = new System.Drawing.Point(259, 76);
            this.pictureBoxNumberHelp.Name = "pictureBoxNumberHelp";
            this.pictureBoxNumberHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxNumberHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxNumberHelp.TabIndex = 55;
            this.pictureBoxNumberHelp.TabStop = false;
            // 
            // pictureBoxSymbolsHelp
            // 
            this.pictureBoxSymbolsHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxSymbolsHelp.Location = new System.Drawing.Point(259, 99);
            this.pictureBoxSymbolsHelp.Name = "pictureBoxSymbolsHelp";
            this.pictureBoxSymbolsHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxSymbolsHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxSymbolsHelp.TabIndex = 54;
            this.pictureBoxSymbolsHelp.TabStop = false;
            // 
            // pictureBoxMinPasswordLengthHelp
            // 
            this.pictureBoxMinPasswordLengthHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxMinPasswordLengthHelp.Location = new System.Drawing.Point(337, 291);
            this.pictureBoxMinPasswordLengthHelp.Name = "pictureBoxMinPasswordLengthHelp";
            this.pictureBoxMinPasswordLengthHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxMinPasswordLengthHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxMinPasswordLengthHelp.TabIndex = 46;
            this.pictureBoxMinPasswordLengthHelp.TabStop = false;
            // 
            // checkBoxRequireSymbol
            // 
            this.checkBoxRequireSymbol.AutoSize = true;
            this.checkBoxRequireSymbol.Location = new System.Drawing.Point(16, 99);
            this.checkBoxRequireSymbol.Name = "checkBoxRequireSymbol";
            this.checkBoxRequireSymbol.Size = new System.Drawing.Size(240, 17);
            this.checkBoxRequireSymbol.TabIndex = 53;
            this.checkBoxRequireSymbol.Text = "Reject passwords without at least one symbol";
            this.checkBoxRequireSymbol.UseVisualStyleBackColor = true;
            this.checkBoxRequireSymbol.CheckedChanged += new System.EventHandler(this.checkBoxRequireSymbol_CheckedChanged);
            // 
            // checkBoxRequireNumber
            // 
            this.checkBoxRequireNumber.AutoSize = true;
            this.checkBoxRequireNumber.Location = new System.Drawing.Point(16, 76);
            this.checkBoxRequireNumber.Name = "checkBoxRequireNumber";
            this.checkBoxRequireNumber.Size = new System.Drawing.Size(243, 17);
            this.checkBoxRequireNumber.TabIndex = 52;
            this.checkBoxRequireNumber.Text = "Reject passwords without at least one number";
            this.checkBoxRequireNumber.UseVisualStyleBackColor = true;
            this.checkBoxRequireNumber.CheckedChanged += new System.EventHandler(this.checkBoxRequireNumber_CheckedChanged);
            // 
            // checkBoxRequireOneUppercaseChar
            // 
            this.checkBoxRequireOneUppercaseChar.AutoSize = true;
            this.checkBoxRequireOneUppercaseChar.Location = new System.Drawing.Point(16, 53);
            this.checkBoxRequireOneUppercaseChar.Name = "checkBoxRequireOneUppercaseChar";
            this.checkBoxRequireOneUppercaseChar.Size = new System.Drawing.Size(306, 17);
            this.checkBoxRequireOneUppercaseChar.TabIndex = 51;
            this.checkBoxRequireOneUppercaseChar.Text = "Reject passwords without at least one uppercase character";
            this.checkBoxRequireOneUppercaseChar.UseVisualStyleBackColor = true;
            this.checkBoxRequireOneUppercaseChar.CheckedChanged += new System.EventHandler(this.checkBoxRequireOneUppercaseChar_CheckedChanged);
            // 
            // checkBoxRequireOneLowercaseChar
            // 
            this.checkBoxRequireOneLowercaseChar.AutoSize = true;
            this.checkBoxRequireOneLowercaseChar.Location = new System.Drawing.Point(16, 30);
            this.checkBoxRequireOneLowercaseChar.Name = "checkBoxRequireOneLowercaseChar";
            this.checkBoxRequireOneLowercaseChar.Size = new System.Drawing.Size(304, 17);
            this.checkBoxRequireOneLowercaseChar.TabIndex = 50;
            this.checkBoxRequireOneLowercaseChar.Text = "Reject passwords without at least one lowercase character";
            this.checkBoxRequireOneLowercaseChar.UseVisualStyleBackColor = true;
            this.checkBoxRequireOneLowercaseChar.CheckedChanged += new System.EventHandler(this.checkBoxRequireOneLowercaseChar_CheckedChanged);
            // 
            // checkBoxMaxPasswordLength
            // 
            this.checkBoxMaxPasswordLength.AutoSize = true;
            this.checkBoxMaxPasswordLength.Location = new System.Drawing.Point(16, 316);
            this.checkBoxMaxPasswordLength.Name = "checkBoxMaxPasswordLength";
            this.checkBoxMaxPasswordLength.Size = new System.Drawing.Size(160, 17);
            this.checkBoxMaxPasswordLength.TabIndex = 49;
            this.checkBoxMaxPasswordLength.Text = "Reject passwords more than";
            this.checkBoxMaxPasswordLength.UseVisualStyleBackColor = true;
            this.checkBoxMaxPasswordLength.CheckedChanged += new System.EventHandler(this.checkBoxMaxPasswordLength_CheckedChanged);
            // 
            // labelMaximumPasswordLength
            // 
            this.labelMaximumPasswordLength.AutoSize = true;
            this.labelMaximumPasswordLength.Location = new System.Drawing.Point(231, 317);
            this.labelMaximumPasswordLength.Name = "labelMaximumPasswordLength";
            this.labelMaximumPasswordLength.Size = new System.Drawing.Size(100, 13);
            this.labelMaximumPasswordLength.TabIndex = 48;
            this.labelMaximumPasswordLength.Text = "characters in length";
            this.labelMaximumPasswordLength.Click += new System.EventHandler(this.labelMaximumPasswordLength_Click);
            // 
            // numericUpDownMaximumPasswordLength
            // 
            this.numericUpDownMaximumPasswordLength.Enabled = false;
            this.numericUpDownMaximumPasswordLength.Location = new System.Drawing.Point(176, 315);
            this.numericUpDownMaximumPasswordLength.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.numericUpDownMaximumPasswordLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMaximumPasswordLength.Name = "numericUpDownMaximumPasswordLength";
            this.numericUpDownMaximumPasswordLength.Size = new System.Drawing.Size(49, 20);
            this.numericUpDownMaximumPasswordLength.TabIndex = 47;
            this.numericUpDownMaximumPasswordLength.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.numericUpDownMaximumPasswordLength.ValueChanged += new System.EventHandler(this.numericUpDownMaxPasswordLength_ValueChanged);
            // 
            // checkBoxMinPasswordLength
            // 
            this.checkBoxMinPasswordLength.AutoSize = true;
            this.checkBoxMinPasswordLength.Location = new System.Drawing.Point(16, 290);
            this.checkBoxMinPasswordLength.Name = "checkBoxMinPasswordLength";
            this.checkBoxMinPasswordLength.Size = new System.Drawing.Size(155, 17);
            this.checkBoxMinPasswordLength.TabIndex = 45;
            this.checkBoxMinPasswordLength.Text = "Reject passwords less than";
            this.checkBoxMinPasswordLength.UseVisualStyleBackColor = true;
            this.checkBoxMinPasswordLength.CheckedChanged += new System.EventHandler(this.checkBoxMinPasswordLength_CheckedChanged);
            // 
            // labelMinimumPasswordLength
            // 
            this.labelMinimumPasswordLength.AutoSize = true;
            this.labelMinimumPasswordLength.Location = new System.Drawing.Point(231, 291);
            this.labelMinimumPasswordLength.Name = "labelMinimumPasswordLength";
            this.labelMinimumPasswordLength.Size = new System.Drawing.Size(100, 13);
            this.labelMinimumPasswordLength.TabIndex = 43;
            this.labelMinimumPasswordLength.Text = "characters in length";
            this.labelMinimumPasswordLength.Click += new System.EventHandler(this.labelMinimumPasswordLength_Click);
            // 
            // numericUpDownMinimumPasswordLength
            // 
            this.numericUpDownMinimumPasswordLength.Enabled = false;
            this.numericUpDownMinimumPasswordLength.Location = new System.Drawing.Point(176, 289);
            this.numericUpDownMinimumPasswordLength.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.numericUpDownMinimumPasswordLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMinimumPasswordLength.Name = "numericUpDownMinimumPasswordLength";
            this.numericUpDownMinimumPasswordLength.Size = new System.Drawing.Size(49, 20);
            this.numericUpDownMinimumPasswordLength.TabIndex = 42;
            this.numericUpDownMinimumPasswordLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMinimumPasswordLength.ValueChanged += new System.EventHandler(this.numericUpDownMinPasswordLength_ValueChanged);
            // 
            // pictureBoxNormailzeFirstHelp
            // 
            this.pictureBoxNormailzeFirstHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxNormailzeFirstHelp.Location = new System.Drawing.Point(201, 265);
            this.pictureBoxNormailzeFirstHelp.Name = "pictureBoxNormailzeFirstHelp";
            this.pictureBoxNormailzeFirstHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxNormailzeFirstHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxNormailzeFirstHelp.TabIndex = 41;
            this.pictureBoxNormailzeFirstHelp.TabStop = false;
            // 
            // pictureBoxMinRequiredDistanceHelp
            // 
            this.pictureBoxMinRequiredDistanceHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxMinRequiredDistanceHelp.Location = new System.Drawing.Point(264, 239);
            this.pictureBoxMinRequiredDistanceHelp.Name = "pictureBoxMinRequiredDistanceHelp";
            this.pictureBoxMinRequiredDistanceHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxMinRequiredDistanceHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxMinRequiredDistanceHelp.TabIndex = 40;
            this.pictureBoxMinRequiredDistanceHelp.TabStop = false;
            // 
            // checkBoxNormalizeFirst
            // 
            this.checkBoxNormalizeFirst.AutoSize = true;
            this.checkBoxNormalizeFirst.Enabled = false;
            this.checkBoxNormalizeFirst.Location = new System.Drawing.Point(52, 264);
            this.checkBoxNormalizeFirst.Name = "checkBoxNormalizeFirst";
            this.checkBoxNormalizeFirst.Size = new System.Drawing.Size(143, 17);
            this.checkBoxNormalizeFirst.TabIndex = 39;
            this.checkBoxNormalizeFirst.Text = "Normalize Password First";
            this.checkBoxNormalizeFirst.UseVisualStyleBackColor = true;
            this.checkBoxNormalizeFirst.CheckedChanged += new System.EventHandler(this.AnyCheckbox_CheckedChanged);
            // 
            // labelMinRequiredDistance
            // 
            this.labelMinRequiredDistance.AutoSize = true;
            this.labelMinRequiredDistance.Location = new System.Drawing.Point(49, 239);
            this.labelMinRequiredDistance.Name = "labelMinRequiredDistance";
            this.labelMinRequiredDistance.Size = new System.Drawing.Size(139, 13);
            this.labelMinRequiredDistance.TabIndex = 38;
            this.labelMinRequiredDistance.Text = "Minimum Required Distance";
            // 
            // numericUpDownMinRequiredDistance
            // 
            this.numericUpDownMinRequiredDistance.Enabled = false;
            this.numericUpDownMinRequiredDistance.Location = new System.Drawing.Point(194, 237);
            this.numericUpDownMinRequiredDistance.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numericUpDownMinRequiredDistance.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMinRequiredDistance.Name = "numericUpDownMinRequiredDistance";
            this.numericUpDownMinRequiredDistance.Size = new System.Drawing.Size(59, 20);
            this.numericUpDownMinRequiredDistance.TabIndex = 37;
            this.numericUpDownMinRequiredDistance.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownMinRequiredDistance.ValueChanged += new System.EventHandler(this.numericUpDownMinRequiredDistance_ValueChanged);
            // 
            // pictureBoxPasswordSimilarityHelp
            // 
            this.pictureBoxPasswordSimilarityHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxPasswordSimilarityHelp.Location = new System.Drawing.Point(181, 214);
            this.pictureBoxPasswordSimilarityHelp.Name = "pictureBoxPasswordSimilarityHelp";
            this.pictureBoxPasswordSimilarityHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxPasswordSimilarityHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxPasswordSimilarityHelp.TabIndex = 36;
            this.pictureBoxPasswordSimilarityHelp.TabStop = false;
            // 
            // checkBoxEnablePasswordSimilarityBlocking
            // 
            this.checkBoxEnablePasswordSimilarityBlocking.AutoSize = true;
            this.checkBoxEnablePasswordSimilarityBlocking.Location = new System.Drawing.Point(16, 213);
            this.checkBoxEnablePasswordSimilarityBlocking.Name = "checkBoxEnablePasswordSimilarityBlocking";
            this.checkBoxEnablePasswordSimilarityBlocking.Size = new System.Drawing.Size(159, 17);
            this.checkBoxEnablePasswordSimilarityBlocking.TabIndex = 35;
            this.checkBoxEnablePasswordSimilarityBlocking.Text = "Password Similarity Blocking";
            this.checkBoxEnablePasswordSimilarityBlocking.UseVisualStyleBackColor = true;
            this.checkBoxEnablePasswordSimilarityBlocking.CheckedChanged += new System.EventHandler(this.checkBoxEnablePasswordSimilarityBlocking_CheckedChanged);
            // 
            // labelRepeatingCharacters
            // 
            this.labelRepeatingCharacters.AutoSize = true;
            this.labelRepeatingCharacters.Location = new System.Drawing.Point(268, 192);
            this.labelRepeatingCharacters.Name = "labelRepeatingCharacters";
            this.labelRepeatingCharacters.Size = new System.Drawing.Size(107, 13);
            this.labelRepeatingCharacters.TabIndex = 31;
            this.labelRepeatingCharacters.Text = "repeating characters.";
            this.labelRepeatingCharacters.Click += new System.EventHandler(this.labelRepeatingCharacters_Click);
            // 
            // numericUpDownRepeatingCharacterCount
            // 
            this.numericUpDownRepeatingCharacterCount.Location = new System.Drawing.Point(227, 190);
            this.numericUpDownRepeatingCharacterCount.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownRepeatingCharacterCount.Name = "numericUpDownRepeatingCharacterCount";
            this.numericUpDownRepeatingCharacterCount.Size = new System.Drawing.Size(37, 20);
            this.numericUpDownRepeatingCharacterCount.TabIndex = 30;
            this.numericUpDownRepeatingCharacterCount.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDownRepeatingCharacterCount.ValueChanged += new System.EventHandler(this.numericUpDownRepeatingCharacterCount_ValueChanged);
            // 
            // pictureBoxRepeatingCharacterBlockingHelp
            // 
            this.pictureBoxRepeatingCharacterBlockingHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxRepeatingCharacterBlockingHelp.Location = new System.Drawing.Point(380, 192);
            this.pictureBoxRepeatingCharacterBlockingHelp.Name = "pictureBoxRepeatingCharacterBlockingHelp";
            this.pictureBoxRepeatingCharacterBlockingHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxRepeatingCharacterBlockingHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxRepeatingCharacterBlockingHelp.TabIndex = 29;
            this.pictureBoxRepeatingCharacterBlockingHelp.TabStop = false;
            // 
            // checkBoxRepeatCharacterBlockingEnabled
            // 
            this.checkBoxRepeatCharacterBlockingEnabled.AutoSize = true;
            this.checkBoxRepeatCharacterBlockingEnabled.Location = new System.Drawing.Point(16, 191);
            this.checkBoxRepeatCharacterBlockingEnabled.Name = "checkBoxRepeatCharacterBlockingEnabled";
            this.checkBoxRepeatCharacterBlockingEnabled.Size = new System.Drawing.Size(212, 17);
            this.checkBoxRepeatCharacterBlockingEnabled.TabIndex = 28;
            this.checkBoxRepeatCharacterBlockingEnabled.Text = "Reject passwords containing more than";
            this.checkBoxRepeatCharacterBlockingEnabled.UseVisualStyleBackColor = true;
            this.checkBoxRepeatCharacterBlockingEnabled.CheckedChanged += new System.EventHandler(this.checkBoxRepeatCharacterBlockingEnabled_CheckedChanged);
            // 
            // pictureBoxUserEmailBlockingHelp
            // 
            this.pictureBoxUserEmailBlockingHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxUserEmailBlockingHelp.Location = new System.Drawing.Point(277, 169);
            this.pictureBoxUserEmailBlockingHelp.Name = "pictureBoxUserEmailBlockingHelp";
            this.pictureBoxUserEmailBlockingHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxUserEmailBlockingHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxUserEmailBlockingHelp.TabIndex = 27;
            this.pictureBoxUserEmailBlockingHelp.TabStop = false;
            // 
            // checkBoxUserEmailBlocking
            // 
            this.checkBoxUserEmailBlocking.AutoSize = true;
            this.checkBoxUserEmailBlocking.Location = new System.Drawing.Point(16, 168);
            this.checkBoxUserEmailBlocking.Name = "checkBoxUserEmailBlocking";
            this.checkBoxUserEmailBlocking.Size = new System.Drawing.Size(259, 17);
            this.checkBoxUserEmailBlocking.TabIndex = 26;
            this.checkBoxUserEmailBlocking.Text = "Reject passwords containing user's email address";
            this.checkBoxUserEmailBlocking.UseVisualStyleBackColor = true;
            this.checkBoxUserEmailBlocking.CheckedChanged += new System.EventHandler(this.AnyCheckbox_CheckedChanged);
            // 
            // pictureBoxUserNameBlockingHelp
            // 
            this.pictureBoxUserNameBlockingHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxUserNameBlockingHelp.Location = new System.Drawing.Point(264, 146);
            this.pictureBoxUserNameBlockingHelp.Name = "pictureBoxUserNameBlockingHelp";
            this.pictureBoxUserNameBlockingHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxUserNameBlockingHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxUserNameBlockingHelp.TabIndex = 25;
            this.pictureBoxUserNameBlockingHelp.TabStop = false;
            // 
            // checkBoxUserNameBlocking
            // 
            this.checkBoxUserNameBlocking.AutoSize = true;
            this.checkBoxUserNameBlocking.Location = new System.Drawing.Point(16, 145);
            this.checkBoxUserNameBlocking.Name = "checkBoxUserNameBlocking";
            this.checkBoxUserNameBlocking.Size = new System.Drawing.Size(246, 17);
            this.checkBoxUserNameBlocking.TabIndex = 24;
            this.checkBoxUserNameBlocking.Text = "Reject passwords containing user's login name";
            this.checkBoxUserNameBlocking.UseVisualStyleBackColor = true;
            this.checkBoxUserNameBlocking.CheckedChanged += new System.EventHandler(this.AnyCheckbox_CheckedChanged);
            // 
            // pictureBoxUserDisplayNameBlockingHelp
            // 
            this.pictureBoxUserDisplayNameBlockingHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxUserDisplayNameBlockingHelp.Location = new System.Drawing.Point(289, 123);
            this.pictureBoxUserDisplayNameBlockingHelp.Name = "pictureBoxUserDisplayNameBlockingHelp";
            this.pictureBoxUserDisplayNameBlockingHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxUserDisplayNameBlockingHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxUserDisplayNameBlockingHelp.TabIndex = 23;
            this.pictureBoxUserDisplayNameBlockingHelp.TabStop = false;
            // 
            // checkBoxUserDisplayNameBlocking
            // 
            this.checkBoxUserDisplayNameBlocking.AutoSize = true;
            this.checkBoxUserDisplayNameBlocking.Location = new System.Drawing.Point(16, 122);
            this.checkBoxUserDisplayNameBlocking.Name = "checkBoxUserDisplayNameBlocking";
            this.checkBoxUserDisplayNameBlocking.Size = new System.Drawing.Size(271, 17);
            this.checkBoxUserDisplayNameBlocking.TabIndex = 22;
            this.checkBoxUserDisplayNameBlocking.Text = "Reject passwords containing user's first or last name";
            this.checkBoxUserDisplayNameBlocking.UseVisualStyleBackColor = true;
            this.checkBoxUserDisplayNameBlocking.CheckedChanged += new System.EventHandler(this.AnyCheckbox_CheckedChanged);
            // 
            // groupBoxScreening
            // 
            this.groupBoxScreening.Controls.Add(this.pictureBoxRootPasswordDetectHelp);
            this.groupBoxScreening.Controls.Add(this.checkBoxRootPasswordDetect);
            this.groupBoxScreening.Controls.Add(this.pictureBoxUseFuzzyLogicHelp);
            this.groupBoxScreening.Controls.Add(this.pictureBoxRejectPasswordHelp);
            this.groupBoxScreening.Controls.Add(this.checkBoxFuzzyPasswordMatching);
            this.groupBoxScreening.Controls.Add(this.checkBoxRejectCommonPasswords);
            this.groupBoxScreening.Location = new System.Drawing.Point(7, 52);
            this.groupBoxScreening.Name = "groupBoxScreening";
            this.groupBoxScreening.Size = new System.Drawing.Size(423, 104);
            this.groupBoxScreening.TabIndex = 26;
            this.groupBoxScreening.TabStop = false;
            this.groupBoxScreening.Text = "Compromised Password Screening Settings";
            // 
            // pictureBoxRootPasswordDetectHelp
            // 
            this.pictureBoxRootPasswordDetectHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxRootPasswordDetectHelp.Location = new System.Drawing.Point(156, 75);
            this.pictureBoxRootPasswordDetectHelp.Name = "pictureBoxRootPasswordDetectHelp";
            this.pictureBoxRootPasswordDetectHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxRootPasswordDetectHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxRootPasswordDetectHelp.TabIndex = 15;
            this.pictureBoxRootPasswordDetectHelp.TabStop = false;
            // 
            // checkBoxRootPasswordDetect
            // 
            this.checkBoxRootPasswordDetect.AutoSize = true;
            this.checkBoxRootPasswordDetect.Location = new System.Drawing.Point(16, 74);
            this.checkBoxRootPasswordDetect.Name = "checkBoxRootPasswordDetect";
            this.checkBoxRootPasswordDetect.Size = new System.Drawing.Size(134, 17);
            this.checkBoxRootPasswordDetect.TabIndex = 14;
            this.checkBoxRootPasswordDetect.Text = "Screen root passwords";
            this.checkBoxRootPasswordDetect.UseVisualStyleBackColor = true;
            this.checkBoxRootPasswordDetect.CheckedChanged += new System.EventHandler(this.AnyCheckbox_CheckedChanged);
            // 
            // pictureBoxUseFuzzyLogicHelp
            // 
            this.pictureBoxUseFuzzyLogicHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxUseFuzzyLogicHelp.Location = new System.Drawing.Point(188, 52);
            this.pictureBoxUseFuzzyLogicHelp.Name = "pictureBoxUseFuzzyLogicHelp";
            this.pictureBoxUseFuzzyLogicHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxUseFuzzyLogicHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxUseFuzzyLogicHelp.TabIndex = 13;
            this.pictureBoxUseFuzzyLogicHelp.TabStop = false;
            // 
            // pictureBoxRejectPasswordHelp
            // 
            this.pictureBoxRejectPasswordHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxRejectPasswordHelp.Location = new System.Drawing.Point(392, 29);
            this.pictureBoxRejectPasswordHelp.Name = "pictureBoxRejectPasswordHelp";
            this.pictureBoxRejectPasswordHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxRejectPasswordHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxRejectPasswordHelp.TabIndex = 12;
            this.pictureBoxRejectPasswordHelp.TabStop = false;
            // 
            // checkBoxFuzzyPasswordMatching
            // 
            this.checkBoxFuzzyPasswordMatching.AutoSize = true;
            this.checkBoxFuzzyPasswordMatching.Location = new System.Drawing.Point(16, 51);
            this.checkBoxFuzzyPasswordMatching.Name = "checkBoxFuzzyPasswordMatching";
            this.checkBoxFuzzyPasswordMatching.Size = new System.Drawing.Size(166, 17);
            this.checkBoxFuzzyPasswordMatching.TabIndex = 11;
            this.checkBoxFuzzyPasswordMatching.Text = "Use fuzzy password matching";
            this.checkBoxFuzzyPasswordMatching.UseVisualStyleBackColor = true;
            this.checkBoxFuzzyPasswordMatching.CheckedChanged += new System.EventHandler(this.AnyCheckbox_CheckedChanged);
            // 
            // checkBoxRejectCommonPasswords
            // 
            this.checkBoxRejectCommonPasswords.AutoSize = true;
            this.checkBoxRejectCommonPasswords.Checked = true;
            this.checkBoxRejectCommonPasswords.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRejectCommonPasswords.Location = new System.Drawing.Point(16, 28);
            this.checkBoxRejectCommonPasswords.Name = "checkBoxRejectCommonPasswords";
            this.checkBoxRejectCommonPasswords.Size = new System.Drawing.Size(370, 17);
            this.checkBoxRejectCommonPasswords.TabIndex = 10;
            this.checkBoxRejectCommonPasswords.Text = "Reject common passwords found in cracking dictionaries (recommended)";
            this.checkBoxRejectCommonPasswords.UseVisualStyleBackColor = true;
            this.checkBoxRejectCommonPasswords.CheckedChanged += new System.EventHandler(this.AnyCheckbox_CheckedChanged);
            // 
            // labelOverview
            // 
            this.labelOverview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOverview.LinkArea = new System.Windows.Forms.LinkArea(165, 9);
            this.labelOverview.Location = new System.Drawing.Point(7, 15);
            this.labelOverview.Name = "labelOverview";
            this.labelOverview.Size = new System.Drawing.Size(732, 34);
            this.labelOverview.TabIndex = 25;
            this.labelOverview.TabStop = true;
            this.labelOverview.Text = "The settings below allow you to customize what types of passwords Garsavia will reject.  These settings are used for both password changes and continuous protection.  More Info";
            this.labelOverview.UseCompatibleTextRendering = true;
            this.labelOverview.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.MoreInfoLink_LinkClicked);
            // 
            // PasswordPolicySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.groupBoxAdditionalPolicies);
            this.Controls.Add(this.groupBoxScreening);
            this.Controls.Add(this.labelOverview);
            this.Name = "PasswordPolicySettings";
            this.Size = new System.Drawing.Size(747, 533);
            this.Load += new System.EventHandler(this.PasswordPolicySettings_Load);
            this.groupBoxAdditionalPolicies.ResumeLayout(false);
            this.groupBoxAdditionalPolicies.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMaxPasswordLengthHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLowercaseHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUppercaseHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNumberHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSymbolsHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMinPasswordLengthHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaximumPasswordLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinimumPasswordLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNormailzeFirstHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMinRequiredDistanceHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinRequiredDistance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPasswordSimilarityHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRepeatingCharacterCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRepeatingCharacterBlockingHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUserEmailBlockingHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUserNameBlockingHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUserDisplayNameBlockingHelp)).EndInit();
            this.groupBoxScreening.ResumeLayout(false);
            this.groupBoxScreening.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRootPasswordDetectHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUseFuzzyLogicHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRejectPasswordHelp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxMaxPasswordLengthHelp;
        private System.Windows.Forms.PictureBox pictureBoxUppercaseHelp;
        private System.Windows.Forms.PictureBox pictureBoxLowercaseHelp;
        private System.Windows.Forms.PictureBox pictureBoxNumberHelp;
        private System.Windows.Forms.PictureBox pictureBoxNormailzeFirstHelp;
        private System.Windows.Forms.PictureBox pictureBoxMinRequiredDistanceHelp;
        private System.Windows.Forms.CheckBox checkBoxNormalizeFirst;
        private System.Windows.Forms.Label labelMinRequiredDistance;
        private System.Windows.Forms.NumericUpDown numericUpDownMinRequiredDistance;
        private System.Windows.Forms.PictureBox pictureBoxPasswordSimilarityHelp;
        private System.Windows.Forms.CheckBox checkBoxEnablePasswordSimilarityBlocking;
        private System.Windows.Forms.GroupBox groupBoxAdditionalPolicies;
        private System.Windows.Forms.PictureBox pictureBoxUserEmailBlockingHelp;
        private System.Windows.Forms.CheckBox checkBoxUserEmailBlocking;
        private System.Windows.Forms.PictureBox pictureBoxUserNameBlockingHelp;
        private System.Windows.Forms.CheckBox checkBoxUserNameBlocking;
        private System.Windows.Forms.PictureBox pictureBoxUserDisplayNameBlockingHelp;
        private System.Windows.Forms.CheckBox checkBoxUserDisplayNameBlocking;
        private System.Windows.Forms.GroupBox groupBoxScreening;
        private System.Windows.Forms.PictureBox pictureBoxRootPasswordDetectHelp;
        private System.Windows.Forms.CheckBox checkBoxRootPasswordDetect;
        private System.Windows.Forms.PictureBox pictureBoxUseFuzzyLogicHelp;
        private System.Windows.Forms.PictureBox pictureBoxRejectPasswordHelp;
        private System.Windows.Forms.CheckBox checkBoxFuzzyPasswordMatching;
        private System.Windows.Forms.CheckBox checkBoxRejectCommonPasswords;
        private System.Windows.Forms.LinkLabel labelOverview;
        private System.Windows.Forms.Label labelRepeatingCharacters;
        private System.Windows.Forms.NumericUpDown numericUpDownRepeatingCharacterCount;
        private System.Windows.Forms.PictureBox pictureBoxRepeatingCharacterBlockingHelp;
        private System.Windows.Forms.CheckBox checkBoxRepeatCharacterBlockingEnabled;
        private System.Windows.Forms.Label labelMinimumPasswordLength;
        private System.Windows.Forms.NumericUpDown numericUpDownMinimumPasswordLength;
        private System.Windows.Forms.PictureBox pictureBoxMinPasswordLengthHelp;
        private System.Windows.Forms.CheckBox checkBoxMinPasswordLength;
        private System.Windows.Forms.CheckBox checkBoxMaxPasswordLength;
        private System.Windows.Forms.Label labelMaximumPasswordLength;
        private System.Windows.Forms.NumericUpDown numericUpDownMaximumPasswordLength;
        private System.Windows.Forms.PictureBox pictureBoxSymbolsHelp;
        private System.Windows.Forms.CheckBox checkBoxRequireSymbol;
        private System.Windows.Forms.CheckBox checkBoxRequireNumber;
        private System.Windows.Forms.CheckBox checkBoxRequireOneUppercaseChar;
        private System.Windows.Forms.CheckBox checkBoxRequireOneLowercaseChar;
    }
}
