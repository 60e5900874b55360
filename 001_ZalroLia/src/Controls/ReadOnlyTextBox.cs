using System;
using System.ComponentModel;
using System.Windows.Forms;

using GarsaviaSharedCode.PInvoke.User32;

namespace ZalroLia.Controls
{
    /// <summary>
    /// Simple utility control that just acts as a read-only textbox... all the real work is done by our base textbox class,
    /// we just tweak a few properties so that it is always read-only, is skipped when tabbing, and so that it
    /// does not show a flashing cursor (caret) inside the textbox.
    /// </summary>
    public class ReadOnlyTextBox : TextBox
    {
        private IContainer components = null;

        public ReadOnlyTextBox()
        {
            this.InitializeComponent();

            this.MouseDown += ReadOnlyTextBox_Mouse;
            this.MouseUp += ReadOnlyTextBox_Mouse;
            this.Resize += ReadOnlyTextBox_Resize;

            // Force our read-only / no tabs behavior...
            base.ReadOnly = true;
            // Set on the base because the new TabStop property hides the base one and ignores
            // writes.
            base.TabStop = false;
        }

        [DefaultValue(true)]
        public new bool ReadOnly
        {
            // The getter always returns true and the setter ignores its value, so designer or
            // caller assignments cannot make the box editable.
            get => true;
            set { }
        }

        [DefaultValue(false)]
        public new bool TabStop
        {
            // Always false and assignments are dropped, so the box stays out of the Tab order.
            get => false;
            set { }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // HideCaret is called again on each focus, enter, mouse and resize event because the
            // caret can be shown again after any of these, so one call at construction would not
            // keep it hidden.
            User32Externals.HideCaret(this.Handle);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            User32Externals.HideCaret(this.Handle);
        }

        private void ReadOnlyTextBox_Mouse(object sender, MouseEventArgs e)
        {
            User32Externals.HideCaret(this.Handle);
        }

        private void ReadOnlyTextBox_Resize(object sender, EventArgs e)
        {
            User32Externals.HideCaret(this.Handle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
