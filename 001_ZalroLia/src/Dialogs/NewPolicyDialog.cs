using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalroLia.Abstract.UIViews;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;

namespace ZalroLia.Dialogs
{
	/// <summary>
	/// Asks which existing policy a new one copies its settings from; the default policy is offered first.
	/// </summary>
	public class NewPolicyDialog : Form, INewPolicyDialogView
	{
		private readonly ListBox listBoxTemplates = new ListBox { Location = new Point(12, 32), Size = new Size(300, 160), DisplayMember = nameof(GarsaviaForAdSharedSettingsV5.MonitoringPolicy.DisplayName) };
		private readonly Button buttonOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 202) };
		private readonly Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 202) };

		public NewPolicyDialog()
		{
			Text = "New Policy";
			ClientSize = new Size(324, 236);
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			Controls.AddRange(new Control[] { new Label { Text = "Copy the settings of this policy:", Location = new Point(12, 12), AutoSize = true }, listBoxTemplates, buttonOk, buttonCancel });
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			listBoxTemplates.SelectedIndexChanged += (s, e) => buttonOk.Enabled = listBoxTemplates.SelectedItem != null;
			listBoxTemplates.DoubleClick += (s, e) => { if (listBoxTemplates.SelectedItem != null) { DialogResult = DialogResult.OK; } };
		}

		public bool ExecuteModal(IWin32Window parent, IReadOnlyList<GarsaviaForAdSharedSettingsV5.MonitoringPolicy> policies, out string templatePolicyId)
		{
			listBoxTemplates.DataSource = policies.OrderByDescending(x => x.IsDefault).ToList();
			listBoxTemplates.SelectedIndex = policies.Any() ? 0 : -1;
			bool ok = ShowDialog(parent) == DialogResult.OK && listBoxTemplates.SelectedItem != null;
			templatePolicyId = ok ? ((GarsaviaForAdSharedSettingsV5.MonitoringPolicy)listBoxTemplates.SelectedItem).Id : null;
			return ok;
		}
	}
}
