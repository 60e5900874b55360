using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Pages
{
	/// <summary>
	/// Tests one username and password against the policy: the verdict with its icon, and the
	/// checker's messages as a log. A menu page and the wizard's last step.
	/// </summary>
	public class TestPage : UserControl, ITestPageView, IWizardPageContent
	{
		private readonly ITestPageController controller;
		private readonly TextBox textBoxUsername = new TextBox { Location = new Point(15, 62), Width = 250 };
		private readonly TextBox textBoxPassword = new TextBox { Location = new Point(280, 62), Width = 250, UseSystemPasswordChar = true };
		/// <summary>
		/// Stays disabled until the controller enables it.
		/// </summary>
		private readonly Button buttonTest = new Button { Location = new Point(545, 60), Width = 90, Text = "Test", Enabled = false };
		/// <summary>
		/// Placed to the right of the 20-pixel icons at x 15 that share its row.
		/// </summary>
		private readonly Label labelResult = new Label { Location = new Point(40, 100), AutoSize = true, Visible = false, Font = new Font(Control.DefaultFont.FontFamily, 12F, FontStyle.Bold) };
		/// <summary>
		/// All three icons sit at the same spot, hidden, and the controller shows one of them with
		/// the verdict.
		/// </summary>
		private readonly PictureBox pictureBoxGood = Icon(Colors.TestPassword.NotCompromised);
		private readonly PictureBox pictureBoxBad = Icon(Colors.TestPassword.Compromised);
		private readonly PictureBox pictureBoxWarn = Icon(Colors.TestPassword.NotChecked);
		/// <summary>
		/// A single 660-pixel column with no header, so the list reads as a plain log.
		/// </summary>
		private readonly ListView listViewResults = new ListView { Location = new Point(15, 135), Size = new Size(680, 220), View = View.Details, HeaderStyle = ColumnHeaderStyle.None,
			FullRowSelect = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
		private readonly ImageList imageList = new ImageList();

		public TestPage(ITestPageController controller)
		{
			this.controller = controller;
			controller.ViewContext = this;
			// The log is anchored on all sides, so the page starts at its designed size.
			Size = new Size(715, 380);

			Controls.Add(new Label { Location = new Point(12, 10), Size = new Size(680, 30), Text = "Test a user's password against the user's monitoring policy. Nothing is changed in the directory." });
			Controls.Add(new Label { Location = new Point(15, 46), AutoSize = true, Text = "Username (SAM account name, UPN or GUID)" });
			Controls.Add(new Label { Location = new Point(280, 46), AutoSize = true, Text = "Password" });
			// The order sets the image indexes used by AddResultLine: 0 good, 1 bad, 2 warning, 3
			// verbose.
			foreach (var color in new[] { Colors.TestPassword.NotCompromised, Colors.TestPassword.Compromised, Colors.TestPassword.NotChecked, Color.SteelBlue })
			{
				imageList.Images.Add(Dot(color));
			}
			listViewResults.SmallImageList = imageList;
			listViewResults.Columns.Add("Message", 660);
			Controls.AddRange(new Control[] { textBoxUsername, textBoxPassword, buttonTest, pictureBoxGood, pictureBoxBad, pictureBoxWarn, labelResult, listViewResults });

			TextBoxUsername = new ControlAbstraction<TextBox>(textBoxUsername);
			TextBoxPassword = new ControlAbstraction<TextBox>(textBoxPassword);
			ButtonTest = new ControlAbstraction<Button>(buttonTest);
			LabelTestResult = new ControlAbstraction<Label>(labelResult);
			PictureBoxGood = new ControlAbstraction<PictureBox>(pictureBoxGood);
			PictureBoxWarn = new ControlAbstraction<PictureBox>(pictureBoxWarn);
			PictureBoxBad = new ControlAbstraction<PictureBox>(pictureBoxBad);

			textBoxUsername.TextChanged += (s, e) => controller.UsernameOrPasswordChanged();
			textBoxPassword.TextChanged += (s, e) => controller.UsernameOrPasswordChanged();
			textBoxUsername.KeyUp += (s, e) => controller.UsernameOrPasswordKeyUp(e);
			textBoxPassword.KeyUp += (s, e) => controller.UsernameOrPasswordKeyUp(e);
			buttonTest.Click += (s, e) => controller.StartOrStopTest();
			// The image list holds the dot bitmaps, and the page owns it along with the
			// controller.
			Disposed += (s, e) => { imageList.Dispose(); controller.Dispose(); };
		}

		public UserControl AsUserControl => this;
		public IControl TextBoxUsername { get; }
		public IControl TextBoxPassword { get; }
		public IControl ButtonTest { get; }
		public IControl LabelTestResult { get; }
		public IControl PictureBoxGood { get; }
		public IControl PictureBoxWarn { get; }
		public IControl PictureBoxBad { get; }

		/// <summary>
		/// The page is always valid, so it never raises this event; the empty accessors drop any
		/// subscriber.
		/// </summary>
		public event EventHandler ValidationExecuted { add { } remove { } }
		public PageContentType ContentType => PageContentType.Testing;
		public bool IsValid => true;
		public bool CanGoBack => true;
		public bool HasUnsavedChanges => false;

		public void ClearResults() => listViewResults.Items.Clear();

		/// <summary>
		/// Image indexes: 0 good, 1 bad or error, 2 warning, 3 verbose.
		/// </summary>
		public void AddResultLine(string message, int imageIndex)
		{
			listViewResults.Items.Add(new ListViewItem(message, imageIndex));
		}

		/// <summary>
		/// Nothing differs in the wizard.
		/// </summary>
		public void ConfigureForWizard(PageContentType contentType)
		{
		}

		/// <summary>
		/// In the wizard the test runs against the settings chosen so far, saved or not.
		/// </summary>
		public void LoadSettings(GarsaviaForAdCompositeSettings settings) => controller.SetCurrentSettings(settings);

		/// <summary>
		/// There is nothing to store, so the wizard may always leave this step in either direction.
		/// </summary>
		public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction) => true;

		public bool SaveChanges(bool wait = false) => true;

		public void RevertChanges()
		{
		}

		public void InvokeAsync(Action action) => this.DoInvokeAsync(action);

		public void Invoke(Action action) => this.DoInvoke(action);

		private static PictureBox Icon(Color color)
		{
			return new PictureBox { Location = new Point(15, 100), Size = new Size(20, 20), Image = Dot(color), Visible = false };
		}

		/// <summary>
		/// Draws a 14-pixel circle inset by 1 pixel on a 16-pixel bitmap, so the edge is not
		/// clipped. The caller owns the bitmap.
		/// </summary>
		private static Bitmap Dot(Color color)
		{
			var bitmap = new Bitmap(16, 16);
			using (var graphics = Graphics.FromImage(bitmap))
			using (var brush = new SolidBrush(color))
			{
				graphics.FillEllipse(brush, 1, 1, 14, 14);
			}
			return bitmap;
		}
	}
}
