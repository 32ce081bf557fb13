// Stand-in for Divelements.SandGrid.Rendering.RenderingContext and the grid renderers (no registry
// serves the library): what LightweightGridRow (017) reads while drawing its cells.
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandGrid.Rendering
{
    /// <summary>
    /// What a row needs while it draws its cells during one paint of the grid.
    /// </summary>
    public class RenderingContext
    {
        private readonly Graphics graphics;
        private readonly RendererBase renderer;
        private readonly bool containsFocus;
        private readonly bool focusRectanglesEnabled;
        private readonly bool hideSelection;

        internal RenderingContext(Graphics graphics, RendererBase renderer, bool containsFocus, bool focusRectanglesEnabled, bool hideSelection)
        {
            this.graphics = graphics;
            this.renderer = renderer;
            this.containsFocus = containsFocus;
            this.focusRectanglesEnabled = focusRectanglesEnabled;
            this.hideSelection = hideSelection;
        }

        /// <summary>
        /// The surface being painted.
        /// </summary>
        public Graphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>
        /// The grid's renderer.
        /// </summary>
        public RendererBase Renderer
        {
            get { return renderer; }
        }

        /// <summary>
        /// True while the grid has the keyboard focus; selections are then drawn in the active
        /// highlight colours.
        /// </summary>
        public bool ContainsFocus
        {
            get { return containsFocus; }
        }

        /// <summary>
        /// Whether the focused row gets a focus rectangle.
        /// </summary>
        public bool FocusRectanglesEnabled
        {
            get { return focusRectanglesEnabled; }
        }

        /// <summary>
        /// True when selections are not to be drawn.
        /// </summary>
        public bool HideSelection
        {
            get { return hideSelection; }
        }
    }

    /// <summary>
    /// Draws the parts of the grid that rows ask for.
    /// </summary>
    public abstract class RendererBase
    {
        /// <summary>
        /// Draws a selection box. Active and focused: the highlight colour; otherwise the
        /// inactive selection colour. drawFocusRect adds a dotted focus rectangle.
        /// </summary>
        public abstract void DrawSelectionRectangle(Graphics graphics, Rectangle bounds, bool active, bool focused, bool drawFocusRect);
    }

    /// <summary>
    /// The flat renderer: plain fills in the system selection colours.
    /// </summary>
    public class WindowsXPRenderer : RendererBase
    {
        public override void DrawSelectionRectangle(Graphics graphics, Rectangle bounds, bool active, bool focused, bool drawFocusRect)
        {
            Color fill = (active && focused) ? SystemColors.Highlight : SystemColors.Control;
            using (SolidBrush brush = new SolidBrush(fill))
            {
                graphics.FillRectangle(brush, bounds);
            }
            if (drawFocusRect)
            {
                ControlPaint.DrawFocusRectangle(graphics, bounds);
            }
        }
    }
}
