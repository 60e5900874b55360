using System.Drawing;
using System.Drawing.Imaging;

namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Reads the format and size of an image file.
	/// </summary>
	public interface IImageQueryProvider
	{
		ImageFormat GetFormat(string filename);

		Size GetSize(string filename);
	}
}
