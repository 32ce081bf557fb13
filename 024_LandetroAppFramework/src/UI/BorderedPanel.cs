using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// The borders a BorderedPanel can draw.
    /// </summary>
    public enum BorderType
    {
        None,
        LightBorder,
        RedBorder
    }

    /// <summary>
    /// A panel with a one-pixel border, light grey or red.
    /// </summary>
    public class BorderedPanel : Panel
    {
        #region Private Members

        private BorderType border = BorderType.None;

        #endregion

        #region Constructor

        public BorderedPanel()
        {
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        #endregion

        #region Properties

        [DefaultValue(BorderType.None)]
        public BorderType Border
        {
            get { return border; }
            set { border = value; Invalidate(); }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (border == BorderType.None)
                return;
            Color color = (border == BorderType.RedBorder) ? Color.Red : Color.FromArgb(200, 200, 200);
            using (Pen pen = new Pen(color))
                e.Graphics.DrawRectangle(pen, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }

        #endregion
    }
}
