using System;
using System.Linq;
using System.Threading;
using GarsaviaSharedCode.Abstract.ActiveDirectory;
using GarsaviaSharedCode.Abstract.DataStorage;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.ActiveDirectory;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;
using GarsaviaSharedCode.Models.EntitySearch;
using GarsaviaSharedCode.Models.Ldap;
using ObveRio.Abstract;

namespace ObveRio.Concrete
{
	/// <summary>
	/// Applies the remediations that wait on the service: the delayed actions whose delay has passed, and
	/// the override requests written by the console's Compromised report.
	/// </summary>
	public class DelayedRemediationProcessor : IDelayedRemediationProcessor
	{
		private readonly IAdDataAccessProvider adDataAccessProvider;
		private readonly IDelayedRemediationCompromiseChecker compromiseChecker;
		private readonly ICompromiseRemediationProvider remediationProvider;
		private readonly IGarsaviaAlertQueue alertQueue;
		private readonly ICompositeSettingsProvider settingsProvider;
		private readonly IAdAccessIssueStatusReporter ldapObjectSkipper;
		private readonly IDateTimeProvider dateTimeProvider;

		public DelayedRemediationProcessor(IAdDataAccessProvider adDataAccessProvider, IDelayedRemediationCompromiseChecker compromiseChecker,
			ICompromiseRemediationProvider remediationProvider, IGarsaviaAlertQueue alertQueue, ICompositeSettingsProvider settingsProvider,
			IAdAccessIssueStatusReporter ldapObjectSkipper, IDateTimeProvider dateTimeProvider)
		{
			this.adDataAccessProvider = adDataAccessProvider;
			this.compromiseChecker = compromiseChecker;
			this.remediationProvider = remediationProvider;
			this.alertQueue = alertQueue;
			this.settingsProvider = settingsProvider;
			this.ldapObjectSkipper = ldapObjectSkipper;
			this.dateTimeProvider = dateTimeProvider;
		}

		/// <summary>
		/// The requests go first, as one that disables the account or forces a password change cancels a
		/// pending delayed action. The action-taken alerts are pushed once the pass is done; resolved
		/// alerts stay queued.
		/// </summary>
		public void ProcessDeferredRemediations(CancellationToken cancelToken)
		{
			int handled = ProcessOverrideRequests(cancelToken);
			handled += ProcessDelayedActions(cancelToken);
			if (handled > 0)
			{
				alertQueue.PushCompromiseAndRemediationAlertsToDacQueue(cancelToken);
			}
		}

		/// <summary>
		/// An account still compromised gets the delayed action; one no longer compromised has its record
		/// cleared.
		/// </summary>
		private int ProcessDelayedActions(CancellationToken cancelToken)
		{
			var settings = settingsProvider.Load();
			int handled = 0;
			string trackingDn = AdContainerId.GarsaviaCompromisedUser("0").DistinguishedName.GetParentDn().ToString();
			foreach (var record in adDataAccessProvider.GetChildObjects(trackingDn, new string[0]))
			{
				cancelToken.ThrowIfCancellationRequested();
				var item = adDataAccessProvider.ReadUrlPayload<CompromiseTrackingItem>(record.DistinguishedName);
				bool pending = (item?.ActionTaken == RemediationActionType.DelayedDisableAccount || item?.ActionTaken == RemediationActionType.DelayedForcePasswordChange)
					&& !item.ActionHistory.Any(x => x.Id != null && x.ActionTaken != RemediationActionType.NotifyUserAdditionalResources);
				if (!pending || item.CompromiseDetectedAt?.AddHours(item.DelayHours) > dateTimeProvider.UtcNow)
				{
					continue;
				}

				if (compromiseChecker.RecheckAccountForCompromise(settings, item, ldapObjectSkipper, out var checkResult))
				{
					remediationProvider.HandleCompromiseDelayed(item);
					handled++;
				}
				else if (!checkResult.DidNotCheck)
				{
					compromiseChecker.ClearAlertForUser(DistinguishedName.Create(record.DistinguishedName).Name);
				}
			}
			return handled;
		}

		/// <summary>
		/// Each request, oldest first, goes into the item's ActionHistory, is applied and is removed.
		/// Requests for an account without a tracking record stay.
		/// </summary>
		private int ProcessOverrideRequests(CancellationToken cancelToken)
		{
			int handled = 0;
			string overridesDn = AdContainerId.GarsaviaCompromisedUserOverride("0", "0").DistinguishedName.GetParentDn().GetParentDn().ToString();
			foreach (var userContainer in adDataAccessProvider.GetChildObjects(overridesDn, new string[0]))
			{
				cancelToken.ThrowIfCancellationRequested();
				string nativeGuid = DistinguishedName.Create(userContainer.DistinguishedName).Name;
				var item = adDataAccessProvider.ReadUrlPayload<UserCompromiseData>(AdContainerId.GarsaviaCompromisedUser(nativeGuid).DistinguishedName.ToString());
				if (item == null)
				{
					continue;
				}

				var requests = adDataAccessProvider.GetChildObjects(userContainer.DistinguishedName, new string[0])
					.Select(x => Tuple.Create(x.DistinguishedName, adDataAccessProvider.ReadUrlPayload<OverrideRemediationAction>(x.DistinguishedName)))
					.Where(x => x.Item2 != null)
					.OrderBy(x => x.Item2.Timestamp);
				foreach (var request in requests)
				{
					item.ApplyOverride(request.Item2);
					remediationProvider.HandleCompromiseWithManualRemediation(item, request.Item2.OverrideRequestedBy, request.Item2.Id);
					adDataAccessProvider.DeleteObject(request.Item1, false);
					handled++;
				}
			}
			return handled;
		}
	}
}
