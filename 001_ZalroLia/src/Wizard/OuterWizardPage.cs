using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;

namespace ZalroLia.Wizard
{
	/// <summary>
	/// The wizard's welcome and end pages: a header and one or two blocks of text.
	/// </summary>
	public class OuterWizardPage : UserControl, IOuterWizardPage
	{
		private readonly Label labelHeader = new Label { Dock = DockStyle.Top, Height = 50, Font = new Font(Control.DefaultFont.FontFamily, 14F, FontStyle.Bold), Padding = new Padding(10, 10, 10, 0) };
		private readonly Label labelDetails = new Label { Dock = DockStyle.Top, Height = 220, Padding = new Padding(12, 6, 12, 6) };
		private readonly Label labelAdditionalDetails = new Label { Dock = DockStyle.Fill, Padding = new Padding(12, 6, 12, 6), ForeColor = Color.DarkSlateBlue };

		public OuterWizardPage()
		{
			Controls.Add(labelAdditionalDetails);
			Controls.Add(labelDetails);
			Controls.Add(labelHeader);
		}

		public UserControl AsUserControl => this;
		public string HeaderText { get => labelHeader.Text; set => labelHeader.Text = value; }
		public string Details { get => labelDetails.Text; set => labelDetails.Text = value; }
		public string AdditionalDetails { get => labelAdditionalDetails.Text; set => labelAdditionalDetails.Text = value; }
	}
}
