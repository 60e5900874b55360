using System;
using System.Collections.Generic;
using System.Linq;

namespace GarsaviaSharedCode.Exceptions
{
	/// <summary>
	/// Thrown when settings are saved while servers of a newer version own them.
	/// </summary>
	public class IncompatibleVersionException : Exception
	{
		public IncompatibleVersionException(IEnumerable<string> latestVersionServerNames)
			: base("The settings are kept by servers of a newer version: " + string.Join(", ", latestVersionServerNames))
		{
			LatestVersionServerNames = latestVersionServerNames.ToArray();
		}

		/// <summary>
		/// Names of the servers that run the newer version.
		/// </summary>
		public IEnumerable<string> LatestVersionServerNames { get; }
	}
}
