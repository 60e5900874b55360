using System.IO;
using System.Text;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Makes stream readers.
	/// </summary>
	public class StreamReaderFactory : IStreamReaderFactory
	{
		/// <summary>
		/// A reader of UTF-16 (little-endian) text that leaves the stream open.
		/// </summary>
		public IStreamReader CreateUnicode(Stream stream)
		{
			return new StreamReaderWrapper(stream, Encoding.Unicode);
		}
	}
}
