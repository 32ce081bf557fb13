using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils.PropertyPage
{
    /// <summary>
    /// Header of a property page: an image, a title and a description
    /// </summary>
    public class PropertyPageHeader : UserControl
    {
        private string title = "";
        private string description = "";
        private Image image;

        public PropertyPageHeader()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.Dock = DockStyle.Top;
            this.Height = 56;
        }

        [DefaultValue("")]
        public string Title
        {
            get { return title; }
            set { title = value ?? ""; Invalidate(); }
        }

        [DefaultValue("")]
        public string Description
        {
            get { return description; }
            set { description = value ?? ""; Invalidate(); }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 6;
            if (image != null)
            {
                e.Graphics.DrawImage(image, x, 6, image.Width, image.Height);
                x += image.Width + 8;
            }
            using (Font titleFont = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(e.Graphics, title, titleFont, new Rectangle(x, 6, ClientSize.Width - x - 4, titleFont.Height),
                    ForeColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(e.Graphics, description, Font,
                    new Rectangle(x, 8 + titleFont.Height, ClientSize.Width - x - 4, ClientSize.Height - titleFont.Height - 10),
                    ForeColor, TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            }
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, ClientSize.Height - 1, ClientSize.Width, ClientSize.Height - 1);
        }
    }
}
