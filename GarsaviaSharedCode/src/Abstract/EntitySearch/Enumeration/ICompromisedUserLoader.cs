using System.Collections.Generic;
using GarsaviaSharedCode.Abstract.DotNetFramework;
using GarsaviaSharedCode.Models.EntitySearch;

namespace GarsaviaSharedCode.Abstract.EntitySearch.Enumeration
{
	/// <summary>
	/// Loads the users that have a compromise record.
	/// </summary>
	public interface ICompromisedUserLoader
	{
		/// <summary>
		/// Stops early when cancel is set.
		/// </summary>
		IReadOnlyList<IActiveDirectoryUserCompromiseInfo> Load(IManualResetEvent cancel);
	}
}
