namespace ObveRio.Abstract
{
	using GarsaviaSharedCode.Models;
	using GarsaviaSharedCode.Models.GarsaviaApi;
	using System;
	using System.Threading;

	/// <summary>
	/// Queue of admin alerts about compromised users, sent in batches through the alert sender.
	/// </summary>
	public interface IGarsaviaAlertQueue
	{
		event EventHandler<AlertQueueFullEventArgs> AlertQueueFull;

		void EnqueueCompromiseAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData user);
		void EnqueueCompromiseResolvedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData user);
		void EnqueueCompromiseResolvedConfigChangedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData user);
		void EnqueueCompromiseResolvedUserDeletedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData user);
		void EnqueueDelayedActionTakenAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData user);
		void EnqueueCompromiseManualActionTakenAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData user);

		void PushAnyAlertsToDacQueue(CancellationToken cancelToken);
		void PushCompromiseAndRemediationAlertsToDacQueue(CancellationToken cancelToken);
		void PushResolutionAlertsToDacQueue(CancellationToken cancelToken);
	}
}
