using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;

namespace ZalroLia.Dialogs
{
	/// <summary>
	/// The first scan of the domain's passwords: progress while it runs, then the results form in
	/// its place. The scan starts when the form shows.
	/// </summary>
	public class InitialScanForm : Form, IInitialScanFormView
	{
		private readonly IInitialScanFormController controller;
		private readonly Func<IInitialScanResultsFormView> resultsViewFactory;
		private readonly IMessageBoxProvider messageBoxProvider;
		private readonly Panel panelHeader = new Panel { Dock = DockStyle.Top, Height = 60, BackColor = Color.FromArgb(0, 70, 127) };
		private readonly ProgressBar progressBar = new ProgressBar { Location = new Point(20, 80), Width = 460 };
		private readonly Label labelItem = new Label { Location = new Point(20, 110), Size = new Size(460, 22), AutoEllipsis = true };
		private readonly Button buttonCancel = new Button { Text = "Cancel", Location = new Point(390, 145), Width = 90 };

		public InitialScanForm(IInitialScanFormController controller, Func<IInitialScanResultsFormView> resultsViewFactory, IMessageBoxProvider messageBoxProvider)
		{
			this.controller = controller;
			this.resultsViewFactory = resultsViewFactory;
			this.messageBoxProvider = messageBoxProvider;
			// Assigned before the controls are built, so PanelHeader and ButtonCancel are still
			// null at this point.
			controller.ViewContext = this;

			Text = "Garsavia for Active Directory - Initial Password Scan";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = false;
			ClientSize = new Size(500, 185);
			panelHeader.Controls.Add(new Label { Dock = DockStyle.Fill, ForeColor = Color.White, Font = new Font(Control.DefaultFont.FontFamily, 11F, FontStyle.Bold), Padding = new Padding(10),
				Text = "Scanning the passwords of the domain's users for weak and compromised passwords." });
			Controls.AddRange(new Control[] { panelHeader, progressBar, labelItem, buttonCancel });
			PanelHeader = new ControlAbstraction<Panel>(panelHeader);
			ButtonCancel = new ControlAbstraction<Button>(buttonCancel);

			buttonCancel.Click += (s, e) => controller.Cancel();
			Shown += (s, e) => controller.Start();
			// Only user closes consult the controller; true keeps the form open. Closes made from
			// code, as in ShowResults, always go through.
			FormClosing += (s, e) => e.Cancel = e.CloseReason == CloseReason.UserClosing && controller.NotifyFormClosing();
			Disposed += (s, e) => controller.Dispose();
		}

		public IControl ButtonCancel { get; }
		public IControl PanelHeader { get; }

		public void SetProgress(int done, int total, string itemText)
		{
			// Same clamping as the progress dialog: done 12 of 10 shows 10, and a total of 0
			// becomes a Maximum of 1.
			progressBar.Maximum = Math.Max(total, 1);
			progressBar.Value = Math.Min(Math.Max(done, 0), progressBar.Maximum);
			labelItem.Text = itemText;
		}

		/// <summary>
		/// A failed scan is reported, a cancelled one just closes; otherwise the results take over.
		/// </summary>
		public void ShowResults(InitialScanResults scanResults)
		{
			// Checked before the general error case because a cancellation also sets Error.
			// TaskCanceledException derives from OperationCanceledException, so it also closes
			// quietly.
			if (scanResults.Error is OperationCanceledException)
			{
				Close();
				return;
			}
			if (scanResults.Error != null)
			{
				messageBoxProvider.Show(this, $"The scan failed: {scanResults.Error.Message}", "Garsavia for Active Directory", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Close();
				return;
			}
			// Hidden so that only the results window is visible. The results are owned by this
			// form's Owner rather than by the hidden form, and this form closes only after the
			// results are dismissed.
			Hide();
			using (var results = resultsViewFactory())
			{
				results.ShowReport(Owner, scanResults);
			}
			Close();
		}

		public void InvokeAsync(Action action) => this.DoInvokeAsync(action);

		public void Invoke(Action action) => this.DoInvoke(action);
	}
}
