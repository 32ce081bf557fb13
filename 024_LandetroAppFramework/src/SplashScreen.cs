using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework
{
    /// <summary>
    /// Borderless, centred, top-most window shown while the application starts.
    /// </summary>
    public class SplashScreen : Form
    {
        #region Private Members

        private Image image;

        #endregion

        #region Constructor

        public SplashScreen()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ShowInTaskbar = false;
            this.BackColor = Color.White;
            this.Size = new Size(400, 250);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The picture of the splash screen; the window takes its size.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                if (image != null)
                    this.ClientSize = image.Size;
                Invalidate();
            }
        }

        #endregion

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image != null)
                e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            else
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }

        #endregion
    }
}
