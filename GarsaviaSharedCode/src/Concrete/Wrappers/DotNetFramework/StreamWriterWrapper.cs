using System.IO;
using System.Text;
using GarsaviaSharedCode.Abstract.DotNetFramework;

namespace GarsaviaSharedCode.Concrete.Wrappers.DotNetFramework
{
	/// <summary>
	/// A System.IO.StreamWriter that leaves its stream open.
	/// </summary>
	public class StreamWriterWrapper : StreamWriter, IStreamWriter
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public StreamWriterWrapper(Stream stream, Encoding encoding) : base(stream, encoding, 1024, true)
		{
		}
	}
}
