using System.Drawing;
using System.Windows.Forms;
using GarsaviaSharedCode.Abstract;

namespace GarsaviaSharedCode.Concrete
{
	/// <summary>
	/// Moves the pointer through System.Windows.Forms.Cursor.
	/// </summary>
	public class MouseMover : IMouseMover
	{
		/// <summary>
		/// Moves the pointer by (dx, dy) and straight back, so it ends where it began.
		/// </summary>
		public void Bounce(int dx, int dy)
		{
			Point position = Cursor.Position;
			Cursor.Position = new Point(position.X + dx, position.Y + dy);
			Cursor.Position = position;
		}
	}
}
