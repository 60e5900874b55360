using System.IO;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Makes stream writers.
	/// </summary>
	public interface IStreamWriterFactory
	{
		/// <summary>
		/// A UTF-8 writer, without a byte order mark, that leaves the stream open.
		/// </summary>
		IStreamWriter Create(Stream stream);
	}
}
