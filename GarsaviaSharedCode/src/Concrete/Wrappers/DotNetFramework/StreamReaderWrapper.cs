using System.IO;
using System.Text;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// A System.IO.StreamReader that leaves its stream open.
	/// </summary>
	public class StreamReaderWrapper : StreamReader, IStreamReader
	{
		/// <summary>
		/// Default constructor. A byte order mark at the start, if any, picks the encoding.
		/// </summary>
		public StreamReaderWrapper(Stream stream, Encoding encoding) : base(stream, encoding, true, 1024, true)
		{
		}
	}
}
