using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaStubs.ObjectPicker;

namespace ZalroLia.Concrete
{
	/// <summary>
	/// Adds a policy's monitored users, groups and containers from the directory pickers to an entity
	/// tree, and reads the tree back with the full entries. Used by the Monitoring Policies page and
	/// the wizard's Monitored Entities step, which show the same tree.
	/// </summary>
	public class MonitoredEntityPicker
	{
		public const string NodeUsers = "nodeUsers", NodeGroups = "nodeGroups", NodeContainers = "nodeContainers";
		public const string TextUsers = "Users", TextGroups = "Groups", TextContainers = "Containers/OUs";
		private const int MaxDirectlyMonitoredUsers = 250;

		/// <summary>
		/// The tree's AddNodeToContainerNode.
		/// </summary>
		public delegate void AddNode(string containerNodeName, string containerNodeText, string newNodeKey, string newNodeText, AdAccountInfo accountInfo);

		private readonly Func<IDirectoryObjectPickerDialog> objectPickerFactory;
		private readonly Func<ISelectAdContainerDialog> containerDialogFactory;
		private readonly IAdDataAccessProvider adDataAccessProvider;
		/// <summary>
		/// Full directory entries by native GUID. The tree keeps only name and GUID, so the path and
		/// account names the service needs come from here when the tree is read back.
		/// </summary>
		private readonly Dictionary<string, ActiveDirectoryPathV5> knownEntities = new Dictionary<string, ActiveDirectoryPathV5>(StringComparer.OrdinalIgnoreCase);

		public MonitoredEntityPicker(Func<IDirectoryObjectPickerDialog> objectPickerFactory, Func<ISelectAdContainerDialog> containerDialogFactory,
			IAdDataAccessProvider adDataAccessProvider)
		{
			this.objectPickerFactory = objectPickerFactory;
			this.containerDialogFactory = containerDialogFactory;
			this.adDataAccessProvider = adDataAccessProvider;
		}

		/// <summary>
		/// Forgets the entries known so far and keeps these.
		/// </summary>
		public void Remember(IEnumerable<ActiveDirectoryPathV5> entries)
		{
			knownEntities.Clear();
			foreach (var entry in entries.Where(x => x.NativeGuid != null))
			{
				knownEntities[entry.NativeGuid] = entry;
			}
		}

		/// <summary>
		/// The tree's nodes under one root as full entries.
		/// </summary>
		public ActiveDirectoryPathV5[] EntitiesOf(ActiveDirectoryPath[] nodes)
		{
			return nodes
				.Select(x => x.NativeGuid != null && knownEntities.TryGetValue(x.NativeGuid, out var entry) ? entry : new ActiveDirectoryPathV5 { DisplayName = x.DisplayName, NativeGuid = x.NativeGuid })
				.ToArray();
		}

		/// <summary>
		/// Users and groups from the object picker; false if it was cancelled. A user past the limit of
		/// directly monitored users, or an object whose GUID cannot be read, is left out and returned.
		/// </summary>
		public bool PickUsersAndGroups(IWin32Window owner, int directUserCount, AddNode addNode,
			out Dictionary<string, IEnumerable<string>> skipped, out List<string> notAdded)
		{
			skipped = new Dictionary<string, IEnumerable<string>>();
			notAdded = new List<string>();
			using (var picker = objectPickerFactory())
			{
				picker.AllowedObjectTypes = picker.DefaultObjectTypes = ObjectTypes.Users | ObjectTypes.Groups;
				picker.AllowedLocations = picker.DefaultLocations = Locations.JoinedDomain;
				picker.MultiSelect = true;
				picker.ShowAdvancedView = false;
				if (picker.ShowDialog(owner) != DialogResult.OK)
				{
					return false;
				}

				foreach (var picked in picker.SelectedObjects)
				{
					var entry = ReadEntity(picked.Path, picked.Name);
					bool isGroup = string.Equals(picked.SchemaClassName, "group", StringComparison.OrdinalIgnoreCase);
					if (entry == null)
					{
						skipped[picked.Path] = new[] { "objectGUID" };
					}
					else if (!isGroup && directUserCount >= MaxDirectlyMonitoredUsers)
					{
						notAdded.Add(entry.AccountName ?? entry.DisplayName);
					}
					else
					{
						directUserCount += isGroup ? 0 : 1;
						Add(addNode, isGroup ? NodeGroups : NodeUsers, isGroup ? TextGroups : TextUsers, entry);
					}
				}
				return true;
			}
		}

		/// <summary>
		/// A container or OU from the container dialog; false if nothing was added. A container whose
		/// GUID cannot be read is returned in skipped.
		/// </summary>
		public bool PickContainer(AddNode addNode, out Dictionary<string, IEnumerable<string>> skipped)
		{
			skipped = new Dictionary<string, IEnumerable<string>>();
			using (var dialog = containerDialogFactory())
			{
				dialog.Title = "Select Container or OU";
				if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(dialog.SelectedContainerPath))
				{
					return false;
				}

				var entry = ReadEntity(dialog.SelectedContainerPath, null);
				if (entry == null)
				{
					skipped[dialog.SelectedContainerPath] = new[] { "objectGUID" };
					return false;
				}

				Add(addNode, NodeContainers, TextContainers, entry);
				return true;
			}
		}

		private void Add(AddNode addNode, string nodeName, string nodeText, ActiveDirectoryPathV5 entry)
		{
			knownEntities[entry.NativeGuid] = entry;
			addNode(nodeName, nodeText, entry.NativeGuid, entry.DisplayName,
				new AdAccountInfo { NativeGuid = entry.NativeGuid, SamAccountName = entry.AccountName, UserPrincipalName = entry.UserPrincipalName });
		}

		/// <summary>
		/// Reads the object's GUID and account names from the directory; null when it cannot be read.
		/// The path may be a distinguished name or an LDAP:// path, and is kept as given.
		/// </summary>
		private ActiveDirectoryPathV5 ReadEntity(string path, string displayName)
		{
			string dn = path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase) ? path.Substring(7) : path;
			var found = adDataAccessProvider.GetChildObjects(dn, SearchScope.Base, "(objectClass=*)", new[] { "objectGUID", "sAMAccountName", "userPrincipalName" }, CancellationToken.None).FirstOrDefault();
			string nativeGuid = found?.Attributes["objectGUID"]?.Value?.AsNativeGuid();
			return nativeGuid == null ? null : new ActiveDirectoryPathV5
			{
				DisplayName = displayName ?? dn,
				NativeGuid = nativeGuid,
				Path = path,
				AccountName = found.Attributes["sAMAccountName"]?.Value as string,
				UserPrincipalName = found.Attributes["userPrincipalName"]?.Value as string
			};
		}
	}
}
