namespace GarsaviaSharedCode.Abstract
{
	/// <summary>
	/// Moves the mouse pointer.
	/// </summary>
	public interface IMouseMover
	{
		/// <summary>
		/// Moves the pointer by the given offset and back, so that the cursor is redrawn.
		/// </summary>
		void Bounce(int dx, int dy);
	}
}
