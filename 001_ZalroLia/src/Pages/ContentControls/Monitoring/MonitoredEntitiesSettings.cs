/*
 * Provides a settings panel that lists monitored Active Directory entities in a two-level tree:
 * bold top-level category nodes, each holding entity nodes keyed by an identifier. The host page
 * does the work; it handles the forwarded button, selection, checkbox and help-link events and
 * edits the tree through the public methods. Tree contents are saved with TreeNodesToADPathArray
 * and restored with LoadTreeViewFromADPathArray. The help tooltip is registered in the constructor
 * but initialized only once the window handle exists.
 */
using ZalroLia.Abstract;
using ZalroLia.Concrete;
using ZalroLia.Models;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalroLia.Pages.ContentControls.Monitoring
{
	public class MonitoredEntitiesSettings : UserControl
	{
		private const string ToolTipTextDisableRecursion = "Disabling recursive membership checks allows you to monitor just the direct members of a group. This means that you must explicitly monitor all groups containing protected users.";
		private readonly ITooltipManager tooltipManager;

		private PictureBox pictureBoxDisableRecursionHelp;
		private CheckBox checkBoxDisableRecursion;
		private TreeView treeViewEntities;
		private LinkLabel labelMonitoredEntitiesDescription;
		private Button buttonAddUserOrGroup;
		private Button buttonAddContainerOrOU;
		private Button buttonRemoveSelected;
		private ToolTip toolTipValidationIssues;
		private IContainer components = null;

		public MonitoredEntitiesSettings()
		{
			InitializeComponent();
			// The handle does not exist yet during construction, so tooltip setup is deferred to
			// the first HandleCreated.
			this.HandleCreated += MonitoredEntitiesSettings_HandleCreated;

			// These wrappers expose the inner controls to the host as IControl without exposing
			// the WinForms types.
			TreeViewEntities = new ControlAbstraction<TreeView>(treeViewEntities);

			ButtonRemove = new ControlAbstraction<Button>(buttonRemoveSelected);
			ButtonAddContainer = new ControlAbstraction<Button>(buttonAddContainerOrOU);
			ButtonAddUserOrGroup = new ControlAbstraction<Button>(buttonAddUserOrGroup);
			CheckBoxDisableRecursion = new ControlAbstraction<CheckBox>(checkBoxDisableRecursion);

			tooltipManager = new TooltipManager();

			tooltipManager.RegisterTooltip(pictureBoxDisableRecursionHelp, "Disable Recursive Membership Checks", ToolTipIcon.Info, ToolTipTextDisableRecursion, true);
		}

		/// <summary>
		/// Each event is raised from a private designer handler; all except OpenWebHelp pass along
		/// the original control as sender.
		/// </summary>
		public event EventHandler AddUserOrGroup;
		public event EventHandler AddOuOrContainer;
		public event EventHandler RemoveSelected;
		public event EventHandler<TreeViewEventArgs> SelectionChanged;
		public event EventHandler SettingChanged;
		public event EventHandler OpenWebHelp;

		public IControl TreeViewEntities { get; }
		public IControl ButtonRemove { get; }
		public IControl ButtonAddUserOrGroup { get; }
		public IControl ButtonAddContainer { get; }
		public IControl CheckBoxDisableRecursion { get; }

		public bool DisableRecursion
		{
			get => checkBoxDisableRecursion.Checked;
			set => checkBoxDisableRecursion.Checked = value;
		}

		/// <summary>
		/// True only for an entity node; category nodes sit at the root and have no Parent.
		/// </summary>
		public bool EntitySelected
		{
			get => treeViewEntities.SelectedNode != null && treeViewEntities.SelectedNode.Parent != null;
		}

		/// <summary>
		/// Returns 0 when the "nodeUsers" category does not exist, for example after its last child
		/// is removed.
		/// </summary>
		public int GetDirectlyMonitoredUserCount()
		{
			TreeView treeView = this.treeViewEntities;
			TreeNode treeNode = treeView.Nodes["nodeUsers"];

			if (treeNode == null)
			{
				return 0;
			}

			return treeView.Nodes["nodeUsers"].Nodes.Count;
		}

		/// <summary>
		/// Creates the category node on first use, so callers never add categories themselves. A
		/// key already under that category is ignored: two calls with the same newNodeKey leave one
		/// child.
		/// </summary>
		public void AddNodeToContainerNode(string containerNodeName, string containerNodeText, string newNodeKey, string newNodeText, AdAccountInfo accountInfo = null)
		{
			TreeView treeView = this.treeViewEntities;
			if (treeView.Nodes[containerNodeName] == null)
			{
				TreeNode treeNode = new TreeNode();
				treeNode.NodeFont = new Font(treeView.Font, FontStyle.Bold);
				treeNode.Text = containerNodeText;
				treeNode.Name = containerNodeName;
				treeView.Nodes.Add(treeNode);
				treeView.Nodes[containerNodeName].Text = treeView.Nodes[containerNodeName].Text;
			}
			if (!treeView.Nodes[containerNodeName].Nodes.ContainsKey(newNodeKey))
			{
				TreeNode treeNode = treeView.Nodes[containerNodeName].Nodes.Add(newNodeKey, newNodeText);
				// Tag may be null when no accountInfo is passed; TreeNodesToADPathArray then
				// leaves NativeGuid unset.
				treeNode.Tag = accountInfo;
				treeView.Nodes[containerNodeName].ExpandAll();
			}
		}

		/// <summary>
		/// Builds one path per child of the category in tree order, or an empty array when the
		/// category is absent.
		/// </summary>
		public GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.ActiveDirectoryPath[] TreeNodesToADPathArray(string rootNodeName)
		{
			GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.ActiveDirectoryPath[] paths;
			TreeNode rootNode = this.treeViewEntities.Nodes[rootNodeName];
			if (rootNode != null)
			{
				paths = new GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.ActiveDirectoryPath[rootNode.Nodes.Count];
				for (int i = 0; i < rootNode.Nodes.Count; i++)
				{
					paths[i] = new GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.ActiveDirectoryPath
					{
						DisplayName = rootNode.Nodes[i].Text
					};
					if (rootNode.Nodes[i].Tag != null && (rootNode.Nodes[i].Tag is AdAccountInfo accountInfo))
					{
						paths[i].NativeGuid = accountInfo.NativeGuid;
					}
				}
			}
			else
			{
				paths = new GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.ActiveDirectoryPath[0];
			}
			return paths;
		}

		/// <summary>
		/// Existing children are cleared but the category node is kept; an empty array leaves it
		/// with no children. Each path is keyed by NativeGuid, so two paths with the same GUID
		/// produce one node.
		/// </summary>
		public void LoadTreeViewFromADPathArray(string containerNodeName, string containerNodeText, GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.ActiveDirectoryPath[] paths)
		{
			TreeNode treeNode = this.treeViewEntities.Nodes[containerNodeName];
			if (treeNode != null)
			{
				treeNode.Nodes.Clear();
			}
			foreach (GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.ActiveDirectoryPath path in paths)
			{
				AddNodeToContainerNode(containerNodeName, containerNodeText, path.NativeGuid, path.DisplayName, new AdAccountInfo { NativeGuid = path.NativeGuid });
			}
		}

		/// <summary>
		/// Expects an entity node to be selected, as EntitySelected reports. Removing the last
		/// child removes its category too, so no empty category remains.
		/// </summary>
		public void RemoveSelectedEntity()
		{
			TreeView treeView = this.treeViewEntities;
			if (treeView.SelectedNode.Parent.Nodes.Count == 1)
			{
				treeView.SelectedNode.Parent.Remove();
			}
			else
			{
				treeView.SelectedNode.Remove();
			}
		}

		public void ClearEntities()
		{
			treeViewEntities.Nodes.Clear();
		}

		public void SetToolTipText(IControl control, string text)
		{
			toolTipValidationIssues.SetToolTip(control.AsControl, text);
		}

		/// <summary>
		/// The point is an offset from the control's location in its parent's coordinates: a
		/// control at (12, 380) with point (10, 5) shows the balloon at (22, 385).
		/// </summary>
		public void ShowToolTip(IControl control, Point point, string text, int duration)
		{
			control.AsControl.Focus();
			toolTipValidationIssues.Show(text, control.AsControl.Parent, new Point(control.Location.X + point.X, control.Location.Y + point.Y), duration);
		}

		public void ClearToolTip()
		{
			toolTipValidationIssues.RemoveAll();
		}

		/// <summary>
		/// Unsubscribes first so initialization runs only once, even if the handle is recreated.
		/// </summary>
		private void MonitoredEntitiesSettings_HandleCreated(object sender, EventArgs e)
		{
			this.HandleCreated -= MonitoredEntitiesSettings_HandleCreated;

			this.tooltipManager.Initialize(this); // Using a control HandleCreated event to ensure that the control has been added to the Control heirarchy
		}

		private void buttonAddUserOrGroup_Click(object sender, EventArgs e)
		{
			AddUserOrGroup?.Invoke(sender, e);
		}

		private void buttonAddContainerOrOU_Click(object sender, EventArgs e)
		{
			AddOuOrContainer?.Invoke(sender, e);
		}

		private void buttonRemoveSelected_Click(object sender, EventArgs e)
		{
			RemoveSelected?.Invoke(sender, e);
		}

		private void treeViewEntities_AfterSelect(object sender, TreeViewEventArgs e)
		{
			SelectionChanged?.Invoke(sender, e);
		}

		private void checkBoxDisableRecursion_CheckedChanged(object sender, EventArgs e)
		{
			SettingChanged?.Invoke(sender, e);
		}

		/// <summary>
		/// Marks the link visited before raising OpenWebHelp with this control as sender.
		/// </summary>
		private void MoreInfoLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			labelMonitoredEntitiesDescription.LinkVisited = true;
			this.OpenWebHelp?.Invoke(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The remove button starts disabled; only the host can enable it through ButtonRemove. The
		/// LinkArea makes the 9 characters from index 150 of the label text the clickable link.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.pictureBoxDisableRecursionHelp = new PictureBox();
			this.checkBoxDisableRecursion = new CheckBox();
			this.treeViewEntities = new TreeView();
			this.labelMonitoredEntitiesDescription = new LinkLabel();
			this.buttonAddUserOrGroup = new Button();
			this.buttonAddContainerOrOU = new Button();
			this.buttonRemoveSelected = new Button();
			this.toolTipValidationIssues = new ToolTip(this.components);
			((ISupportInitialize)this.pictureBoxDisableRecursionHelp).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBoxDisableRecursionHelp
			// 
			this.pictureBoxDisableRecursionHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.pictureBoxDisableRecursionHelp.Image = ZalroLia.Properties.Resources._100_1004932_png_question_mark_question_mark_vector_icon_transparent;
			this.pictureBoxDisableRecursionHelp.Location = new Point(229, 416);
			this.pictureBoxDisableRecursionHelp.Name = "pictureBoxDisableRecursionHelp";
			this.pictureBoxDisableRecursionHelp.Size = new Size(16, 16);
			this.pictureBoxDisableRecursionHelp.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBoxDisableRecursionHelp.TabIndex = 39;
			this.pictureBoxDisableRecursionHelp.TabStop = false;
			// 
			// checkBoxDisableRecursion
			// 
			this.checkBoxDisableRecursion.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkBoxDisableRecursion.AutoSize = true;
			this.checkBoxDisableRecursion.Location = new Point(12, 415);
			this.checkBoxDisableRecursion.Name = "checkBoxDisableRecursion";
			this.checkBoxDisableRecursion.Size = new Size(211, 17);
			this.checkBoxDisableRecursion.TabIndex = 38;
			this.checkBoxDisableRecursion.Text = "Disable Recursive Membership Checks";
			this.checkBoxDisableRecursion.UseVisualStyleBackColor = true;
			this.checkBoxDisableRecursion.CheckedChanged += new EventHandler(this.checkBoxDisableRecursion_CheckedChanged);
			// 
			// treeViewEntities
			// 
			this.treeViewEntities.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.treeViewEntities.HideSelection = false;
			this.treeViewEntities.Location = new Point(12, 53);
			this.treeViewEntities.Name = "treeViewEntities";
			this.treeViewEntities.Size = new Size(720, 321);
			this.treeViewEntities.TabIndex = 37;
			this.treeViewEntities.AfterSelect += new TreeViewEventHandler(this.treeViewEntities_AfterSelect);
			// 
			// labelMonitoredEntitiesDescription
			// 
			this.labelMonitoredEntitiesDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.labelMonitoredEntitiesDescription.Location = new Point(9, 9);
			this.labelMonitoredEntitiesDescription.Name = "labelMonitoredEntitiesDescription";
			this.labelMonitoredEntitiesDescription.Size = new Size(723, 29);
			this.labelMonitoredEntitiesDescription.TabIndex = 36;
			this.labelMonitoredEntitiesDescription.Text = "Specify which Active Directory users require compromised password checks.  You can add individual users, groups, or containers/organizational units.  More Info\r\n";
			this.labelMonitoredEntitiesDescription.LinkArea = new LinkArea(150, 9);
			this.labelMonitoredEntitiesDescription.LinkClicked += new LinkLabelLinkClickedEventHandler(this.MoreInfoLink_LinkClicked);
			// 
			// buttonAddUserOrGroup
			// 
			this.buttonAddUserOrGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonAddUserOrGroup.Location = new Point(12, 380);
			this.buttonAddUserOrGroup.Name = "buttonAddUserOrGroup";
			this.buttonAddUserOrGroup.Size = new Size(105, 23);
			this.buttonAddUserOrGroup.TabIndex = 33;
			this.buttonAddUserOrGroup.Text = "Add User/Group";
			this.buttonAddUserOrGroup.UseVisualStyleBackColor = true;
			this.buttonAddUserOrGroup.Click += new EventHandler(this.buttonAddUserOrGroup_Click);
			// 
			// buttonAddContainerOrOU
			// 
			this.buttonAddContainerOrOU.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.buttonAddContainerOrOU.Location = new Point(123, 380);
			this.buttonAddContainerOrOU.Name = "buttonAddContainerOrOU";
			this.buttonAddContainerOrOU.Size = new Size(105, 23);
			this.buttonAddContainerOrOU.TabIndex = 35;
			this.buttonAddContainerOrOU.Text = "Add Container/OU";
			this.buttonAddContainerOrOU.UseVisualStyleBackColor = true;
			this.buttonAddContainerOrOU.Click += new EventHandler(this.buttonAddContainerOrOU_Click);
			// 
			// buttonRemoveSelected
			// 
			this.buttonRemoveSelected.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonRemoveSelected.Enabled = false;
			this.buttonRemoveSelected.Location = new Point(627, 380);
			this.buttonRemoveSelected.Name = "buttonRemoveSelected";
			this.buttonRemoveSelected.Size = new Size(105, 23);
			this.buttonRemoveSelected.TabIndex = 34;
			this.buttonRemoveSelected.Text = "Remove Selected";
			this.buttonRemoveSelected.UseVisualStyleBackColor = true;
			this.buttonRemoveSelected.Click += new EventHandler(this.buttonRemoveSelected_Click);
			// 
			// toolTipValidationIssues
			// 
			this.toolTipValidationIssues.IsBalloon = true;
			this.toolTipValidationIssues.ShowAlways = true;
			this.toolTipValidationIssues.ToolTipIcon = ToolTipIcon.Warning;
			this.toolTipValidationIssues.ToolTipTitle = "Invalid Selection";
			// 
			// MonitoredEntitiesSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.pictureBoxDisableRecursionHelp);
			this.Controls.Add(this.checkBoxDisableRecursion);
			this.Controls.Add(this.treeViewEntities);
			this.Controls.Add(this.labelMonitoredEntitiesDescription);
			this.Controls.Add(this.buttonAddUserOrGroup);
			this.Controls.Add(this.buttonAddContainerOrOU);
			this.Controls.Add(this.buttonRemoveSelected);
			this.Name = "MonitoredEntitiesSettings";
			this.Size = new Size(747, 444);
			((ISupportInitialize)this.pictureBoxDisableRecursionHelp).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
