/*
 * Hosts a monitored-entities settings control with Save and Revert buttons, and hands all
 * decisions to an injected controller. The constructor gives the controller this page as its view,
 * wraps the two designer buttons as IControl, and subscribes to the settings control's events so
 * that each one becomes a single controller call. Settings are first loaded once the window handle
 * exists, through RevertChanges and the controller's parameterless LoadSettings. Both save paths
 * check controller.IsValid first and save nothing when it is false. Disposing the page disposes
 * the controller and clears the link between the two.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Concrete;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.Settings;

namespace ZalroLia.Wizard.ContentPages
{
    public partial class MonitoredEntitiesPage : UserControl, IWizardPageContent, IMonitoredEntitiesPageView
    {
        /// <summary>
        /// Not readonly because OnDisposed sets it to null once the page is disposed.
        /// </summary>
        private IMonitoredEntitiesPageController controller;
        private readonly IOpener<WebHelpDocsType> webHelpDocOpener;
        /// <summary>
        /// Raised only through FireValidationExecuted.
        /// </summary>
        public event EventHandler ValidationExecuted;

        public MonitoredEntitiesPage(IMonitoredEntitiesPageController controller, IOpener<WebHelpDocsType> webHelpDocOpener)
        {
            this.controller = controller;
            this.webHelpDocOpener = webHelpDocOpener;

            // Must run before the wrappers below, because buttonSave and buttonRevert are created
            // inside InitializeComponent and are null until then.
            InitializeComponent();
            // Loading waits for the handle rather than running in the constructor. The handler
            // unsubscribes itself, so a later handle recreation does not reload and overwrite
            // edits.
            HandleCreated += MonitoredEntitiesPage_HandleCreated;
            Disposed += OnDisposed;

            ButtonSave = new ControlAbstraction<Button>(buttonSave);
            ButtonRevert = new ControlAbstraction<Button>(buttonRevert);

            // The controller gets its view before HookEvents, so any settings-control event that
            // is forwarded later reaches a controller that already has a view.
            this.controller.ViewContext = this;
            HookEvents();
        }

        public PageContentType ContentType => PageContentType.MonitoredEntities;

        public bool HasUnsavedChanges => controller.IsDirty;
        public UserControl AsUserControl => this;
        public bool IsValid => controller.IsValid;
        /// <summary>
        /// Going back is allowed only while the page is valid, so an invalid entry keeps the user
        /// on this page.
        /// </summary>
        public bool CanGoBack => IsValid;
        public IControl TreeViewEntities => monitoredEntitiesSettings.TreeViewEntities;
        /// <summary>
        /// Built once in the constructor around the designer buttons. The other IControl members
        /// are read from the settings control on every access.
        /// </summary>
        public IControl ButtonSave { get; }
        public IControl ButtonRevert { get; }
        public IControl ButtonRemove => monitoredEntitiesSettings.ButtonRemove;
        public IControl ButtonAddUserOrGroup => monitoredEntitiesSettings.ButtonAddUserOrGroup;
        public IControl ButtonAddContainer => monitoredEntitiesSettings.ButtonAddContainer;
        public IControl CheckBoxDisableRecursion => monitoredEntitiesSettings.CheckBoxDisableRecursion;

        public bool DisableRecursion
        {
            get => monitoredEntitiesSettings.DisableRecursion;
            set => monitoredEntitiesSettings.DisableRecursion = value;
        }

        public bool EntitySelected => monitoredEntitiesSettings.EntitySelected;

        public void FireValidationExecuted()
        {
            ValidationExecuted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// When IsValid is false this returns false and saves nothing. Otherwise it calls the
        /// controller's parameterless SaveSettings and returns true once that call returns.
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

        /// <summary>
        /// Discards edits by reloading from the controller. The same call performs the first load
        /// when the handle is created.
        /// </summary>
        public void RevertChanges()
        {
            controller.LoadSettings();
        }

        public void LoadSettings(GarsaviaForAdCompositeSettings settings)
        {
            controller.LoadSettings(settings);
        }

        /// <summary>
        /// Wizard variant that writes into the shared composite settings object. It uses the same
        /// validity gate as SaveChanges.
        /// </summary>
        public bool SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
        {
            if (!IsValid)
            {
                return false;
            }
            controller.SaveSettings(settings, direction);
            return true;
        }

        public void ConfigureForWizard(PageContentType contentType)
        {
            controller.ConfigureForWizard();
        }

        public int GetDirectlyMonitoredUserCount()
        {
            return monitoredEntitiesSettings.GetDirectlyMonitoredUserCount();
        }

        /// <summary>
        /// This member and the tree and tooltip members after it pass their arguments unchanged to
        /// the hosted settings control.
        /// </summary>
        public void AddNodeToContainerNode(string containerNodeName, string containerNodeText, string newNodeKey, string newNodeText, AdAccountInfo accountInfo = null)
        {
            monitoredEntitiesSettings.AddNodeToContainerNode(containerNodeName, containerNodeText, newNodeKey, newNodeText, accountInfo);
        }

        public ActiveDirectoryPath[] TreeNodesToADPathArray(string rootNodeName)
        {
            return monitoredEntitiesSettings.TreeNodesToADPathArray(rootNodeName);
        }

        public void LoadTreeViewFromADPathArray(string containerNodeName, string containerNodeText, ActiveDirectoryPath[] paths)
        {
            monitoredEntitiesSettings.LoadTreeViewFromADPathArray(containerNodeName, containerNodeText, paths);
        }

        public void RemoveSelectedEntity()
        {
            monitoredEntitiesSettings.RemoveSelectedEntity();
        }

        public void ClearEntities()
        {
            monitoredEntitiesSettings.ClearEntities();
        }

        public void SetToolTipText(IControl control, string text)
        {
            monitoredEntitiesSettings.SetToolTipText(control, text);
        }

        public void ShowToolTip(IControl control, Point point, string text, int duration)
        {
            monitoredEntitiesSettings.ShowToolTip(control, point, text, duration);
        }

        public void ClearToolTip()
        {
            monitoredEntitiesSettings.ClearToolTip();
        }

        public void InvokeAsync(Action action)
        {
            this.DoInvokeAsync(action);
        }

        public void Invoke(Action action)
        {
            this.DoInvoke(action);
        }

        #region Events

        /// <summary>
        /// The controller is disposed while ViewContext still points at this page, and only then is
        /// the link cleared and the field nulled, so the controller keeps no reference to a
        /// disposed view.
        /// </summary>
        private void OnDisposed(object sender, EventArgs e)
        {
            Disposed -= OnDisposed;
            controller.Dispose();
            controller.ViewContext = null;
            controller = null;
        }

        /// <summary>
        /// Each settings-control event maps to exactly one controller method. The Save and Revert
        /// buttons are wired in the designer file instead.
        /// </summary>
        private void HookEvents()
        {
            monitoredEntitiesSettings.AddUserOrGroup += MonitoredEntitiesSettings_AddUserOrGroup;
            monitoredEntitiesSettings.AddOuOrContainer += MonitoredEntitiesSettings_AddOuOrContainer;
            monitoredEntitiesSettings.RemoveSelected += MonitoredEntitiesSettings_RemoveSelected;
            monitoredEntitiesSettings.SelectionChanged += MonitoredEntitiesSettings_SelectionChanged;
            monitoredEntitiesSettings.SettingChanged += MonitoredEntitiesSettings_SettingChanged;
            monitoredEntitiesSettings.OpenWebHelp += OnOpenWebHelp;
        }

        private void MonitoredEntitiesSettings_SettingChanged(object sender, EventArgs e)
        {
            controller.SettingsChanged();
        }

        private void MonitoredEntitiesSettings_SelectionChanged(object sender, TreeViewEventArgs e)
        {
            controller.SelectedEntityChanged();
        }

        private void MonitoredEntitiesSettings_RemoveSelected(object sender, EventArgs e)
        {
            controller.RemoveEntity();
        }

        private void MonitoredEntitiesSettings_AddOuOrContainer(object sender, EventArgs e)
        {
            controller.AddContainer();
        }

        private void MonitoredEntitiesSettings_AddUserOrGroup(object sender, EventArgs e)
        {
            controller.AddUserOrGroup();
        }

        private void buttonRevert_Click(object sender, EventArgs e)
        {
            RevertChanges();
        }

        /// <summary>
        /// Goes through SaveChanges so the validity gate applies. The bool result is dropped, so
        /// clicking Save while the page is invalid changes nothing here.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveChanges();
        }

        /// <summary>
        /// Removes itself first so the initial load runs only for the first handle.
        /// </summary>
        private void MonitoredEntitiesPage_HandleCreated(object sender, EventArgs e)
        {
            HandleCreated -= MonitoredEntitiesPage_HandleCreated;
            RevertChanges();
        }

        /// <summary>
        /// Always opens the same help topic, whichever part of the settings control raised the
        /// request.
        /// </summary>
        private void OnOpenWebHelp(object sender, EventArgs e)
        {
            webHelpDocOpener.Open(WebHelpDocsType.SetupMonitoredEntities);
        }

        #endregion //Events
    }
}
