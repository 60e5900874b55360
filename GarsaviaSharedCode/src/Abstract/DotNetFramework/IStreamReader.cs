using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Reads text from a stream.
	/// </summary>
	public interface IStreamReader : IDisposable
	{
		/// <summary>
		/// Reads one line; null at the end of the stream.
		/// </summary>
		string ReadLine();
	}
}
