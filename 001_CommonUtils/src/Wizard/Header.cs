using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils.Wizard
{
    /// <summary>
    /// Header of a wizard page: a title, a description and an image on the right.
    /// </summary>
    public class Header : UserControl
    {
        private string title = "";
        private string description = "";
        private Image image;

        public Header()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.Dock = DockStyle.Top;
            this.Height = 64;
            this.BackColor = Color.White;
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
            WizardPainter.DrawHeader(e.Graphics, ClientRectangle, Font, ForeColor, title, description, image);
        }
    }

    /// <summary>
    /// Draws the headers of the wizard.
    /// </summary>
    internal static class WizardPainter
    {
        public static void DrawHeader(Graphics graphics, Rectangle bounds, Font font, Color color, string title, string description, Image image)
        {
            int right = bounds.Right - 8;
            if (image != null)
            {
                graphics.DrawImage(image, right - image.Width, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                right -= image.Width + 8;
            }
            using (Font titleFont = new Font(font, FontStyle.Bold))
            {
                TextRenderer.DrawText(graphics, title, titleFont, new Rectangle(bounds.Left + 12, bounds.Top + 8, right - bounds.Left - 12, titleFont.Height),
                    color, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                TextRenderer.DrawText(graphics, description, font,
                    new Rectangle(bounds.Left + 24, bounds.Top + 12 + titleFont.Height, right - bounds.Left - 24, bounds.Height - titleFont.Height - 14),
                    color, TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            }
            graphics.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
        }
    }
}
