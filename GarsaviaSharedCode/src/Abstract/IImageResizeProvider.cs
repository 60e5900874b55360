namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Writes a resized copy of an image file.
	/// </summary>
	public interface IImageResizeProvider
	{
		void ResizeImage(string sourceFilename, string targetFilename, int height, int width);
	}
}
