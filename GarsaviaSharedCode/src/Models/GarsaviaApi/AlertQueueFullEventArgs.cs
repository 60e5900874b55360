using System;

namespace GarsaviaSharedCode.Models.GarsaviaApi
{
	/// <summary>
	/// The alert queue is full.
	/// </summary>
	public class AlertQueueFullEventArgs : EventArgs
	{
	}
}
