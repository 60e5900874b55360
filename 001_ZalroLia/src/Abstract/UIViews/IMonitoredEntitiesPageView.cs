/*
 * Describes the monitored entities page, which holds users, groups and containers under named
 * container nodes in a tree view. The tree is converted to and from ActiveDirectoryPath arrays,
 * and selection, removal, recursion and tooltips are driven through handles and plain values.
 */
using System.Drawing;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using ZalroLia.Models;

namespace ZalroLia.Abstract.UIViews
{
    public interface IMonitoredEntitiesPageView:
        IBaseDockablePageContent
    {
        // --------------------------------------------------
        // properties
        // --------------------------------------------------
        IControl ButtonSave { get; }
        IControl ButtonRevert { get; }

        IControl TreeViewEntities { get; }

        IControl ButtonRemove { get; }
        
        IControl ButtonAddUserOrGroup { get; }
        IControl ButtonAddContainer { get; }

        IControl CheckBoxDisableRecursion { get; }

        bool DisableRecursion { get; set; }

        bool EntitySelected { get; }


        // --------------------------------------------------
        // methods
        // --------------------------------------------------
        int GetDirectlyMonitoredUserCount();

        /// <summary>
        /// accountInfo is optional and defaults to null, so a node can be added with only its key
        /// and text.
        /// </summary>
        void AddNodeToContainerNode(string containerNodeName, string containerNodeText, string newNodeKey, string newNodeText, AdAccountInfo accountInfo = null);

        /// <summary>
        /// TreeNodesToADPathArray reads the nodes under a root node name, and
        /// LoadTreeViewFromADPathArray fills a named container node. An array from the first can
        /// therefore be passed back to the second.
        /// </summary>
        ActiveDirectoryPath[] TreeNodesToADPathArray(string rootNodeName);

        void LoadTreeViewFromADPathArray(string containerNodeName, string containerNodeText, ActiveDirectoryPath[] paths);

        void RemoveSelectedEntity();

        void ClearEntities();

        void FireValidationExecuted();


        void SetToolTipText(IControl control, string text);

        void ShowToolTip(IControl control, Point point, string text, int duration);

        void ClearToolTip();
    }
}
