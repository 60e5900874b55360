using System;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Writes text to a stream.
	/// </summary>
	public interface IStreamWriter : IDisposable
	{
		/// <summary>
		/// Writes the text and a line end.
		/// </summary>
		void WriteLine(string value);

		/// <summary>
		/// Sends what is buffered to the stream.
		/// </summary>
		void Flush();
	}
}
