using GarsaviaSharedCode.Abstract;
using GarsaviaSharedCode.Concrete.DataStorage.ActiveDirectory.Management;
using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Sends alert batches through the deferred API call queue, so an alert the API cannot take now
	/// is sent later. A Password type picks the password alert; any other the username one.
	/// </summary>
	public class GarsaviaAlertSender : IGarsaviaAlertSender
	{
		private readonly DeferredApiCallProvider deferredApiCallProvider;

		public GarsaviaAlertSender(DeferredApiCallProvider deferredApiCallProvider)
		{
			this.deferredApiCallProvider = deferredApiCallProvider;
		}

		public void SendCompromiseAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users)
			=> Send(type, AlertType.CompromiseAlertPassword, AlertType.CompromiseAlertUsername, users);

		public void SendDelayedActionTakenAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users)
			=> Send(type, AlertType.DelayedActionTakenAlertPassword, AlertType.DelayedActionTakenAlertUsername, users);

		/// <summary>
		/// Takes the alert type as given, with no choice between password and username.
		/// </summary>
		public void SendManualActionTakenAlert(AlertType type, AlertSubjectCompromisedUserData[] users)
			=> Send(type, users);

		public void SendCompromiseResolvedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users)
			=> Send(type, AlertType.CompromiseResolvedAlertPassword, AlertType.CompromiseResolvedAlertUsername, users);

		public void SendCompromiseResolvedConfigChangedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users)
			=> Send(type, AlertType.CompromiseResolvedAlertPasswordDecomissioned, AlertType.CompromiseResolvedAlertDecomissioned, users);

		public void SendCompromiseResolvedUserDeletedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users)
			=> Send(type, AlertType.CompromiseResolvedAlertPasswordDeleted, AlertType.CompromiseResolvedAlertUsernameDeleted, users);

		/// <summary>
		/// Any type other than Password gets the username alert.
		/// </summary>
		private void Send(CompromiseAlertType type, AlertType passwordAlert, AlertType usernameAlert, AlertSubjectCompromisedUserData[] users)
			=> Send(type == CompromiseAlertType.Password ? passwordAlert : usernameAlert, users);

		private void Send(AlertType alertType, AlertSubjectCompromisedUserData[] users)
		{
			// Pushes right after queuing, so sending is tried at once rather than at a later push.
			deferredApiCallProvider.Enqueue(alertType, users);
			deferredApiCallProvider.Push();
		}
	}
}
