using System;

namespace GarsaviaSharedCode.Models.Events
{
	/// <summary>
	/// A directory permission is missing.
	/// </summary>
	public class InsufficientLdapPermissionErrorEventArgs : EventArgs
	{
	}
}
