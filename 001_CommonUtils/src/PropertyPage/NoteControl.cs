using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils.PropertyPage
{
    /// <summary>
    /// A note on a property page: an image beside the Text.
    /// </summary>
    public class NoteControl : UserControl
    {
        private Image image;

        public NoteControl()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.Size = new Size(300, 40);
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 2;
            if (image != null)
            {
                e.Graphics.DrawImage(image, x, 2, image.Width, image.Height);
                x += image.Width + 6;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 2, ClientSize.Width - x - 2, ClientSize.Height - 4),
                ForeColor, TextFormatFlags.Left | TextFormatFlags.WordBreak);
        }
    }
}
