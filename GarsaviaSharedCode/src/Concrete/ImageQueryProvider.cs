using System.Drawing;
using System.Drawing.Imaging;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Reads an image file's format and size with System.Drawing.
	/// </summary>
	public class ImageQueryProvider : IImageQueryProvider
	{
		public ImageFormat GetFormat(string filename)
		{
			using (var image = Image.FromFile(filename))
			{
				return image.RawFormat;
			}
		}

		public Size GetSize(string filename)
		{
			using (var image = Image.FromFile(filename))
			{
				return image.Size;
			}
		}
	}
}
