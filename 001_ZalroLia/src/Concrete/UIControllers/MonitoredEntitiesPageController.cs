using System;
using System.Linq;
using ZalroLia.Abstract;
using ZalroLia.Abstract.UIControllers;
using ZalroLia.Abstract.UIViews;
using ZalroLia.Models;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Abstract.WebComms;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings;
using GarsaviaSharedCode.Models.DataStorage.Settings;
using static GarsaviaSharedCode.Models.DataStorage.ActiveDirectory.Settings.GarsaviaForAdSharedSettingsV5;
using static ZalroLia.Concrete.MonitoredEntityPicker;

namespace ZalroLia.Concrete.UIControllers
{
	/// <summary>
	/// The users, groups and containers of the default policy, picked from the directory. At least
	/// one is needed. A domain without a default policy gets one when this step is saved.
	/// </summary>
	public class MonitoredEntitiesPageController : BaseWizardPageController<IMonitoredEntitiesPageView>, IMonitoredEntitiesPageController
	{
		private readonly IPagePolicyContentValidator validator;
		private readonly IUniqueIdGenerator idGenerator;
		private readonly MonitoredEntityPicker entityPicker;
		private bool loading;

		public MonitoredEntitiesPageController(
			ICompositeSettingsProvider settingsProvider, ISecurityProblemHandler securityProblemHandler, IMessageBoxProvider messageBoxProvider,
			IMouseMover mouseMover, ITaskFactory taskFactory, IWaitService waitService, IVolatileAppState volatileAppState,
			IGarsaviaApiClient apiClient, IGarsaviaLicenseManager licenseManager, ILoggerService loggerService,
			Func<IDirectoryObjectPickerDialog> objectPickerFactory, Func<ISelectAdContainerDialog> containerDialogFactory,
			IAdDataAccessProvider adDataAccessProvider, IPagePolicyContentValidator validator, IUniqueIdGenerator idGenerator)
			: base(settingsProvider, securityProblemHandler, messageBoxProvider, mouseMover, taskFactory, waitService, volatileAppState, apiClient, licenseManager, loggerService)
		{
			// The picker is created here and kept for the page's lifetime.
			this.entityPicker = new MonitoredEntityPicker(objectPickerFactory, containerDialogFactory, adDataAccessProvider);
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
			// An invalid page is not saved, and the user is not told.
			if (settings != null && IsValid)
			{
				SaveSettings(settings, SetupWizardDirectionType.None);
				TrySaveSettings(settings);
			}
		}

		public override void LoadSettings(GarsaviaForAdCompositeSettings settings)
		{
			// With no default policy the page starts empty, which Validate reports as invalid.
			var entities = settings.SharedSettings.DefaultMonitoringPolicy?.MonitoredUsers ?? new MonitoredEntities();
			loading = true;
			try
			{
				// Gather reads the tree back through this same picker, so it is given the loaded
				// entities before the tree is filled.
				entityPicker.Remember(entities.Users.Concat(entities.Groups).Concat(entities.ContainersOUs));
				ViewContext.ClearEntities();
				ViewContext.LoadTreeViewFromADPathArray(NodeUsers, TextUsers, entities.Users);
				ViewContext.LoadTreeViewFromADPathArray(NodeGroups, TextGroups, entities.Groups);
				ViewContext.LoadTreeViewFromADPathArray(NodeContainers, TextContainers, entities.ContainersOUs);
				// Set while loading is true, so DisableRecursion changes do not mark the page
				// dirty.
				ViewContext.DisableRecursion = entities.DisableRecursion;
			}
			finally
			{
				loading = false;
			}
			IsDirty = false;
			// The Remove button and the validity are set for what was loaded.
			SelectedEntityChanged();
			Validate();
		}

		public override void SaveSettings(GarsaviaForAdCompositeSettings settings, SetupWizardDirectionType direction)
		{
			var policy = settings.SharedSettings.DefaultMonitoringPolicy;
			if (policy == null)
			{
				// The new policy is added to the stored list, so the following lines fill a policy
				// that will be saved.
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
			// The current count of directly monitored users is passed, so the limit includes users
			// already on the page.
			if (entityPicker.PickUsersAndGroups(ViewContext, ViewContext.GetDirectlyMonitoredUserCount(), ViewContext.AddNodeToContainerNode, out var skipped, out var notAdded))
			{
				NotifySkippedAdObjects(ViewContext, "Some of the selected objects were not added.", skipped);
				NotifyTooManyUsersToAdd(ViewContext, notAdded);
				SettingsChanged();
			}
		}

		public void AddContainer()
		{
			if (entityPicker.PickContainer(ViewContext.AddNodeToContainerNode, out var skipped))
			{
				SettingsChanged();
			}
			else if (skipped.Any())
			{
				NotifySkippedAdObjects(ViewContext, "The container was not added.", skipped);
			}
		}

		public void RemoveEntity()
		{
			if (ViewContext.EntitySelected)
			{
				ViewContext.RemoveSelectedEntity();
				SettingsChanged();
			}
			// Runs even when nothing was selected, so the Remove button matches the selection.
			SelectedEntityChanged();
		}

		public void SelectedEntityChanged()
		{
			ViewContext.ButtonRemove.Enabled = ViewContext.EntitySelected;
		}

		public void SettingsChanged()
		{
			// Filling the tree during load neither marks the page dirty nor re-validates.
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
			// A throwaway default policy holding only the page's entities is judged. Only its
			// MonitoredUsers errors are kept, because the other fields are not on this page.
			var problems = validator.Validate(new MonitoringPolicy { Name = "Default", IsDefault = true, MonitoredUsers = entities }, null)
				.ValidationErrors.Where(x => x.FieldName == "MonitoredUsers").Select(x => x.Message).ToList();
			IsValid = !problems.Any();
			ViewContext.ClearToolTip();
			if (!IsValid)
			{
				// Each problem goes on its own line of the tooltip.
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

		private ActiveDirectoryPathV5[] EntitiesOf(string nodeName) => entityPicker.EntitiesOf(ViewContext.TreeNodesToADPathArray(nodeName));

		/// <summary>
		/// The default policy as the Monitoring Policies page makes it.
		/// </summary>
		private MonitoringPolicy NewDefaultPolicy()
		{
			// A new unique id each time. The values below are the starting password rules of every
			// default policy created here.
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
