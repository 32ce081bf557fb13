using System.Drawing;
using System.Windows.Forms;

namespace LandetroAppFramework.UI.ToolStrips
{
    /// <summary>
    /// The look of the application's context menus: square corners, light colours.
    /// </summary>
    public class ContextMenuStripRenderer : ToolStripProfessionalRenderer
    {
        public ContextMenuStripRenderer()
        {
            this.RoundedEdges = false;
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                Rectangle bounds = new Rectangle(Point.Empty, e.ToolStrip.Size);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, bounds.Width - 1, bounds.Height - 1);
            }
            else
            {
                base.OnRenderToolStripBorder(e);
            }
        }
    }
}
