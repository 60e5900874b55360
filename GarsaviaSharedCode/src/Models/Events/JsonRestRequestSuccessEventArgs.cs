using System;

namespace GarsaviaSharedCode.Models.Events
{
	/// <summary>
	/// An API request succeeded.
	/// </summary>
	public class JsonRestRequestSuccessEventArgs : EventArgs
	{
		public string ApiUrl { get; set; }
	}
}
