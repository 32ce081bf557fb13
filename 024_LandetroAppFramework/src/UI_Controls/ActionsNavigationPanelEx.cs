using System.Drawing;
using System.Windows.Forms;
using LandetroAppFramework.UI;

namespace LandetroAppFramework.UI_Controls
{
    /// <summary>
    /// An actions navigation panel with an image before its title.
    /// </summary>
    public class ActionsNavigationPanelEx : ActionsNavigationPanel
    {
        #region Private Members

        private Image image;

        #endregion

        #region Properties

        /// <summary>
        /// The image shown before the title.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                PerformLayout();
                Invalidate();
            }
        }

        protected override int TitleHeight
        {
            get
            {
                int height = base.TitleHeight;
                if (image != null && image.Height + 4 > height)
                    height = image.Height + 4;
                return height;
            }
        }

        #endregion

        #region Painting

        protected override void DrawTitle(Graphics graphics, Rectangle band)
        {
            if (image != null)
            {
                graphics.DrawImage(image, band.X + 4, band.Y + (band.Height - image.Height) / 2, image.Width, image.Height);
                band = new Rectangle(band.X + image.Width + 6, band.Y, band.Width - image.Width - 6, band.Height);
            }
            base.DrawTitle(graphics, band);
        }

        #endregion
    }
}
