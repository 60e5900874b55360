using System.IO;
using System.Text;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// Makes stream writers.
	/// </summary>
	public class StreamWriterFactory : IStreamWriterFactory
	{
		/// <summary>
		/// A UTF-8 writer, without a byte order mark, that leaves the stream open.
		/// </summary>
		public IStreamWriter Create(Stream stream)
		{
			return new StreamWriterWrapper(stream, new UTF8Encoding(false));
		}
	}
}
