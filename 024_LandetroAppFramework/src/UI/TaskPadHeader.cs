using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// The title bar of a task pad; docked at the top.
    /// </summary>
    public class TaskPadHeader : UserControl
    {
        #region Private Members

        private string title = "";

        #endregion

        #region Constructor

        public TaskPadHeader()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            this.Dock = DockStyle.Top;
            this.Height = 30;
            this.Font = new Font(SystemFonts.DefaultFont.FontFamily, 11F, FontStyle.Bold);
        }

        #endregion

        #region Properties

        [DefaultValue("")]
        public string Title
        {
            get { return title; }
            set { title = value ?? ""; Invalidate(); }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle band = ClientRectangle;
            if (band.Width <= 0 || band.Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(band, SystemColors.ActiveCaption, SystemColors.Window, LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(brush, band);
            TextRenderer.DrawText(e.Graphics, title, Font, new Rectangle(8, 0, band.Width - 8, band.Height),
                SystemColors.ActiveCaptionText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        #endregion
    }
}
