using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// The header of a page: an image, a title and a description; docked at the top.
    /// </summary>
    public class PageHeader : UserControl
    {
        #region Private Members

        private string title = "";
        private string description = "";
        private Font titleFont = new Font(SystemFonts.DefaultFont.FontFamily, 14F);
        private Color titleColor = SystemColors.ControlText;
        private Font descriptionFont = SystemFonts.DefaultFont;
        private Image imageMain;

        #endregion

        #region Constructor

        public PageHeader()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.Dock = DockStyle.Top;
            this.Height = 60;
            this.BackColor = Color.White;
        }

        #endregion

        #region Properties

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

        public Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value ?? SystemFonts.DefaultFont; Invalidate(); }
        }

        public Color TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; Invalidate(); }
        }

        public Font DescriptionFont
        {
            get { return descriptionFont; }
            set { descriptionFont = value ?? SystemFonts.DefaultFont; Invalidate(); }
        }

        /// <summary>
        /// The image on the left of the header.
        /// </summary>
        public Image ImageMain
        {
            get { return imageMain; }
            set { imageMain = value; Invalidate(); }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 8;
            if (imageMain != null)
            {
                e.Graphics.DrawImage(imageMain, x, (ClientSize.Height - imageMain.Height) / 2, imageMain.Width, imageMain.Height);
                x += imageMain.Width + 8;
            }
            int titleHeight = titleFont.Height;
            TextRenderer.DrawText(e.Graphics, title, titleFont, new Rectangle(x, 6, ClientSize.Width - x - 4, titleHeight),
                titleColor, TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            TextRenderer.DrawText(e.Graphics, description, descriptionFont,
                new Rectangle(x, 8 + titleHeight, ClientSize.Width - x - 4, ClientSize.Height - titleHeight - 10),
                ForeColor, TextFormatFlags.Left | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, ClientSize.Height - 1, ClientSize.Width, ClientSize.Height - 1);
        }

        #endregion
    }
}
