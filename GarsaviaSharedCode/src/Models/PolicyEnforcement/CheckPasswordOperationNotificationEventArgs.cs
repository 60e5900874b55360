using System;

namespace GarsaviaSharedCode.Models.PolicyEnforcement
{
	/// <summary>
	/// A message sent while a password is checked.
	/// </summary>
	public class CheckPasswordOperationNotificationEventArgs : EventArgs
	{
		public CheckPasswordOperationNotificationEventArgs(CheckPasswordOperationNotificationType notificationType, string message)
		{
			NotificationType = notificationType;
			Message = message;
		}

		public CheckPasswordOperationNotificationType NotificationType { get; }

		public string Message { get; }
	}
}
