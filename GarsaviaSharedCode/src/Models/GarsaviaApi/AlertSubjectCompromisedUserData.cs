namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// The user an alert is about. The username is the key of the alert queue.
	/// </summary>
	public class AlertSubjectCompromisedUserData
	{
		public string Username { get; set; }
	}
}
