using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Concrete;

namespace ZalroLia.Wizard
{
	/// <summary>
	/// The frame of every wizard step: title and step text above, the step's content page below.
	/// </summary>
	public class InnerWizardPage : UserControl, IInnerWizardPage
	{
		private readonly Label labelTitle = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font(Control.DefaultFont.FontFamily, 12F, FontStyle.Bold), Padding = new Padding(8, 6, 8, 0) };
		private readonly Label labelHeader = new Label { Dock = DockStyle.Top, Height = 48, Padding = new Padding(10, 2, 10, 2) };
		private readonly Panel panelContentArea = new Panel { Dock = DockStyle.Fill, AutoScroll = true };

		public InnerWizardPage()
		{
			Controls.Add(panelContentArea);
			Controls.Add(new Label { Dock = DockStyle.Top, Height = 2, BorderStyle = BorderStyle.Fixed3D });
			Controls.Add(labelHeader);
			Controls.Add(labelTitle);
			PanelContentArea = new ControlAbstraction<Panel>(panelContentArea);
		}

		public UserControl AsUserControl => this;
		public IWizardPageContent Content { get; set; }
		public IControl PanelContentArea { get; }
		public string HeaderText { get => labelHeader.Text; set => labelHeader.Text = value; }
		public string Title { get => labelTitle.Text; set => labelTitle.Text = value; }
	}
}
