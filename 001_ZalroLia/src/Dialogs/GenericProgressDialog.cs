using System;
using System.Windows.Forms;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;

namespace ZalroLia.Dialogs
{
	/// <summary>
	/// Modal progress for a long job (CSV export): a bar, the current item and a Cancel button. The job
	/// starts once the dialog shows; Cancel (or closing the window) only raises the flag the job reads.
	/// </summary>
	public class GenericProgressDialog : Form, IGenericProgressDialog
	{
		private readonly IGenericProgressDialogController controller;
		private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top, Height = 22 };
		private readonly Label labelItem = new Label { Dock = DockStyle.Top, Height = 24, AutoEllipsis = true };
		private readonly Button buttonCancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, Height = 28 };
		private Action workAction;
		private bool working;

		public GenericProgressDialog(IGenericProgressDialogController controller)
		{
			this.controller = controller;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new System.Drawing.Size(420, 90);
			Padding = new Padding(10);
			Controls.AddRange(new Control[] { labelItem, progressBar, buttonCancel });
			buttonCancel.Click += (s, e) => Cancel();
			// The work runs on the UI thread inside Shown. The work action, or the DoWork handlers
			// if there is none, is invoked directly.
			Shown += (s, e) => RunWork();
			FormClosing += (s, e) =>
			{
				// While work runs, a user close becomes a cancel request. Closes made through this
				// class's Close clear working first, so they go through.
				if (working && e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					Cancel();
				}
			};
			// The controller is disposed with the form, not on close.
			Disposed += (s, e) => controller.Dispose();
			controller.ViewContext = this;
		}

		public bool Cancelled { get; private set; }

		public event EventHandler DoWork;

		public event EventHandler CancelledChanged;

		public DialogResult ShowModal(IWin32Window parent, string caption, Action workAction)
		{
			this.workAction = workAction;
			Text = caption;
			return ShowDialog(parent);
		}

		/// <summary>
		/// With a null action, RunWork raises DoWork instead.
		/// </summary>
		public DialogResult ShowModal(IWin32Window parent, string caption) => ShowModal(parent, caption, null);

		public void SetProgress(int done, int total, string itemText)
		{
			// Maximum is at least 1, so a total of 0 still works. Value is clamped to 0..Maximum
			// because an out-of-range Value throws; for example, done 12 of 10 shows 10, and done
			// -3 shows 0.
			progressBar.Maximum = Math.Max(total, 1);
			progressBar.Value = Math.Min(Math.Max(done, 0), progressBar.Maximum);
			labelItem.Text = itemText;
		}

		public void Cancel()
		{
			// Repeated calls are ignored, so CancelledChanged is raised only once.
			if (Cancelled)
				return;
			Cancelled = true;
			buttonCancel.Enabled = false;
			labelItem.Text = "Cancelling...";
			CancelledChanged?.Invoke(this, EventArgs.Empty);
		}

		public new void Close()
		{
			// Cleared first so FormClosing lets this close through. Because this method hides
			// Close rather than overriding it, a call through a Form reference keeps the flag set.
			working = false;
			base.Close();
		}

		public void InvokeAsync(Action action)
		{
			this.DoInvokeAsync(action);
		}

		public void Invoke(Action action)
		{
			this.DoInvoke(action);
		}

		private void RunWork()
		{
			working = true;
			try
			{
				if (workAction != null)
					workAction();
				else
					DoWork?.Invoke(this, EventArgs.Empty);
			}
			finally
			{
				// Cleared even if the work throws.
				working = false;
			}
		}
	}
}
