using System.IO;

namespace GarsaviaSharedCode.Abstract.DotNetFramework
{
	/// <summary>
	/// Makes stream readers.
	/// </summary>
	public interface IStreamReaderFactory
	{
		/// <summary>
		/// A reader of UTF-16 (little-endian) text that leaves the stream open.
		/// </summary>
		IStreamReader CreateUnicode(Stream stream);
	}
}
