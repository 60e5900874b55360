using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Controls;
using ZalroLia.Models;

namespace ZalroLia.Dialogs
{
	/// <summary>
	/// The first scan's results: one checkable row per user, counts below, and the remediations to
	/// apply to the checked users. Rows come from the controller in its sort order.
	/// </summary>
	public class InitialScanResultsForm : Form, IInitialScanResultsFormView
	{
		/// <summary>
		/// The blank first column holds the check boxes and gets a width of 28; every other column
		/// gets 110.
		/// </summary>
		private static readonly string[] Columns = { "", "Username", "Password Weak/Compromised", "Accounts with Same Password", "Administrator", "Password Never Expires", "Password Expired", "Account Stale", "Remediation" };
		private readonly IInitialScanResultsFormController controller;
		private readonly ISaveFileDialogProvider saveFileDialogProvider;
		private readonly DoubleBufferedListView listViewUsers = new DoubleBufferedListView { Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
		private readonly Button buttonExportToCsv = new Button { Text = "Export to CSV", AutoSize = true };
		/// <summary>
		/// The index order matches the captions array and the Label properties, from 0 for Users to
		/// 7 for Stale; the length must equal the summary's ColumnCount.
		/// </summary>
		private readonly Label[] counts = new Label[8];
		private bool filling;
		private int rowCount;

		public InitialScanResultsForm(IInitialScanResultsFormController controller, ISaveFileDialogProvider saveFileDialogProvider)
		{
			this.controller = controller;
			this.saveFileDialogProvider = saveFileDialogProvider;
			controller.ViewContext = this;

			Text = "Garsavia for Active Directory - Initial Password Scan Results";
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(1120, 560);
			foreach (var column in Columns)
			{
				listViewUsers.Columns.Add(column, column.Length == 0 ? 28 : 110);
			}
			listViewUsers.Columns[1].Width = 150;

			var summary = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 50, ColumnCount = 8, RowCount = 2 };
			// Must be the same length as counts, or the loop runs past the end of the array.
			string[] captions = { "Users", "Weak Passwords", "Compromised Passwords", "Sharing Passwords", "Administrators", "Never Expire", "Expired", "Stale" };
			for (int i = 0; i < counts.Length; i++)
			{
				summary.Controls.Add(new Label { Text = captions[i], AutoSize = true }, i, 0);
				summary.Controls.Add(counts[i] = new Label { AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold) }, i, 1);
			}
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, Padding = new Padding(4) };
			// Check changes are made on the controller's items, so the rows are rebuilt afterwards
			// to show them.
			AddButton(buttons, "Check All", () => Refill(() => controller.SetCheckStateAllItems(true)));
			AddButton(buttons, "Check Compromised", () => Refill(() => controller.SetCheckStateAllCompromisedItems(true)));
			AddButton(buttons, "Invert Checks", () => Refill(controller.ToggleCheckStateAllItems));
			AddButton(buttons, "Force Password Change", controller.ConfirmForcePasswordChangeCheckedAccounts);
			AddButton(buttons, "Disable Account", controller.ConfirmDisableCheckedAccounts);
			AddButton(buttons, "Clear Remediation", controller.ConfirmClearRemediationOnCheckedAccounts);
			buttons.Controls.Add(buttonExportToCsv);
			AddButton(buttons, "Apply and Close", controller.ConfirmApplyRemediationsAndExit);
			AddButton(buttons, "Cancel", controller.ConfirmCancelExit);
			// The order of adding matters for docking. The Fill list goes first and takes only the
			// space left over, while buttons, added last, sit at the very bottom below the
			// summary.
			Controls.Add(listViewUsers);
			Controls.Add(summary);
			Controls.Add(buttons);

			ListViewUsers = new ControlAbstraction<ListView>(listViewUsers);
			ButtonExportToCsv = new ControlAbstraction<Button>(buttonExportToCsv);
			LabelUserCount = new ControlAbstraction<Label>(counts[0]);
			LabelWeakPasswordUserCount = new ControlAbstraction<Label>(counts[1]);
			LabelCompromisedPasswordUserCount = new ControlAbstraction<Label>(counts[2]);
			LabelAccountsSharingPasswordsCount = new ControlAbstraction<Label>(counts[3]);
			LabelAdminCount = new ControlAbstraction<Label>(counts[4]);
			LabelNonExpiringUserCount = new ControlAbstraction<Label>(counts[5]);
			LabelExpiredUserCount = new ControlAbstraction<Label>(counts[6]);
			LabelStaleAccountCount = new ControlAbstraction<Label>(counts[7]);

			buttonExportToCsv.Click += (s, e) => ExportToCsv();
			listViewUsers.ColumnClick += (s, e) => controller.Sort(e.Column);
			listViewUsers.ItemChecked += (s, e) =>
			{
				// Adding rows with Checked set raises ItemChecked; the filling flag keeps that
				// from writing back. A row index equals the item index because rows are added in
				// order.
				if (!filling)
				{
					controller.GetItem(e.Item.Index).Checked = e.Item.Checked;
				}
			};
			FormClosing += (s, e) => e.Cancel = e.CloseReason == CloseReason.UserClosing && controller.NotifyFormClosing();
			Disposed += (s, e) => controller.Dispose();
		}

		public IControl ListViewUsers { get; }
		public IControl ButtonExportToCsv { get; }
		public IControl LabelUserCount { get; }
		public IControl LabelWeakPasswordUserCount { get; }
		public IControl LabelCompromisedPasswordUserCount { get; }
		public IControl LabelAccountsSharingPasswordsCount { get; }
		public IControl LabelAdminCount { get; }
		public IControl LabelNonExpiringUserCount { get; }
		public IControl LabelExpiredUserCount { get; }
		public IControl LabelStaleAccountCount { get; }

		/// <summary>
		/// EndListUpdate asks the controller for items 0 to RowCount-1.
		/// </summary>
		public int RowCount
		{
			get => rowCount;
			set => rowCount = value;
		}

		public void ShowReport(IWin32Window parent, InitialScanResults scanResults)
		{
			// Reload comes first so the rows exist before the dialog appears.
			controller.Reload(scanResults);
			ShowDialog(parent);
		}

		/// <summary>
		/// Pairs with EndListUpdate, which does the actual rebuild and ends the update.
		/// </summary>
		public void BeginListUpdate() => listViewUsers.BeginUpdate();

		/// <summary>
		/// The rows are rebuilt from the controller's items.
		/// </summary>
		public void EndListUpdate()
		{
			filling = true;
			try
			{
				listViewUsers.Items.Clear();
				for (int i = 0; i < rowCount; i++)
				{
					var item = controller.GetItem(i);
					listViewUsers.Items.Add(new ListViewItem(new[] { "", item.AccountName, item.BadPasswordText, item.NumberOfAccountsWithSameHash.ToString(), YesNo(item.IsAdministrator),
						YesNo(item.PasswordNeverExpires), YesNo(item.PasswordExpired), YesNo(item.AccountStale), item.SelectedRemediationText })
					{
						Checked = item.Checked,
						ForeColor = item.BadPassword ? Color.Firebrick : SystemColors.WindowText,
					});
				}
			}
			finally
			{
				// Cleared before EndUpdate, and always reached, so later user checks are recorded
				// again.
				filling = false;
				listViewUsers.EndUpdate();
			}
		}

		public void UpdateColumnHeader(int sortColumnIndex, bool sortAscending)
		{
			for (int i = 0; i < Columns.Length; i++)
			{
				// The checkbox column never shows an arrow. For example, column 2 sorted ascending
				// reads "Password Weak/Compromised" followed by an up triangle.
				listViewUsers.Columns[i].Text = Columns[i] + (i == sortColumnIndex && i > 0 ? (sortAscending ? " \u25B2" : " \u25BC") : "");
			}
		}

		public void InvokeAsync(Action action) => this.DoInvokeAsync(action);

		public void Invoke(Action action) => this.DoInvoke(action);

		private void Refill(Action change)
		{
			change();
			BeginListUpdate();
			EndListUpdate();
		}

		private void ExportToCsv()
		{
			string file = saveFileDialogProvider.Show(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), controller.GetDefaultReportFilename(), "csv", "CSV files (*.csv)|*.csv", "Export to CSV");
			// A null or empty name means the save dialog was cancelled, so nothing is exported.
			if (!string.IsNullOrEmpty(file))
			{
				controller.ExportToCsv(file);
			}
		}

		private static void AddButton(Control parent, string text, Action click)
		{
			var button = new Button { Text = text, AutoSize = true };
			button.Click += (s, e) => click();
			parent.Controls.Add(button);
		}

		private static string YesNo(bool value) => value ? "Yes" : "No";
	}
}
