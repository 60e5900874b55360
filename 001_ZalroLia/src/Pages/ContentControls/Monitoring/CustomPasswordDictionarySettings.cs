using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Concrete;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
	/// <summary>
	/// The custom password dictionary: a switch and the words, one a line.
	/// </summary>
	public class CustomPasswordDictionarySettings : UserControl
	{
		private readonly CheckBox checkBoxEnabled = new CheckBox { Location = new Point(15, 45), AutoSize = true, Text = "Reject passwords containing these words" };
		private readonly TextBox textBoxEntries = new TextBox { Location = new Point(15, 72), Size = new Size(370, 240), Multiline = true, ScrollBars = ScrollBars.Vertical };

		public CustomPasswordDictionarySettings()
		{
			Controls.Add(new Label { Location = new Point(12, 10), Size = new Size(680, 30),
				Text = "Words of your business (company, product and place names) that passwords may not contain. One word a line." });
			Controls.Add(checkBoxEnabled);
			Controls.Add(textBoxEntries);
			Size = new Size(715, 350);
			CustomDictionaryEdit = new ControlAbstraction<TextBox>(textBoxEntries);
			checkBoxEnabled.CheckedChanged += (s, e) => CustomDictionaryEnabledChanged?.Invoke(this, EventArgs.Empty);
			textBoxEntries.TextChanged += (s, e) => SettingChanged?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler CustomDictionaryEnabledChanged;
		public event EventHandler SettingChanged;

		public IControl CustomDictionaryEdit { get; }

		public bool CustomPasswordDictionaryEnabled { get => checkBoxEnabled.Checked; set => checkBoxEnabled.Checked = value; }

		/// <summary>
		/// The lines trimmed, blank ones left out.
		/// </summary>
		public IEnumerable<string> CustomPasswordDictionaryEntries
		{
			get => textBoxEntries.Lines.Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
			set => textBoxEntries.Lines = value?.ToArray() ?? new string[0];
		}

		public void EnableCustomDictionaryControls() => textBoxEntries.Enabled = true;

		public void DisableCustomDictionaryControls() => textBoxEntries.Enabled = false;
	}
}
