using System.Collections.Generic;

namespace GarsaviaSharedCode.Models.E2E
{
	/// <summary>
	/// A request sent to the console or the service for test automation.
	/// </summary>
	public class E2ERequest
	{
		public string Id { get; set; }
		public E2ERequestCommand Command { get; set; }

		/// <summary>
		/// Named arguments of the command; never null.
		/// </summary>
		public Dictionary<string, object> Arguments { get; set; } = new Dictionary<string, object>();
	}
}
