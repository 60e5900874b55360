using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalroLia
{
	/// <summary>
	/// Grey hint text in an empty text box.
	/// </summary>
	public static class TextBoxExtensions
	{
		/// <summary>
		/// Lays a grey label over the box, shown while the box is empty and has no focus. The box's
		/// Text is never touched.
		/// </summary>
		public static void AddPlaceholderText(this TextBox textBox, string placeholderText)
		{
			var hint = new Label { Text = placeholderText, ForeColor = SystemColors.GrayText, BackColor = textBox.BackColor, AutoSize = true, Location = new Point(1, 1), Cursor = Cursors.IBeam };
			hint.Click += (s, e) => textBox.Focus();
			textBox.Controls.Add(hint);
			EventHandler update = (s, e) => hint.Visible = !textBox.Focused && textBox.TextLength == 0;
			textBox.TextChanged += update;
			textBox.GotFocus += update;
			textBox.LostFocus += update;
		}
	}
}
