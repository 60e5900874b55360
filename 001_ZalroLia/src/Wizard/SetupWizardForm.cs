using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;

namespace ZalroLia.Wizard
{
	/// <summary>
	/// The setup wizard window: one page at a time in the host panel, Back, Next and Cancel below.
	/// The controller decides the pages; closing asks it whether the wizard may close.
	/// </summary>
	public class SetupWizardForm : Form, ISetupWizardFormView, IFormSetupWizard
	{
		private readonly ISetupWizardFormController controller;
		private readonly Panel panelPageHost = new Panel { Dock = DockStyle.Fill };
		private readonly Button buttonBack = new Button { Text = "< &Back", Width = 90 };
		private readonly Button buttonNext = new Button { Text = "&Next >", Width = 90 };
		private readonly Button buttonCancel = new Button { Text = "Cancel", Width = 90 };

		public SetupWizardForm(ISetupWizardFormController controller)
		{
			this.controller = controller;
			controller.ViewContext = this;

			Text = "Garsavia for Active Directory Setup";
			ClientSize = new Size(800, 600);
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 42, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
			buttons.Controls.AddRange(new Control[] { buttonCancel, buttonNext, buttonBack });
			Controls.Add(panelPageHost);
			Controls.Add(buttons);
			PanelPageHost = new ControlAbstraction<Panel>(panelPageHost);
			ButtonBack = new ControlAbstraction<Button>(buttonBack);
			ButtonNext = new ControlAbstraction<Button>(buttonNext);

			buttonBack.Click += (s, e) => controller.Back();
			buttonNext.Click += (s, e) => controller.Next();
			buttonCancel.Click += (s, e) => Close();
			Shown += (s, e) => controller.Shown();
			FormClosing += OnFormClosing;
			Disposed += (s, e) => controller.Dispose();
		}

		public IControl PanelPageHost { get; }
		public IControl ButtonBack { get; }
		public IControl ButtonNext { get; }

		public void InvokeAsync(Action action) => this.DoInvokeAsync(action);

		public void Invoke(Action action) => this.DoInvoke(action);

		/// <summary>
		/// A finished wizard closes with OK, an abandoned one with Cancel; the controller may keep it open.
		/// </summary>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			var result = controller.BeforeFormClose(e.CloseReason);
			e.Cancel = result == SetupWizardCloseResult.Cancel;
			if (!e.Cancel)
			{
				DialogResult = result == SetupWizardCloseResult.WizardComplete ? DialogResult.OK : DialogResult.Cancel;
			}
		}
	}
}
