using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Concrete;

namespace ZalroLia.Pages.ContentControls
{
	/// <summary>
	/// API timeout and endpoint, and the outbound proxy of this machine. It only holds values and
	/// raises events; the page's controller loads, tests and saves them.
	/// </summary>
	public class NetworkSettings : UserControl
	{
		private readonly NumericUpDown numericUpDownTimeout = new NumericUpDown { Location = new Point(15, 60), Width = 100, Minimum = 1000, Maximum = 300000, Increment = 1000, Value = 20000 };
		private readonly TextBox textBoxEndpoint = new TextBox { Location = new Point(15, 110), Width = 370 };
		private readonly Button buttonDefaultEndpoint = new Button { Location = new Point(395, 108), Width = 90, Text = "Use Default" };
		private readonly CheckBox checkBoxBypassProxy = new CheckBox { Location = new Point(15, 136), AutoSize = true, Text = "Bypass proxy for the Garsavia API" };
		private readonly Button buttonTest = new Button { Location = new Point(15, 162), Width = 120, Text = "Test Connection" };
		private readonly Label labelTestStatus = new Label { Location = new Point(145, 167), AutoSize = true };
		private readonly TextBox textBoxProxyAddress = new TextBox { Location = new Point(15, 225), Width = 290 };
		private readonly TextBox textBoxProxyPort = new TextBox { Location = new Point(315, 225), Width = 70 };
		private readonly TextBox textBoxProxyUser = new TextBox { Location = new Point(15, 270), Width = 180 };
		private readonly TextBox textBoxProxyPassword = new TextBox { Location = new Point(205, 270), Width = 180, UseSystemPasswordChar = true };

		public NetworkSettings()
		{
			var labelOverview = new LinkLabel { Location = new Point(12, 10), Size = new Size(680, 30), Text = "Set how Garsavia for Active Directory reaches the Garsavia API.  More Info" };
			labelOverview.LinkArea = new LinkArea(labelOverview.Text.Length - 9, 9);
			labelOverview.LinkClicked += (s, e) => OpenWebHelp?.Invoke(this, EventArgs.Empty);
			Controls.Add(labelOverview);
			AddLabel("API Timeout (milliseconds)", 15, 44);
			AddLabel("Garsavia API Endpoint", 15, 94);
			AddLabel("Proxy Address", 15, 209);
			AddLabel("Port", 315, 209);
			AddLabel("Proxy Username", 15, 254);
			AddLabel("Proxy Password", 205, 254);
			Controls.AddRange(new Control[] { numericUpDownTimeout, textBoxEndpoint, buttonDefaultEndpoint, checkBoxBypassProxy, buttonTest, labelTestStatus,
				textBoxProxyAddress, textBoxProxyPort, textBoxProxyUser, textBoxProxyPassword });
			Size = new Size(715, 350);

			foreach (Control control in new Control[] { numericUpDownTimeout, textBoxEndpoint, textBoxProxyAddress, textBoxProxyPort, textBoxProxyUser, textBoxProxyPassword })
			{
				control.TextChanged += (s, e) => SettingChanged?.Invoke(this, EventArgs.Empty);
			}
			numericUpDownTimeout.ValueChanged += (s, e) => SettingChanged?.Invoke(this, EventArgs.Empty);
			checkBoxBypassProxy.CheckedChanged += (s, e) => SettingChanged?.Invoke(this, EventArgs.Empty);
			buttonTest.Click += (s, e) => TestGarsaviaApiConnection?.Invoke(this, EventArgs.Empty);
			buttonDefaultEndpoint.Click += (s, e) => UseDefaultGarsaviaApiEndpoint?.Invoke(this, EventArgs.Empty);

			NumericUpDownTimeout = new ControlAbstraction<NumericUpDown>(numericUpDownTimeout);
			TextBoxProxyAddress = new ControlAbstraction<TextBox>(textBoxProxyAddress);
			TextBoxProxyPort = new ControlAbstraction<TextBox>(textBoxProxyPort);
			TextBoxProxyUser = new ControlAbstraction<TextBox>(textBoxProxyUser);
			TextBoxProxyPassword = new ControlAbstraction<TextBox>(textBoxProxyPassword);
			ButtonTestGarsaviaApiConnection = new ControlAbstraction<Button>(buttonTest);
			LabelTestGarsaviaApiConnectionStatus = new ControlAbstraction<Label>(labelTestStatus);
		}

		public event EventHandler SettingChanged;
		public event EventHandler OpenWebHelp;
		public event EventHandler TestGarsaviaApiConnection;
		public event EventHandler UseDefaultGarsaviaApiEndpoint;

		public IControl NumericUpDownTimeout { get; }
		public IControl TextBoxProxyAddress { get; }
		public IControl TextBoxProxyPort { get; }
		public IControl TextBoxProxyUser { get; }
		public IControl TextBoxProxyPassword { get; }
		public IControl ButtonTestGarsaviaApiConnection { get; }
		public IControl LabelTestGarsaviaApiConnectionStatus { get; }

		/// <summary>
		/// Milliseconds; values outside the box's range are brought into it.
		/// </summary>
		public int TimeoutValue
		{
			get => (int)numericUpDownTimeout.Value;
			set => numericUpDownTimeout.Value = Math.Max(numericUpDownTimeout.Minimum, Math.Min(numericUpDownTimeout.Maximum, value));
		}

		public string GarsaviaApiEndpoint { get => textBoxEndpoint.Text.Trim(); set => textBoxEndpoint.Text = value ?? string.Empty; }

		public bool GarsaviaApiBypassProxy { get => checkBoxBypassProxy.Checked; set => checkBoxBypassProxy.Checked = value; }

		private void AddLabel(string text, int x, int y)
		{
			Controls.Add(new Label { Text = text, Location = new Point(x, y), AutoSize = true });
		}
	}
}
