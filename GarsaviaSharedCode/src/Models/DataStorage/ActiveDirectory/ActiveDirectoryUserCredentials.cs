using System;
using Newtonsoft.Json;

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

		/// <summary>
		/// A password to check for the user; never stored.
		/// </summary>
		[JsonIgnore]
		public string Password { get; set; }
	}
}
