using System;

namespace GarsaviaSharedCode.Models.Events
{
	/// <summary>
	/// An API request failed.
	/// </summary>
	public class JsonRestRequestFailedEventArgs : EventArgs
	{
		public string ApiUrl { get; set; }
	}
}
