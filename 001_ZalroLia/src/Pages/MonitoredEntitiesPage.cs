/*
 * A Windows Forms page that lets the user choose which directory users get compromised-password
 * checks. All users, selected users, groups or containers, plus a switch for recursive membership
 * checks. The page is a passive view: every button, radio and tree event goes straight to the
 * controller. The controller reads and changes the page through the wrapped controls and the tree
 * and tooltip methods below. The controller gets this page as its ViewContext during construction.
 * Saved settings are first loaded when the window handle is created. The tree has two levels: bold
 * top-level container nodes looked up by name, and child entity nodes keyed by directory path,
 * each carrying an AdAccountInfo in its Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using Newtonsoft.Json;
using System.Drawing;
using System.IO;
using ZalroLia.Models;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;

namespace ZalroLia.Pages
{
    public partial class MonitoredEntitiesPage : UserControl, IWizardPageContent, ISaveablePage, IMonitoredEntitiesPageView
    {
        #region Tooltip Constants
        private const string ToolTipTextDisableRecursion = "Disabling recursive membership checks improves performance by not checking if a user is a member of a nested group. The tradeoff is that you must explicitly monitor all groups containing protected users.";
        #endregion

        /// <summary>
        /// Registered with the help icon in the constructor but only initialized once the handle
        /// exists.
        /// </summary>
        private readonly ITooltipManager tooltipManager;

        private readonly IMonitoredEntitiesPageController controller;

        /// <summary>
        /// InitializeComponent must run before the controls are wrapped, because the designer
        /// fields are null until then. ViewContext is assigned last so the controller receives a
        /// fully built view.
        /// </summary>
        public MonitoredEntitiesPage(IMonitoredEntitiesPageController controller)
        {
            this.controller = controller;
            InitializeComponent();

            this.HandleCreated += MonitoredEntitiesPage_HandleCreated;

            TreeViewEntities = new ControlAbstraction<TreeView>(tvEntities);
            ButtonSave = new ControlAbstraction<Button>(btnSave);
            ButtonRevert = new ControlAbstraction<Button>(btnRevert);
            ButtonRemove = new ControlAbstraction<Button>(btnRemove);
            ButtonAddContainer = new ControlAbstraction<Button>(btnAddOU);
            ButtonAddUserOrGroup = new ControlAbstraction<Button>(btnAddUserGroup);
            CheckBoxDisableRecursion = new ControlAbstraction<CheckBox>(checkBoxDisableRecursion);

            tooltipManager = new TooltipManager();
            tooltipManager.RegisterTooltip(pictureBoxDisableRecursionHelp, "Disable Recursive Membership Checks", ToolTipIcon.Info, ToolTipTextDisableRecursion, true);

            this.controller.ViewContext = this;

        }

        /// <summary>
        /// Unsubscribes itself so tooltip setup and the settings load run once, even if WinForms
        /// recreates the handle and raises HandleCreated again.
        /// </summary>
        private void MonitoredEntitiesPage_HandleCreated(object sender, EventArgs e)
        {
            this.HandleCreated -= MonitoredEntitiesPage_HandleCreated;

            tooltipManager.Initialize(this);
            RevertChanges();
        }


        public event EventHandler ValidationExecuted;

        public bool HasUnsavedChanges => controller.IsDirty;
        public UserControl AsUserControl => this;
        public bool IsValid => controller.IsValid;
        /// <summary>
        /// Going back is allowed only while the controller reports valid settings.
        /// </summary>
        public bool CanGoBack => IsValid;

        public IControl TreeViewEntities { get; }
        public IControl ButtonSave { get; }
        public IControl ButtonRevert { get; }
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
        /// The setter writes both radios. Each raises CheckedChanged, so one assignment can notify
        /// the controller twice.
        /// </summary>
        public bool EnforceForAllUsers { get { return radAllUsers.Checked; } set { radAllUsers.Checked = value; radSelectedUsers.Checked = !value; } }

        /// <summary>
        /// True only for child entity nodes. Top-level container nodes have no Parent, so selecting
        /// a heading counts as no selection.
        /// </summary>
        public bool EntitySelected => tvEntities.SelectedNode != null && tvEntities.SelectedNode.Parent != null;

		public void FireValidationExecuted()
		{
			ValidationExecuted?.Invoke(this, EventArgs.Empty);
		}

		public void BeforeDispose()
        {
            //do nothing
        }

        /// <summary>
        /// Returns false and saves nothing when the controller reports invalid settings.
        /// </summary>
        public bool SaveChanges(bool wait = false)
        {
            if (!IsValid)
            {
                return false;
            }

            controller.SaveSettings();
            return true;
        }

        public void RevertChanges()
        {
            controller.LoadSettings();
        }

        

        public void ConfigureForWizard(PageContentType contentType)
        {
            controller.ConfigureForWizard();
        }

        /// <summary>
        /// Creates the bold container node on first use. Children are keyed by newNodeKey, and a
        /// key already present is skipped, so adding the same path twice keeps the first text and
        /// Tag.
        /// </summary>
        public void AddNodeToContainerNode(string containerNodeName, string containerNodeText, string newNodeKey, string newNodeText, AdAccountInfo accountInfo = null)
        {
            var treeView = tvEntities;
            if (treeView.Nodes[containerNodeName] == null)
            {
                TreeNode containerNode = new TreeNode();
                containerNode.NodeFont = new System.Drawing.Font(treeView.Font, System.Drawing.FontStyle.Bold);
                containerNode.Text = containerNodeText;
                containerNode.Name = containerNodeName;

                treeView.Nodes.Add(containerNode);
                treeView.Nodes[containerNodeName].Text = treeView.Nodes[containerNodeName].Text; //This forces nodes to expand instead of collapsing
            }

            if (!treeView.Nodes[containerNodeName].Nodes.ContainsKey(newNodeKey))
            {
                TreeNode newNode = treeView.Nodes[containerNodeName].Nodes.Add(newNodeKey, newNodeText);
                newNode.Tag = accountInfo;
                // Expands the container after every successful add so new entries stay visible.
                treeView.Nodes[containerNodeName].ExpandAll();
            }
        }

        /// <summary>
        /// Builds one entry per child in tree order, with Name as Path and Text as DisplayName.
        /// Account names are copied only when the Tag is an AdAccountInfo. For example, a container
        /// with two children yields two entries, and a missing container yields an empty array.
        /// </summary>
        public ActiveDirectoryPath[] TreeNodesToADPathArray(string rootNodeName)
        {
            ActiveDirectoryPath[] result;
            TreeNode node = tvEntities.Nodes[rootNodeName];

            if (node != null)
            {
                result = new ActiveDirectoryPath[node.Nodes.Count];

                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    result[i] = new ActiveDirectoryPath() { DisplayName = node.Nodes[i].Text, Path = node.Nodes[i].Name, };
                    AdAccountInfo acct;
                    if (node.Nodes[i].Tag != null && (acct = node.Nodes[i].Tag as AdAccountInfo) != null)
                    {
                        result[i].AccountName = acct.samAccountName;
                        result[i].UserPrincipalName = acct.userPrincipalName;
                    }
                }
            }
            else
            {
                result = new ActiveDirectoryPath[0];
            }

            return result;
        }

        /// <summary>
        /// Clears the existing children but keeps the container node, so an empty array leaves an
        /// existing container as an empty heading and creates none otherwise.
        /// </summary>
        public void LoadTreeViewFromADPathArray(string containerNodeName, string containerNodeText, ActiveDirectoryPath[] paths)
        {
            TreeNode containerNode = tvEntities.Nodes[containerNodeName];

            if (containerNode != null)
            {
                containerNode.Nodes.Clear();
            }

            foreach (ActiveDirectoryPath path in paths)
            {
                // Every loaded node gets a new AdAccountInfo, so its Tag is never null even when
                // the account fields are.
                AddNodeToContainerNode(containerNodeName, containerNodeText, path.Path, path.DisplayName, new AdAccountInfo()
                {
                    samAccountName = path.AccountName,
                    userPrincipalName = path.UserPrincipalName
                });
            }
        }

        /// <summary>
        /// Expects a selected child node, as EntitySelected checks. If it is its container's only
        /// child, the whole container goes: a container with one entry disappears, and one with
        /// three keeps two.
        /// </summary>
        public void RemoveSelectedEntity()
        {
            TreeView treeView = tvEntities;
            // Remove empty container node if we are removing the last item
            if (treeView.SelectedNode.Parent.Nodes.Count == 1)
            {
                treeView.SelectedNode.Parent.Remove();
            }
            else
            {
                //Just remove the selected node
                treeView.SelectedNode.Remove();
            }
        }

        public void ClearEntities()
        {
            tvEntities.Nodes.Clear();
        }

        public void SetToolTipText(IControl control, string text)
        {
            toolTipValidationIssues.SetToolTip(control.AsControl, text);
        }

        /// <summary>
        /// The offset is relative to the control's position in its parent. A control at (61,105)
        /// with point (10,0) shows the balloon at (71,105) in the parent's coordinates.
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
        /// Returns the IAsyncResult from ControlExtensions.DoBeginInvoke. The Invoke method below
        /// uses DoInvoke instead.
        /// </summary>
        public IAsyncResult InvokeAsync(Action action)
        {
            return ControlExtensions.DoBeginInvoke(this, action);
        }

        public void Invoke(Action action)
        {
            ControlExtensions.DoInvoke(this, action);
        }

        #region Event Handlers
        private void btnAddUserGroup_Click(object sender, EventArgs e)
        {
            controller.AddUserOrGroup();
        }

        private void btnAddOU_Click(object sender, EventArgs e)
        {
            controller.AddContainer();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            controller.RemoveEntity();
        }

        /// <summary>
        /// The controller decides which buttons to enable from the new selection, typically through
        /// EntitySelected.
        /// </summary>
        private void tvEntities_AfterSelect(object sender, TreeViewEventArgs e)
        {
            controller.SelectedEntityChanged();
        }

        private void MonitoredEntitiesPage_Load(object sender, EventArgs e)
        {
            //do nothing
        }

        private void btnRevert_Click(object sender, EventArgs e)
        {
			RevertChanges();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The return value is ignored, so an invalid page simply stays unsaved when Save is
            // clicked.
            SaveChanges();
        }

        /// <summary>
        /// Both radios call the same controller method, so switching modes notifies it once for
        /// each radio.
        /// </summary>
        private void radAllUsers_CheckedChanged(object sender, EventArgs e)
        {
            controller.EnforceForAllUsersChanged();
        }

        private void radSelectedUsers_CheckedChanged(object sender, EventArgs e)
        {
            controller.EnforceForAllUsersChanged();
        }

        /// <summary>
        /// The recursion switch has no handler of its own and reports a general settings change.
        /// </summary>
        private void checkBoxDisableRecursion_CheckedChanged(object sender, EventArgs e)
        {
            controller.SettingsChanged();
        }
        #endregion
    }
}
