/*
 * Gives a WinForms control's common surface through one interface: enabled and visible state,
 * position and size, colours, text, child-control management, focus and repaint calls. AsControl
 * and the generic GetAs, which is constrained to Control types, reach the underlying control when
 * code needs more than these members.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalroLia.Abstract
{
    public interface IControl
    {
        bool Enabled { get; set; }
        bool Visible { get; set; }

        int Top { get; set; }
        int Left { get; set; }
        int Height { get; set; }
        int Width { get; set; }
        Point Location { get; set; }
        Size ClientSize { get; set; }
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        string Text { get; set; }

        Control AsControl { get; }
        void AddControl(Control control);
        void RemoveControl(Control control);
        TControl GetAs<TControl>() where TControl : Control;
        void ClearControls();
        bool Focus();
        void BringToFront();
        void Invalidate();
        void Update();
    }
}
