using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Writes the image scaled to fit inside width x height, keeping its aspect ratio, in the source's
	/// format (PNG stays PNG, anything else becomes JPEG). A zero size keeps the image as it is.
	/// </summary>
	public class ImageResizeProvider : IImageResizeProvider
	{
		public void ResizeImage(string sourceFilename, string targetFilename, int height, int width)
		{
			byte[] source = File.ReadAllBytes(sourceFilename);
			using (var stream = new MemoryStream(source))
			using (var image = Image.FromStream(stream))
			{
				var format = image.RawFormat.Guid == ImageFormat.Png.Guid ? ImageFormat.Png : ImageFormat.Jpeg;
				double scale = height > 0 && width > 0 ? System.Math.Min((double)width / image.Width, (double)height / image.Height) : 1;
				int newWidth = System.Math.Max(1, (int)System.Math.Round(image.Width * scale));
				int newHeight = System.Math.Max(1, (int)System.Math.Round(image.Height * scale));
				using (var resized = new Bitmap(newWidth, newHeight))
				{
					using (var graphics = Graphics.FromImage(resized))
					{
						graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						graphics.DrawImage(image, 0, 0, newWidth, newHeight);
					}

					resized.Save(targetFilename, format);
				}
			}
		}
	}
}
