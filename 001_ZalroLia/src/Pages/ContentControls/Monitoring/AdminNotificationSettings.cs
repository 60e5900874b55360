using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Concrete;
using GarsaviaSharedCode.Models;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
	/// <summary>
	/// Administrators' notification addresses and the periodic summary email. Typing in the address
	/// box restarts the validation timer; its expiry is raised as ValidationTimerExpired.
	/// </summary>
	public class AdminNotificationSettings : UserControl
	{
		private readonly TextBox textBoxEmails = new TextBox { Location = new Point(15, 62), Size = new Size(370, 120), Multiline = true, ScrollBars = ScrollBars.Vertical };
		private readonly Label labelValidating = new Label { Location = new Point(395, 62), AutoSize = true, Text = "Validating...", Visible = false, Font = new Font("Segoe UI", 10F, FontStyle.Bold) };
		private readonly CheckBox checkBoxPeriodicSummary = new CheckBox { Location = new Point(15, 195), AutoSize = true, Text = "Send a periodic summary email" };
		private readonly ComboBox comboBoxPeriod = new ComboBox { Location = new Point(15, 220), Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly ComboBox comboBoxTimezone = new ComboBox { Location = new Point(15, 268), Width = 370, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly Timer validationTimer = new Timer { Interval = 1500 };
		private readonly ToolTip validationToolTip = new ToolTip { IsBalloon = true, ToolTipIcon = ToolTipIcon.Warning, ToolTipTitle = "Invalid value" };
		private Control shownOver;

		public AdminNotificationSettings()
		{
			Controls.Add(new Label { Location = new Point(12, 10), Size = new Size(680, 30),
				Text = "Administrators notified of compromised accounts and service problems. One email address a line." });
			Controls.Add(new Label { Text = "Administrator Email Addresses", Location = new Point(15, 46), AutoSize = true });
			Controls.Add(new Label { Text = "Time Zone", Location = new Point(15, 252), AutoSize = true });
			comboBoxPeriod.Items.AddRange(Enum.GetNames(typeof(JobSchedule)));
			comboBoxPeriod.SelectedIndex = 0;
			comboBoxTimezone.Items.AddRange(TimeZoneInfo.GetSystemTimeZones().Select(x => (object)x.Id).ToArray());
			if (!comboBoxTimezone.Items.Contains(TimeZoneInfo.Local.Id))
			{
				comboBoxTimezone.Items.Insert(0, TimeZoneInfo.Local.Id);
			}
			Controls.AddRange(new Control[] { textBoxEmails, labelValidating, checkBoxPeriodicSummary, comboBoxPeriod, comboBoxTimezone });
			Size = new Size(715, 350);

			TextBoxNotificationEmailAddresses = new ControlAbstraction<TextBox>(textBoxEmails);
			LabelValidating = new ControlAbstraction<Label>(labelValidating);
			CheckBoxPeriodicSummary = new ControlAbstraction<CheckBox>(checkBoxPeriodicSummary);
			ComboBoxPeriodicSummaryPeriod = new ControlAbstraction<ComboBox>(comboBoxPeriod);

			textBoxEmails.TextChanged += (s, e) => NotificationEmailsChanged?.Invoke(this, EventArgs.Empty);
			checkBoxPeriodicSummary.CheckedChanged += (s, e) => { comboBoxPeriod.Enabled = checkBoxPeriodicSummary.Checked; SettingChanged?.Invoke(this, EventArgs.Empty); };
			comboBoxPeriod.SelectedIndexChanged += (s, e) => SettingChanged?.Invoke(this, EventArgs.Empty);
			comboBoxTimezone.SelectedIndexChanged += (s, e) => SettingChanged?.Invoke(this, EventArgs.Empty);
			validationTimer.Tick += (s, e) => { validationTimer.Stop(); ValidationTimerExpired?.Invoke(this, EventArgs.Empty); };
			comboBoxPeriod.Enabled = false;
			Disposed += (s, e) => { validationTimer.Dispose(); validationToolTip.Dispose(); };
		}

		public event EventHandler SettingChanged;
		public event EventHandler NotificationEmailsChanged;
		public event EventHandler ValidationTimerExpired;

		public IControl TextBoxNotificationEmailAddresses { get; }
		public IControl LabelValidating { get; }
		public IControl CheckBoxPeriodicSummary { get; }
		public IControl ComboBoxPeriodicSummaryPeriod { get; }

		public bool PeriodicSummaryEmailEnabled { get => checkBoxPeriodicSummary.Checked; set => checkBoxPeriodicSummary.Checked = value; }

		public JobSchedule PeriodicSummaryEmailPeriod
		{
			get => comboBoxPeriod.SelectedIndex < 0 ? JobSchedule.Weekly : (JobSchedule)comboBoxPeriod.SelectedIndex;
			set => comboBoxPeriod.SelectedIndex = (int)value;
		}

		/// <summary>
		/// Setting it restarts the timer.
		/// </summary>
		public bool ValidationTimerEnabled
		{
			get => validationTimer.Enabled;
			set { validationTimer.Stop(); validationTimer.Enabled = value; }
		}

		/// <summary>
		/// A time zone id; an unknown or empty id selects the local time zone.
		/// </summary>
		public string Timezone
		{
			get => comboBoxTimezone.SelectedItem as string;
			set
			{
				int index = comboBoxTimezone.Items.IndexOf(value ?? string.Empty);
				comboBoxTimezone.SelectedIndex = index >= 0 ? index : comboBoxTimezone.Items.IndexOf(TimeZoneInfo.Local.Id);
			}
		}

		public void SetValidationToolTipText(IControl control, string text) => validationToolTip.SetToolTip(control.AsControl, text);

		/// <summary>
		/// Shown only over a control on screen.
		/// </summary>
		public void ShowValidationToolTip(IControl control, Point point, int duration, string text)
		{
			if (control.AsControl.Visible)
			{
				shownOver = control.AsControl;
				validationToolTip.Show(text, shownOver, point, duration);
			}
		}

		public void ClearToolTip()
		{
			if (shownOver != null)
			{
				validationToolTip.Hide(shownOver);
				shownOver = null;
			}
			validationToolTip.RemoveAll();
		}
	}
}
