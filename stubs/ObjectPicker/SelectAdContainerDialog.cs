// Stands in for the product's container selection dialog (assembly GarsaviaSelectAdContainerDialog, not in the
// project): a plain WinForms tree of the containers and organizational units of the directory stand-in.
using System;
using System.Drawing;
using System.DirectoryServices;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GarsaviaSharedCode.Abstract.ActiveDirectory;

namespace GarsaviaStubs.ObjectPicker
{
	/// <summary>
	/// Shows the domain's containers and OUs as a tree; SelectedContainerPath is the distinguished name of
	/// the node selected when OK is pressed.
	/// </summary>
	public class SelectAdContainerDialog : IDisposable
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;

		public SelectAdContainerDialog(IAdDataAccessProvider adDataAccessProvider)
		{
			this.adDataAccessProvider = adDataAccessProvider;
		}

		public string SelectedContainerPath { get; private set; }

		public string Title { get; set; } = "Select Container";

		public DialogResult ShowDialog()
		{
			using (var form = new Form { Text = Title, ClientSize = new Size(420, 360), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false })
			{
				var tree = new TreeView { Location = new Point(8, 8), Size = new Size(404, 310), HideSelection = false, Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
				string nc = adDataAccessProvider.GetDomainNamingContexts().DefaultNamingContext;
				var root = tree.Nodes.Add(nc, nc);
				root.Tag = nc;
				var containers = adDataAccessProvider.GetChildObjects(nc, SearchScope.Subtree, "(|(objectClass=organizationalUnit)(objectClass=container))", new[] { "cn" }, CancellationToken.None)
					.Select(x => x.DistinguishedName).OrderBy(x => x.Length).ThenBy(x => x, StringComparer.OrdinalIgnoreCase);
				foreach (string dn in containers)
				{
					var parent = tree.Nodes.Find(dn.Substring(dn.IndexOf(',') + 1), true).FirstOrDefault() ?? root;
					parent.Nodes.Add(dn, dn.Substring(dn.IndexOf('=') + 1, dn.IndexOf(',') - dn.IndexOf('=') - 1)).Tag = dn;
				}

				root.Expand();
				string selected = null;
				tree.AfterSelect += (s, e) => selected = e.Node.Tag as string;
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(256, 326), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
				var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, 326), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
				form.Controls.AddRange(new Control[] { tree, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				var result = form.ShowDialog();
				SelectedContainerPath = result == DialogResult.OK ? selected : null;
				return SelectedContainerPath == null ? DialogResult.Cancel : result;
			}
		}

		public void Dispose()
		{
		}
	}
}
