using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using GarsaviaStubs.ObjectPicker;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// The users, groups and containers of the default policy, picked from the directory. At least
	/// one is needed. A domain without a default policy gets one when this step is saved.
	/// </summary>
	public class MonitoredEntitiesPageController : BaseWizardPageController<IMonitoredEntitiesPageView>, IMonitoredEntitiesPageController
	{
		private const string NodeUsers = "nodeUsers", NodeGroups = "nodeGroups", NodeContainers = "nodeContainers";
		private const string TextUsers = "Users", TextGroups = "Groups", TextContainers = "Containers/OUs";
		private const int MaxDirectlyMonitoredUsers = 250;
		private readonly Func<IDirectoryObjectPickerDialog> objectPickerFactory;
		private readonly Func<ISelectAdContainerDialog> containerDialogFactory;
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IPagePolicyContentValidator validator;
		private readonly IUniqueIdGenerator idGenerator;
		private readonly Dictionary<string, ActiveDirectoryPathV5> knownEntities = new Dictionary<string, ActiveDirectoryPathV5>(StringComparer.OrdinalIgnoreCase);
		private bool loading;

		public MonitoredEntitiesPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService,
			Func<IDirectoryObjectPickerDialog> objectPickerFactory, Func<ISelectAdContainerDialog> containerDialogFactory,
			IAdDataAccessProvider adDataAccessProvider, IPagePolicyContentValidator validator, IUniqueIdGenerator idGenerator)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
			this.objectPickerFactory = objectPickerFactory;
			this.containerDialogFactory = containerDialogFactory;
			this.adDataAccessProvider = adDataAccessProvider;
			this.validator = validator;
			this.idGenerator = idGenerator;
		}

		public bool IsValid { get; private set; }

		public bool IsDirty { get; private set; }

		public void LoadSettings()
		{
			var settings = TryLoadSettings();
			if (settings != null)
			{
				LoadSettings(settings);
			}
		}

		public void SaveSettings()
		{
			var settings = TryLoadSettings();
			if (settings != null && IsValid)
			{
				SaveSettings(settings, SetupWizardDirectionType.None);
				TrySaveSettings(settings);
			}
		}

		public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			var entities = settings.SharedSettings.DefaultMonitoringPolicy?.MonitoredUsers ?? new MonitoredEntities();
			loading = true;
			try
			{
				knownEntities.Clear();
				foreach (var entry in entities.Users.Concat(entities.Groups).Concat(entities.ContainersOUs).Where(x => x.NativeGuid != null))
				{
					knownEntities[entry.NativeGuid] = entry;
				}
				ViewContext.ClearEntities();
				ViewContext.LoadTreeViewFromADPathArray(NodeUsers, TextUsers, entities.Users);
				ViewContext.LoadTreeViewFromADPathArray(NodeGroups, TextGroups, entities.Groups);
				ViewContext.LoadTreeViewFromADPathArray(NodeContainers, TextContainers, entities.ContainersOUs);
				ViewContext.DisableRecursion = entities.DisableRecursion;
			}
			finally
			{
				loading = false;
			}
			IsDirty = false;
			SelectedEntityChanged();
			Validate();
		}

		public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			var policy = settings.SharedSettings.DefaultMonitoringPolicy;
			if (policy == null)
			{
				settings.SharedSettings.MonitoringPolicies.Add(policy = NewDefaultPolicy());
			}
			Gather(policy.MonitoredUsers);
			IsDirty = false;
		}

		public void ConfigureForWizard()
		{
			ViewContext.ButtonSave.Visible = false;
			ViewContext.ButtonRevert.Visible = false;
		}

		/// <summary>
		/// Users and groups from the object picker. A user past the limit of directly monitored users,
		/// or an object whose GUID cannot be read, is left out and listed to the user.
		/// </summary>
		public void AddUserOrGroup()
		{
			using (var picker = objectPickerFactory())
			{
				picker.AllowedObjectTypes = picker.DefaultObjectTypes = ObjectTypes.Users | ObjectTypes.Groups;
				picker.AllowedLocations = picker.DefaultLocations = Locations.JoinedDomain;
				picker.MultiSelect = true;
				picker.ShowAdvancedView = false;
				if (picker.ShowDialog(ViewContext) != DialogResult.OK)
				{
					return;
				}

				var skipped = new Dictionary<string, IEnumerable<string>>();
				var notAdded = new List<string>();
				int userCount = ViewContext.GetDirectlyMonitoredUserCount();
				foreach (var picked in picker.SelectedObjects)
				{
					var entry = ReadEntity(picked.Path, picked.Name);
					bool isGroup = string.Equals(picked.SchemaClassName, "group", StringComparison.OrdinalIgnoreCase);
					if (entry == null)
					{
						skipped[picked.Path] = new[] { "objectGUID" };
					}
					else if (!isGroup && userCount >= MaxDirectlyMonitoredUsers)
					{
						notAdded.Add(entry.AccountName ?? entry.DisplayName);
					}
					else
					{
						userCount += isGroup ? 0 : 1;
						AddEntity(isGroup ? NodeGroups : NodeUsers, isGroup ? TextGroups : TextUsers, entry);
					}
				}
				NotifySkippedAdObjects(ViewContext, "Some of the selected objects were not added.", skipped);
				NotifyTooManyUsersToAdd(ViewContext, notAdded);
			}
			SettingsChanged();
		}

		public void AddContainer()
		{
			using (var dialog = containerDialogFactory())
			{
				dialog.Title = "Select Container or OU";
				if (dialog.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(dialog.SelectedContainerPath))
				{
					return;
				}
				var entry = ReadEntity(dialog.SelectedContainerPath, null);
				if (entry == null)
				{
					NotifySkippedAdObjects(ViewContext, "The container was not added.", new Dictionary<string, IEnumerable<string>> { [dialog.SelectedContainerPath] = new[] { "objectGUID" } });
					return;
				}
				AddEntity(NodeContainers, TextContainers, entry);
			}
			SettingsChanged();
		}

		public void RemoveEntity()
		{
			if (ViewContext.EntitySelected)
			{
				ViewContext.RemoveSelectedEntity();
				SettingsChanged();
			}
			SelectedEntityChanged();
		}

		public void SelectedEntityChanged()
		{
			ViewContext.ButtonRemove.Enabled = ViewContext.EntitySelected;
		}

		public void SettingsChanged()
		{
			if (loading)
			{
				return;
			}
			IsDirty = true;
			Validate();
		}

		/// <summary>
		/// Only the policy validator's verdict on the entities counts on this step.
		/// </summary>
		private void Validate()
		{
			var entities = new MonitoredEntities();
			Gather(entities);
			var problems = validator.Validate(new MonitoringPolicy { Name = "Default", IsDefault = true, MonitoredUsers = entities }, null)
				.ValidationErrors.Where(x => x.FieldName == "MonitoredUsers").Select(x => x.Message).ToList();
			IsValid = !problems.Any();
			ViewContext.ClearToolTip();
			if (!IsValid)
			{
				ViewContext.SetToolTipText(ViewContext.TreeViewEntities, string.Join(Environment.NewLine, problems));
			}
			ViewContext.FireValidationExecuted();
		}

		private void Gather(MonitoredEntities entities)
		{
			entities.Users = EntitiesOf(NodeUsers);
			entities.Groups = EntitiesOf(NodeGroups);
			entities.ContainersOUs = EntitiesOf(NodeContainers);
			entities.DisableRecursion = ViewContext.DisableRecursion;
		}

		private ActiveDirectoryPathV5[] EntitiesOf(string nodeName)
		{
			return ViewContext.TreeNodesToADPathArray(nodeName)
				.Select(x => x.NativeGuid != null && knownEntities.TryGetValue(x.NativeGuid, out var entry) ? entry : new ActiveDirectoryPathV5 { DisplayName = x.DisplayName, NativeGuid = x.NativeGuid })
				.ToArray();
		}

		private void AddEntity(string nodeName, string nodeText, ActiveDirectoryPathV5 entry)
		{
			knownEntities[entry.NativeGuid] = entry;
			ViewContext.AddNodeToContainerNode(nodeName, nodeText, entry.NativeGuid, entry.DisplayName,
				new AdAccountInfo { NativeGuid = entry.NativeGuid, SamAccountName = entry.AccountName, UserPrincipalName = entry.UserPrincipalName });
		}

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

		/// <summary>
		/// The default policy as the Monitoring Policies page makes it.
		/// </summary>
		private MonitoringPolicy NewDefaultPolicy()
		{
			var policy = new MonitoringPolicy { Id = idGenerator.NewId(), Name = "Default", IsDefault = true };
			policy.PasswordPolicy.EnforceOnPasswordChange = policy.PasswordPolicy.EnforceOnPasswordReset = true;
			policy.PasswordPolicy.FuzzyPasswordMatching = true;
			policy.PasswordPolicy.RepeatingCharacterBlockingMaxAllowed = 3;
			policy.PasswordPolicy.PasswordSimilarityMinimumRequiredDistance = 1;
			policy.PasswordPolicy.MinimumPasswordLengthPolicy.MinimumLength = 8;
			policy.PasswordPolicy.MaximumPasswordLengthPolicy.MaximumLength = 64;
			return policy;
		}
	}
}
