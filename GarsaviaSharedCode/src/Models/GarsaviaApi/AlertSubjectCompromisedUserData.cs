namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// A user an alert is about.
	/// </summary>
	public class AlertSubjectCompromisedUserData
	{
		public string Username { get; set; }
	}
}
