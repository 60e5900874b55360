namespace ZalroLia.Pages.ContentControls
{
    partial class EmailSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelOverview = new System.Windows.Forms.LinkLabel();
            this.maskedTextBoxPort = new System.Windows.Forms.MaskedTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.labelHost = new System.Windows.Forms.Label();
            this.textBoxHost = new System.Windows.Forms.TextBox();
            this.labelSenderEmailAddress = new System.Windows.Forms.Label();
            this.textBoxSenderEmailAddress = new System.Windows.Forms.TextBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.checkBoxSecureConnectionEnabled = new System.Windows.Forms.CheckBox();
            this.groupBoxSmtpServer = new System.Windows.Forms.GroupBox();
            this.labelNoteToUser = new System.Windows.Forms.Label();
            this.buttonVerifySettings = new System.Windows.Forms.Button();
            this.pictureBoxSecureConnectionHelp = new System.Windows.Forms.PictureBox();
            this.radioButtonUseGarsaviaSmtpServer = new System.Windows.Forms.RadioButton();
            this.radioButtonCustomSmtpServer = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxSmtpServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSecureConnectionHelp)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelOverview
            // 
            this.labelOverview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOverview.LinkArea = new System.Windows.Forms.LinkArea(130, 9);
            this.labelOverview.Location = new System.Drawing.Point(15, 15);
            this.labelOverview.Name = "labelOverview";
            this.labelOverview.Size = new System.Drawing.Size(720, 30);
            this.labelOverview.TabIndex = 0;
            this.labelOverview.TabStop = true;
            this.labelOverview.Text = "Choose the SMTP server to use when sending email alerts to users and administrato" +
    "rs. By default the Garsavia SMTP server is used.   More Info";
            this.labelOverview.UseCompatibleTextRendering = true;
            this.labelOverview.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.MoreInfoLink_LinkClicked);
            // 
            // maskedTextBoxPort
            // 
            this.maskedTextBoxPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.maskedTextBoxPort.Location = new System.Drawing.Point(652, 51);
            this.maskedTextBoxPort.Mask = "09999";
            this.maskedTextBoxPort.Name = "maskedTextBoxPort";
            this.maskedTextBoxPort.PromptChar = ' ';
            this.maskedTextBoxPort.Size = new System.Drawing.Size(51, 20);
            this.maskedTextBoxPort.TabIndex = 3;
            this.maskedTextBoxPort.TextChanged += new System.EventHandler(this.maskedTextBoxSmtpPort_TextChanged);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(636, 54);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(10, 13);
            this.label6.TabIndex = 20;
            this.label6.Text = ":";
            // 
            // labelHost
            // 
            this.labelHost.AutoSize = true;
            this.labelHost.Location = new System.Drawing.Point(6, 35);
            this.labelHost.Name = "labelHost";
            this.labelHost.Size = new System.Drawing.Size(29, 13);
            this.labelHost.TabIndex = 19;
            this.labelHost.Text = "Host";
            // 
            // textBoxHost
            // 
            this.textBoxHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxHost.Location = new System.Drawing.Point(9, 51);
            this.textBoxHost.Name = "textBoxHost";
            this.textBoxHost.Size = new System.Drawing.Size(621, 20);
            this.textBoxHost.TabIndex = 2;
            this.textBoxHost.TextChanged += new System.EventHandler(this.textBoxSmtpHost_TextChanged);
            // 
            // labelSenderEmailAddress
            // 
            this.labelSenderEmailAddress.AutoSize = true;
            this.labelSenderEmailAddress.Location = new System.Drawing.Point(6, 81);
            this.labelSenderEmailAddress.Name = "labelSenderEmailAddress";
            this.labelSenderEmailAddress.Size = new System.Drawing.Size(110, 13);
            this.labelSenderEmailAddress.TabIndex = 22;
            this.labelSenderEmailAddress.Text = "Sender Email Address";
            // 
            // textBoxSenderEmailAddress
            // 
            this.textBoxSenderEmailAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSenderEmailAddress.Location = new System.Drawing.Point(9, 97);
            this.textBoxSenderEmailAddress.Name = "textBoxSenderEmailAddress";
            this.textBoxSenderEmailAddress.Size = new System.Drawing.Size(621, 20);
            this.textBoxSenderEmailAddress.TabIndex = 4;
            this.textBoxSenderEmailAddress.TextChanged += new System.EventHandler(this.textBoxSenderEmailAddress_TextChanged);
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(6, 127);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(55, 13);
            this.labelUsername.TabIndex = 24;
            this.labelUsername.Text = "Username";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUsername.Location = new System.Drawing.Point(9, 143);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(621, 20);
            this.textBoxUsername.TabIndex = 5;
            this.textBoxUsername.TextChanged += new System.EventHandler(this.textBoxUsername_TextChanged);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(6, 175);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(53, 13);
            this.labelPassword.TabIndex = 26;
            this.labelPassword.Text = "Password";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPassword.Location = new System.Drawing.Point(9, 191);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(621, 20);
            this.textBoxPassword.TabIndex = 6;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
            // 
            // checkBoxSecureConnectionEnabled
            // 
            this.checkBoxSecureConnectionEnabled.AutoSize = true;
            this.checkBoxSecureConnectionEnabled.Checked = true;
            this.checkBoxSecureConnectionEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSecureConnectionEnabled.Location = new System.Drawing.Point(9, 226);
            this.checkBoxSecureConnectionEnabled.Name = "checkBoxSecureConnectionEnabled";
            this.checkBoxSecureConnectionEnabled.Size = new System.Drawing.Size(60, 17);
            this.checkBoxSecureConnectionEnabled.TabIndex = 7;
            this.checkBoxSecureConnectionEnabled.Text = "Secure";
            this.checkBoxSecureConnectionEnabled.UseVisualStyleBackColor = true;
            this.checkBoxSecureConnectionEnabled.CheckedChanged += new System.EventHandler(this.checkBoxSecureConnectionEnabled_CheckedChanged);
            // 
            // groupBoxSmtpServer
            // 
            this.groupBoxSmtpServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSmtpServer.Controls.Add(this.labelNoteToUser);
            this.groupBoxSmtpServer.Controls.Add(this.buttonVerifySettings);
            this.groupBoxSmtpServer.Controls.Add(this.pictureBoxSecureConnectionHelp);
            this.groupBoxSmtpServer.Controls.Add(this.textBoxSenderEmailAddress);
            this.groupBoxSmtpServer.Controls.Add(this.checkBoxSecureConnectionEnabled);
            this.groupBoxSmtpServer.Controls.Add(this.textBoxHost);
            this.groupBoxSmtpServer.Controls.Add(this.labelPassword);
            this.groupBoxSmtpServer.Controls.Add(this.labelHost);
            this.groupBoxSmtpServer.Controls.Add(this.textBoxPassword);
            this.groupBoxSmtpServer.Controls.Add(this.label6);
            this.groupBoxSmtpServer.Controls.Add(this.labelUsername);
            this.groupBoxSmtpServer.Controls.Add(this.maskedTextBoxPort);
            this.groupBoxSmtpServer.Controls.Add(this.textBoxUsername);
            this.groupBoxSmtpServer.Controls.Add(this.labelSenderEmailAddress);
            this.groupBoxSmtpServer.Location = new System.Drawing.Point(15, 118);
            this.groupBoxSmtpServer.Name = "groupBoxSmtpServer";
            this.groupBoxSmtpServer.Size = new System.Drawing.Size(719, 344);
            this.groupBoxSmtpServer.TabIndex = 277;
            this.groupBoxSmtpServer.TabStop = false;
            this.groupBoxSmtpServer.Text = "SMTP Server";
            // 
            // labelNoteToUser
            // 
            this.labelNoteToUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNoteToUser.AutoSize = true;
            this.labelNoteToUser.Location = new System.Drawing.Point(9, 315);
            this.labelNoteToUser.Name = "labelNoteToUser";
            this.labelNoteToUser.Size = new System.Drawing.Size(527, 13);
            this.labelNoteToUser.TabIndex = 279;
            this.labelNoteToUser.Text = "Note: connections to your SMTP server will originate from Garsavia’s servers and wi" +
    "ll traverse the public Internet.";
            // 
            // buttonVerifySettings
            // 
            this.buttonVerifySettings.Location = new System.Drawing.Point(9, 267);
            this.buttonVerifySettings.Name = "buttonVerifySettings";
            this.buttonVerifySettings.Size = new System.Drawing.Size(107, 23);
            this.buttonVerifySettings.TabIndex = 8;
            this.buttonVerifySettings.Text = "Verify Settings";
            this.buttonVerifySettings.UseVisualStyleBackColor = true;
            this.buttonVerifySettings.Click += new System.EventHandler(this.buttonVerifySettings_Click);
            // 
            // pictureBoxSecureConnectionHelp
            // 
            this.pictureBoxSecureConnectionHelp.Image = global::ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
            this.pictureBoxSecureConnectionHelp.Location = new System.Drawing.Point(70, 226);
            this.pictureBoxSecureConnectionHelp.Name = "pictureBoxSecureConnectionHelp";
            this.pictureBoxSecureConnectionHelp.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxSecureConnectionHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxSecureConnectionHelp.TabIndex = 277;
            this.pictureBoxSecureConnectionHelp.TabStop = false;
            // 
            // radioButtonUseGarsaviaSmtpServer
            // 
            this.radioButtonUseGarsaviaSmtpServer.Checked = true;
            this.radioButtonUseGarsaviaSmtpServer.Cursor = System.Windows.Forms.Cursors.Default;
            this.radioButtonUseGarsaviaSmtpServer.Location = new System.Drawing.Point(3, 3);
            this.radioButtonUseGarsaviaSmtpServer.Name = "radioButtonUseGarsaviaSmtpServer";
            this.radioButtonUseGarsaviaSmtpServer.Size = new System.Drawing.Size(205, 24);
            this.radioButtonUseGarsaviaSmtpServer.TabIndex = 0;
            this.radioButtonUseGarsaviaSmtpServer.TabStop = true;
            this.radioButtonUseGarsaviaSmtpServer.Text = "Use Garsavia SMTP Server (Default)";
            this.radioButtonUseGarsaviaSmtpServer.UseVisualStyleBackColor = true;
            this.radioButtonUseGarsaviaSmtpServer.CheckedChanged += new System.EventHandler(this.radioButtonSmtpServer_CheckedChanged);
            // 
            // radioButtonCustomSmtpServer
            // 
            this.radioButtonCustomSmtpServer.Location = new System.Drawing.Point(3, 28);
            this.radioButtonCustomSmtpServer.Name = "radioButtonCustomSmtpServer";
            this.radioButtonCustomSmtpServer.Size = new System.Drawing.Size(186, 24);
            this.radioButtonCustomSmtpServer.TabIndex = 1;
            this.radioButtonCustomSmtpServer.Text = "Use my SMTP server";
            this.radioButtonCustomSmtpServer.UseVisualStyleBackColor = true;
            this.radioButtonCustomSmtpServer.CheckedChanged += new System.EventHandler(this.radioButtonSmtpServer_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioButtonUseGarsaviaSmtpServer);
            this.panel1.Controls.Add(this.radioButtonCustomSmtpServer);
            this.panel1.Location = new System.Drawing.Point(15, 48);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(254, 54);
            this.panel1.TabIndex = 278;
            // 
            // EmailSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBoxSmtpServer);
            this.Controls.Add(this.labelOverview);
            this.Name = "EmailSettings";
            this.Size = new System.Drawing.Size(747, 476);
            this.Load += new System.EventHandler(this.EmailSettings_Load);
            this.groupBoxSmtpServer.ResumeLayout(false);
            this.groupBoxSmtpServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSecureConnectionHelp)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButtonUseGarsaviaSmtpServer;
        private System.Windows.Forms.RadioButton radioButtonCustomSmtpServer;
        private System.Windows.Forms.Label labelNoteToUser;
        private System.Windows.Forms.LinkLabel labelOverview;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxPort;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label labelHost;
        private System.Windows.Forms.TextBox textBoxHost;
        private System.Windows.Forms.Label labelSenderEmailAddress;
        private System.Windows.Forms.TextBox textBoxSenderEmailAddress;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.CheckBox checkBoxSecureConnectionEnabled;
        private System.Windows.Forms.GroupBox groupBoxSmtpServer;
        private System.Windows.Forms.PictureBox pictureBoxSecureConnectionHelp;
        private System.Windows.Forms.Button buttonVerifySettings;
    }
}
