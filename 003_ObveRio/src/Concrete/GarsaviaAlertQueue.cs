using System;
using System.Linq;
using System.Threading;

using GarsaviaSharedCode;
using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;
using GarsaviaSharedCode.Models.Logging.Automation;

using ObveRio.Abstract;
using ObveRio.Models;

namespace ObveRio.Concrete
{
	/*
	 *	Wrapper around the IGarsaviaAlertQueueDataAccess to present the queue in a way consistent with
	 *	the GarsaviaAPI library, but maintaining the persistence of the queue.
	 */
	public class GarsaviaAlertQueue : IGarsaviaAlertQueue
	{
		private readonly object syncObj = new object();
		private readonly IGarsaviaAlertSender alertSender;
		private readonly IGarsaviaAlertQueueDataAccess queueDataAccess;
		private readonly ILoggerService loggerService;

		public GarsaviaAlertQueue( IGarsaviaAlertSender alertSender, IGarsaviaAlertQueueDataAccess queueDataAccess,
			ILoggerService loggerService )
		{
			this.alertSender = alertSender;
			this.queueDataAccess = queueDataAccess;
			this.loggerService = loggerService;

			// Re-raise the data access event with this queue as sender, so subscribers see the
			// IGarsaviaAlertQueue rather than the storage layer.
			this.queueDataAccess.AlertQueueFull += ( sender, args ) => AlertQueueFull?.Invoke( this, args );
		}

		// EVENTS
		public event EventHandler<AlertQueueFullEventArgs> AlertQueueFull;

		// --------------- PUBLIC FUNCTIONS ---------------
		// Queue compromise alert for a user. If possible, they're added to a queue and are sent based on a schedule
		public void EnqueueCompromiseAlert( CompromiseAlertType type, AlertSubjectCompromisedUserData user )
		{
			EnqueueAlert(
				type == CompromiseAlertType.Password
					? AlertType.CompromiseAlertPassword
					: AlertType.CompromiseAlertUsername,
				user );
		}

		/*	Eliminate any alert for the user (if present), and possible new
		 *	compromise-resolved case if there wasn't an alert sent yet.
		 *	Therefore, we eliminate unnecessary alerts when we get notification of the
		 *	compromise, and the resolution all before we ever send an alert.
		 */
		public void EnqueueCompromiseResolvedAlert( CompromiseAlertType type, AlertSubjectCompromisedUserData user )
		{
			// A compromise alert still waiting in the queue means the user was never told, so
			// dropping it replaces the resolved alert; only when nothing was removed is a resolved
			// alert queued.
			if( RemoveAlertIfPresent(
				type == CompromiseAlertType.Password
					? AlertType.CompromiseAlertPassword
					: AlertType.CompromiseAlertUsername, user ) )
			{
				// is a compromise alert in the queue, and we just removed it.
				return;
			}
			else
			{
				EnqueueAlert(
					type == CompromiseAlertType.Password
						? AlertType.CompromiseResolvedAlertPassword
						: AlertType.CompromiseResolvedAlertUsername,
					user );
			}
		}

		public void EnqueueCompromiseResolvedConfigChangedAlert( CompromiseAlertType type,
			AlertSubjectCompromisedUserData user )
		{
			// Same rule as the plain resolved case: a queued compromise alert for this user and
			// kind is deleted instead of sending a config-changed resolution.
			if( RemoveAlertIfPresent(
				type == CompromiseAlertType.Password
					? AlertType.CompromiseAlertPassword
					: AlertType.CompromiseAlertUsername, user ) )
			{
				// is a compromise alert in the queue, and we just removed it.
				return;
			}
			else
			{
				EnqueueAlert(
					type == CompromiseAlertType.Password
						? AlertType.CompromiseResolvedAlertPasswordDecomissioned
						: AlertType.CompromiseResolvedAlertDecomissioned,
					user );
			}
		}

		public void EnqueueCompromiseResolvedUserDeletedAlert( CompromiseAlertType type,
			AlertSubjectCompromisedUserData user )
		{
			// Same rule again: a pending compromise alert is cancelled rather than followed by a
			// user-deleted resolution.
			if( RemoveAlertIfPresent(
				type == CompromiseAlertType.Password
					? AlertType.CompromiseAlertPassword
					: AlertType.CompromiseAlertUsername, user ) )
			{
				// is a compromise alert in the queue, and we just removed it.
				return;
			}
			else
			{
				EnqueueAlert(
					type == CompromiseAlertType.Password
						? AlertType.CompromiseResolvedAlertPasswordDeleted
						: AlertType.CompromiseResolvedAlertUsernameDeleted,
					user );
			}
		}

		/*  Alert was already sent to the user, but the user took an
		 *  action themselves after receiving the alert. Alert admins.
		 */
		public void EnqueueDelayedActionTakenAlert( CompromiseAlertType type, AlertSubjectCompromisedUserData user )
		{
			// No removal here, because the original alert has already gone out and admins must
			// still hear that the user acted.
			var alertType = ( type == CompromiseAlertType.Password )
				? AlertType.DelayedActionTakenAlertPassword
				: AlertType.DelayedActionTakenAlertUsername;

			EnqueueAlert( alertType, user );
		}

		/*  Alert was not already sent to the user, and the user took an
		 *  action as the result of an admin notification - therefore, for an admin only.
		 */
		public void EnqueueCompromiseManualActionTakenAlert( CompromiseAlertType type,
			AlertSubjectCompromisedUserData user )
		{
			var alertType = ( type == CompromiseAlertType.Password )
				? AlertType.ManualActionTakenAlertPassword
				: AlertType.ManualActionTakenAlertUsername;

			EnqueueAlert( alertType, user );
		}

		// This is where the "send scheduled stuff" happens
		public void PushAnyAlertsToDacQueue( CancellationToken cancelToken )
		{
			// The fixed order sends compromise alerts before action-taken alerts; the lock keeps
			// enqueue and remove calls from changing a queue while it is being sent.
			lock( syncObj )
			{
				// Track which queues were already pushed, so any other queue found in the
				// data access afterwards gets pushed as well.
				var addedSet = new System.Collections.Generic.HashSet<AlertType>();

				addedSet.Add( AlertType.CompromiseAlertUsername );
				PushAlertQueueItemsToDacQueue( AlertType.CompromiseAlertUsername, cancelToken );

				// A 250 ms pause between kinds; if cancellation arrives during the wait, the
				// remaining kinds stay stored for the next pass.
				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				addedSet.Add( AlertType.CompromiseAlertPassword );
				PushAlertQueueItemsToDacQueue( AlertType.CompromiseAlertPassword, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				addedSet.Add( AlertType.DelayedActionTakenAlertUsername );
				PushAlertQueueItemsToDacQueue( AlertType.DelayedActionTakenAlertUsername, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				addedSet.Add( AlertType.DelayedActionTakenAlertPassword );
				PushAlertQueueItemsToDacQueue( AlertType.DelayedActionTakenAlertPassword, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				addedSet.Add( AlertType.ManualActionTakenAlertUsername );
				PushAlertQueueItemsToDacQueue( AlertType.ManualActionTakenAlertUsername, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				addedSet.Add( AlertType.ManualActionTakenAlertPassword );
				PushAlertQueueItemsToDacQueue( AlertType.ManualActionTakenAlertPassword, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				// See if there are any queues with something else in there
				var foundQueues = queueDataAccess.GetQueueTypes();

				foreach( var queue in foundQueues )
				{
					if( addedSet.Add( queue ) )
					{
						// we didn't add it yet in ANY shape.
						PushAlertQueueItemsToDacQueue( queue, cancelToken );

						if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
						{
							return;
						}
					}
				}
			} //lock
		}

		// This is where the "send scheduled stuff" happens
		public void PushCompromiseAndRemediationAlertsToDacQueue( CancellationToken cancelToken )
		{
			// Only compromise and action-taken kinds; resolution kinds wait for
			// PushResolutionAlertsToDacQueue, so both kinds of schedule can differ.
			lock( syncObj )
			{
				PushAlertQueueItemsToDacQueue( AlertType.CompromiseAlertUsername, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.CompromiseAlertPassword, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.DelayedActionTakenAlertUsername, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.DelayedActionTakenAlertPassword, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.ManualActionTakenAlertUsername, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.ManualActionTakenAlertPassword, cancelToken );
			} //lock
		}

		// This is where the "send scheduled stuff" happens
		public void PushResolutionAlertsToDacQueue( CancellationToken cancelToken )
		{
			lock( syncObj )
			{
				PushAlertQueueItemsToDacQueue( AlertType.CompromiseResolvedAlertUsername, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.CompromiseResolvedAlertDecomissioned, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.CompromiseResolvedAlertUsernameDeleted, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.CompromiseResolvedAlertPassword, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.CompromiseResolvedAlertPasswordDecomissioned, cancelToken );

				if( Utilities.TryWaitForCancel( cancelToken, TimeSpan.FromMilliseconds( 250 ) ) )
				{
					return;
				}

				PushAlertQueueItemsToDacQueue( AlertType.CompromiseResolvedAlertPasswordDeleted, cancelToken );
			} //lock
		}

		// --------------- Private Functions ---------------

		private void PushAlertQueueItemsToDacQueue(
			AlertType queueType,
			CancellationToken cancelToken )
		{
			// syncObj is re-entered from the public push methods; Monitor locks are reentrant on
			// the same thread, so this cannot deadlock.
			lock( syncObj )
			{
				var items =
					new System.Collections.Generic.List<AlertSubjectCompromisedUserData>();

				// The whole queue is read first and sent as one batch; returning true keeps the
				// enumeration going.
				queueDataAccess.EnumerateQueue( queueType, item =>
				{
					items.Add( item );
					return true;
				}, cancelToken );

				if( items.Any() )
				{
					// Starts true so that every kind with a case below has its items deleted after
					// sending; the default branch clears it for kinds that have no sender.
					var usedItems = true;

					switch( queueType )
					{
						case AlertType.CompromiseAlertUsername:
							alertSender.SendCompromiseAlert( CompromiseAlertType.Username, items.ToArray() );
							break;
						case AlertType.DelayedActionTakenAlertUsername:
							alertSender.SendDelayedActionTakenAlert( CompromiseAlertType.Username, items.ToArray() );
							break;
						case AlertType.ManualActionTakenAlertUsername:
							// Manual action-taken alerts are passed the AlertType, where the other
							// senders take a CompromiseAlertType.
							alertSender.SendManualActionTakenAlert( AlertType.ManualActionTakenAlertUsername,
								items.ToArray() );
							break;
						case AlertType.CompromiseAlertPassword:
							alertSender.SendCompromiseAlert( CompromiseAlertType.Password, items.ToArray() );
							break;
						case AlertType.DelayedActionTakenAlertPassword:
							alertSender.SendDelayedActionTakenAlert( CompromiseAlertType.Password, items.ToArray() );
							break;
						case AlertType.ManualActionTakenAlertPassword:
							alertSender.SendManualActionTakenAlert( AlertType.ManualActionTakenAlertPassword,
								items.ToArray() );
							break;
						case AlertType.CompromiseResolvedAlertUsername:
							alertSender.SendCompromiseResolvedAlert( CompromiseAlertType.Username, items.ToArray() );
							break;
						case AlertType.CompromiseResolvedAlertDecomissioned:
							alertSender.SendCompromiseResolvedConfigChangedAlert( CompromiseAlertType.Username,
								items.ToArray() );
							break;
						case AlertType.CompromiseResolvedAlertUsernameDeleted:
							alertSender.SendCompromiseResolvedUserDeletedAlert( CompromiseAlertType.Username,
								items.ToArray() );
							break;
						case AlertType.CompromiseResolvedAlertPassword:
							alertSender.SendCompromiseResolvedAlert( CompromiseAlertType.Password, items.ToArray() );
							break;
						case AlertType.CompromiseResolvedAlertPasswordDecomissioned:
							alertSender.SendCompromiseResolvedConfigChangedAlert( CompromiseAlertType.Password,
								items.ToArray() );
							break;
						case AlertType.CompromiseResolvedAlertPasswordDeleted:
							alertSender.SendCompromiseResolvedUserDeletedAlert( CompromiseAlertType.Password,
								items.ToArray() );
							break;
						default:
							usedItems = false;
							break;
					}

					if( usedItems )
					{
						// Deletion comes after the send, so if the send throws, the items remain
						// stored and are sent again next time. Items are deleted by username, the
						// same key used by DeleteOneItem.
						queueDataAccess.DeleteManyItems( queueType, items.Select( x => x.Username ) );
					}

					items.Clear();
				}
			} // lock
		}

		// If matched for either type of compromise alert, the alert is removed and returns true. Returns false if no alert is found.
		private bool RemoveAlertIfPresent( AlertType key, AlertSubjectCompromisedUserData user )
		{
			// A value outside the enum gives null from GetName; the fallback text keeps the log
			// messages from failing to build.
			var alertName = Enum.GetName( typeof( AlertType ), key ) ?? "INVALID";

			lock( syncObj )
			{
				// Removal is by queue kind and username only, so any queued entry for that user in
				// this kind is dropped.
				if( queueDataAccess.DeleteOneItem( key, user.Username ) )
				{
					loggerService.Info( LogEventCategory.Background, LogEventFunctionalArea.AlertQueue,
						"Remove User " + user.Username + " from " + alertName + " admin alert queue." );
					loggerService.AutomationInfo( AutomationEventKind.AlertQueueRemoveUserFrom, new
						{
							username = user.Username,
							alertQueueName = alertName
						}
					);

					return true;
				}

				return false;
			}
		}

		private void EnqueueAlert( AlertType key, AlertSubjectCompromisedUserData user )
		{
			var alertName = Enum.GetName( typeof( AlertType ), key ) ?? "INVALID";

			lock( syncObj )
			{
				// Add returns false when the user is already queued for this kind, so duplicate
				// events produce one alert and only a log line.
				if( queueDataAccess.Add( key, user ) )
				{
					loggerService.Info( LogEventCategory.Background, LogEventFunctionalArea.AlertQueue,
						"User " + user.Username + " added to " + alertName + " admin alert queue." );
					loggerService.AutomationInfo( AutomationEventKind.AlertQueueAddUserFor, new
					{
						username = user.Username,
						alertQueueName = alertName
					} );
				}
				else
				{
					loggerService.Info( LogEventCategory.Background, LogEventFunctionalArea.AlertQueue,
						"User " + user.Username + " already in " + alertName + " admin alert queue." );
					loggerService.AutomationInfo( AutomationEventKind.AlertQueueUserAlreadyIn, new
					{
						username = user.Username,
						alertQueueName = alertName
					} );
				}
			}
		}
	}
}
