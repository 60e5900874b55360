using System;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// A user's cached credentials.
	/// </summary>
	public class ActiveDirectoryUserCredentials
	{
		/// <summary>
		/// When the credentials were last checked.
		/// </summary>
		public DateTime LastCheck { get; set; }
	}
}
