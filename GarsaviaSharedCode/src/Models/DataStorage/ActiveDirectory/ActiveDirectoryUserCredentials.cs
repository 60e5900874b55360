using System;
using Newtonsoft.Json;

namespace GarsaviaSharedCode.Models.DataStorage.ActiveDirectory
{
	/// <summary>
	/// A user's cached credentials.
	/// </summary>
	public class ActiveDirectoryUserCredentials
	{
		public string NativeGuid { get; set; }

		public string SamAccountName { get; set; }

		/// <summary>
		/// The NT hash of the password as 32 hex digits.
		/// </summary>
		public string NtHash { get; set; }

		/// <summary>
		/// When the credentials were last checked.
		/// </summary>
		public DateTime LastCheck { get; set; }

		/// <summary>
		/// A password to check for the user; never stored.
		/// </summary>
		[JsonIgnore]
		public string Password { get; set; }

		/// <summary>
		/// The user's first and last name, for the password checks; not stored.
		/// </summary>
		[JsonIgnore]
		public string DisplayName { get; set; }

		/// <summary>
		/// The user's email address, for the password checks; not stored.
		/// </summary>
		[JsonIgnore]
		public string Email { get; set; }
	}
}
