/*
 * Wraps a Windows Forms control of type T behind IControl so callers can position, size, colour,
 * show, hide, focus and nest it without depending on the concrete control type. Every property get
 * and set and every method call is passed straight through to the one wrapped instance, so the
 * wrapper keeps no state of its own. GetAs and AsControl are the only ways back to the underlying
 * control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalroLia.Abstract;

namespace ZalroLia.Concrete
{
    public class ControlAbstraction<T> : IControl where T : Control
    {
        public ControlAbstraction(T innerControl)
        {
            InnerControl = innerControl;
        }

        /// <summary>
        /// Getter-only and set once in the constructor, so a wrapper refers to the same control for
        /// its whole lifetime.
        /// </summary>
        private T InnerControl { get; }

        public bool Enabled
        {
            get { return InnerControl.Enabled; }
            set { InnerControl.Enabled = value; }
        }

        public bool Visible
        {
            get { return InnerControl.Visible; }
            set { InnerControl.Visible = value; }
        }

        public int Top
        {
            get { return InnerControl.Top; }
            set { InnerControl.Top = value; }
        }

        public int Left
        {
            get { return InnerControl.Left; }
            set { InnerControl.Left = value; }
        }

        public int Height
        {
            get { return InnerControl.Height; }
            set { InnerControl.Height = value; }
        }

        public int Width
        {
            get { return InnerControl.Width; }
            set { InnerControl.Width = value; }
        }

        /// <summary>
        /// Location is the same position as Left and Top together, so setting one changes what the
        /// others report.
        /// </summary>
        public Point Location
        {
            get { return InnerControl.Location; }
            set { InnerControl.Location = value; }
        }

        /// <summary>
        /// ClientSize excludes borders and scroll bars, so it is usually smaller than Width and
        /// Height.
        /// </summary>
        public Size ClientSize
        {
            get { return InnerControl.ClientSize; }
            set { InnerControl.ClientSize = value; }
        }

        public Color BackColor
        {
            get { return InnerControl.BackColor; }
            set { InnerControl.BackColor = value; }
        }

        public Color ForeColor
        {
            get { return InnerControl.ForeColor; }
            set { InnerControl.ForeColor = value; }
        }

        public string Text
        {
            get { return InnerControl.Text; }
            set { InnerControl.Text = value; }
        }

        /// <summary>
        /// WARNING: You should never need to use this. If you do, you probably shouldn't be using ControlAbstraction.
        /// </summary>
        public Control AsControl
        {
            get { return InnerControl; }
        }

        /// <summary>
        /// Children go into the wrapped control's own Controls collection, so they are parented and
        /// laid out inside it.
        /// </summary>
        public void AddControl(Control control)
        {
            InnerControl.Controls.Add(control);
        }

        public void ClearControls()
        {
            InnerControl.Controls.Clear();
        }

        public void RemoveControl(Control control)
        {
            InnerControl.Controls.Remove(control);
        }

        /// <summary>
        /// The match uses the runtime type of the wrapped object, not T: a Button wrapped as
        /// ControlAbstraction&lt;Control&gt; still returns from GetAs&lt;Button&gt;(), but the
        /// exception text names T, the declared type.
        /// </summary>
        public TControl GetAs<TControl>() where TControl : Control
        {
            if (InnerControl is TControl tControl) return tControl;

            throw new InvalidCastException(typeof(T).Name + " cannot be cast to " + typeof(TControl).Name);
        }

        public bool Focus()
        {
            return InnerControl.Focus();
        }

        public void BringToFront()
        {
            InnerControl.BringToFront();
        }

        public void Invalidate()
        {
            // Only marks the control for repainting; calling Update afterwards processes that
            // pending paint straight away instead of waiting for the message loop.
            InnerControl.Invalidate();
        }

        public void Update()
        {
            InnerControl.Update();
        }
    }
}
