using GarsaviaSharedCode.Models;
using GarsaviaSharedCode.Models.GarsaviaApi;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Sends batches of alerts about users to the API, which mails them.
	/// </summary>
	public interface IGarsaviaAlertSender
	{
		/// <summary>
		/// Each call sends one batch; the array holds every user in it.
		/// </summary>
		void SendCompromiseAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users);

		void SendDelayedActionTakenAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users);

		/// <summary>
		/// Takes AlertType, not CompromiseAlertType as the other methods do.
		/// </summary>
		void SendManualActionTakenAlert(AlertType type, AlertSubjectCompromisedUserData[] users);

		void SendCompromiseResolvedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users);

		void SendCompromiseResolvedConfigChangedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users);

		void SendCompromiseResolvedUserDeletedAlert(CompromiseAlertType type, AlertSubjectCompromisedUserData[] users);
	}
}
