using System;
using System.Collections.Generic;
using GarsaviaSharedCode.Models.DataStorage.ActiveDirectory;

namespace GarsaviaSharedCode.Abstract.DataStorage.ActiveDirectory
{
	/// <summary>
	/// Reads the health that each server stores in the directory.
	/// </summary>
	public interface IServerHealthDataReader
	{
		/// <summary>
		/// The health of every server, by machine id.
		/// </summary>
		IReadOnlyDictionary<string, GarsaviaAdServiceHealth> Read();

		/// <summary>
		/// The number of open alerts at the last read.
		/// </summary>
		int AlertCount { get; }

		event EventHandler AlertCountChanged;
	}
}
