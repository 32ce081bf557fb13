using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils.HeaderPanel
{
    /// <summary>
    /// A header strip at the top of a page, showing its Text.
    /// </summary>
    public class HeaderPanel : UserControl
    {
        public HeaderPanel()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.Dock = DockStyle.Top;
            this.Height = 32;
            this.BackColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Font font = new Font(Font.FontFamily, 12F, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, Text, font, new Rectangle(8, 0, ClientSize.Width - 8, ClientSize.Height),
                    ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, ClientSize.Height - 1, ClientSize.Width, ClientSize.Height - 1);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }
}
