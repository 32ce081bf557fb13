// Stand-in for Divelements.SandGrid.GridElement, GridRow and the row, selection and owner objects
// reached through them (no registry serves the library): the members the policies page (017) and
// its LightweightGridRow call.
using System.Collections.Generic;
using System.Drawing;
using Divelements.SandGrid.Rendering;

namespace Divelements.SandGrid
{
    #region GridElement
    /// <summary>
    /// Something the grid shows and can select. Index is the position among its siblings; the
    /// parent is null for top-level elements.
    /// </summary>
    public class GridElement
    {
        internal int index = -1;
        internal GridElement parentElement;

        /// <summary>
        /// Position in the grid's Rows for top-level rows, in the parent's NestedRows otherwise.
        /// </summary>
        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// The row holding this one, or null for a top-level row.
        /// </summary>
        public GridElement ParentElement
        {
            get { return parentElement; }
        }
    }
    #endregion

    #region GridRow
    /// <summary>
    /// One row of a SandGrid, with its nested rows. Derived rows supply and draw their cells by
    /// overriding GetCellValue, GetCellImage and DrawVirtualCell.
    /// </summary>
    public class GridRow : GridElement
    {
        #region Fields
        /// <summary>
        /// Height of rows whose height is never set.
        /// </summary>
        internal const int DefaultHeight = 18;

        private GridRowCollection nestedRows;
        private GridHost grid;
        private bool expanded;
        private int height = DefaultHeight;
        private bool allowEditing;
        private Font font;
        #endregion

        public GridRow()
        {
            nestedRows = new GridRowCollection(this);
        }

        #region Properties
        /// <summary>
        /// Whether the nested rows are shown. Setting it from code raises no event.
        /// </summary>
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded != value)
                {
                    expanded = value;
                    if (grid != null)
                    {
                        grid.SandGrid.OnRowExpandedChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// The child rows, whether shown or not.
        /// </summary>
        public GridRowCollection NestedRows
        {
            get { return nestedRows; }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public int Height
        {
            get { return height; }
            set
            {
                height = value < 1 ? 1 : value;
                if (grid != null)
                {
                    grid.SandGrid.OnRowsChanged();
                }
            }
        }

        /// <summary>
        /// Kept only: the cells of this grid have no editors.
        /// </summary>
        public bool AllowEditing
        {
            get { return allowEditing; }
            set { allowEditing = value; }
        }

        /// <summary>
        /// The row's font; the grid's font unless set.
        /// </summary>
        public Font Font
        {
            get
            {
                if (font != null)
                    return font;
                if (grid != null)
                    return grid.SandGrid.Font;
                return System.Windows.Forms.Control.DefaultFont;
            }
            set { font = value; }
        }

        /// <summary>
        /// Whether the row is in its grid's selection.
        /// </summary>
        public bool Selected
        {
            get { return grid != null && grid.SandGrid.SelectedElements.Contains(this); }
        }

        /// <summary>
        /// The grid showing this row, null before it is bound.
        /// </summary>
        public GridHost Grid
        {
            get { return grid; }
        }
        #endregion

        #region Cells
        /// <summary>
        /// Value shown in the cell of the column; none unless overridden.
        /// </summary>
        protected virtual object GetCellValue(GridColumn column)
        {
            return null;
        }

        /// <summary>
        /// Image shown in the cell of the column; none unless overridden.
        /// </summary>
        protected virtual Image GetCellImage(GridColumn column)
        {
            return null;
        }

        /// <summary>
        /// Draws one cell: the image at the leading edge, then the value's text. The grid has
        /// already filled the background (the highlight colour for selected rows).
        /// </summary>
        protected virtual void DrawVirtualCell(RenderingContext context, GridColumn column, object value, Font font, Image image, Rectangle bounds, bool selected, TextFormattingInformation textFormat, Color foreColor)
        {
            bounds.Inflate(-2, 0);
            if (image != null)
            {
                context.Graphics.DrawImage(image, new Rectangle(bounds.Left, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height));
                bounds.X += image.Width + grid.ImageTextSeparation;
                bounds.Width -= image.Width + grid.ImageTextSeparation;
            }
            if (value != null && bounds.Width > 0)
            {
                Color color = (selected && context.ContainsFocus) ? SystemColors.HighlightText : foreColor;
                IndependentText.DrawText(context.Graphics, value.ToString(), font, bounds, textFormat, color);
            }
        }

        /// <summary>
        /// Asks the row for the cell's value and image and lets it draw the cell.
        /// </summary>
        internal void PaintCell(RenderingContext context, GridColumn column, Font font, Rectangle bounds, bool selected, TextFormattingInformation textFormat, Color foreColor)
        {
            object value = GetCellValue(column);
            Image image = GetCellImage(column);
            DrawVirtualCell(context, column, value, font, image, bounds, selected, textFormat, foreColor);
        }
        #endregion

        #region Internal
        /// <summary>
        /// Depth in the tree: 0 for top-level rows.
        /// </summary>
        internal int Level
        {
            get
            {
                int level = 0;
                for (GridElement parent = parentElement; parent != null; parent = parent.parentElement)
                    level++;
                return level;
            }
        }

        internal void Attach(GridHost host)
        {
            grid = host;
            for (int i = 0; i < nestedRows.Count; i++)
                nestedRows[i].Attach(host);
        }
        #endregion
    }
    #endregion

    #region GridRowCollection
    /// <summary>
    /// The top-level rows of a grid or the nested rows of a row.
    /// </summary>
    public class GridRowCollection
    {
        private readonly GridRow owner;
        private readonly List<GridRow> rows = new List<GridRow>();

        internal GridRowCollection(GridRow owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public GridRow this[int index]
        {
            get { return rows[index]; }
        }

        internal void Add(GridRow row)
        {
            row.index = rows.Count;
            row.parentElement = owner;
            rows.Add(row);
        }

        internal void Clear()
        {
            rows.Clear();
        }
    }
    #endregion

    #region GridHost
    /// <summary>
    /// The grid as its rows see it (GridRow.Grid): the control and the settings that rows need
    /// while drawing their cells.
    /// </summary>
    public class GridHost
    {
        private readonly SandGrid sandGrid;
        private bool highlightImages = true;
        private int imageTextSeparation = 3;
        private RowHighlightType rowHighlightType = RowHighlightType.FullRow;

        internal GridHost(SandGrid sandGrid)
        {
            this.sandGrid = sandGrid;
        }

        /// <summary>
        /// The control.
        /// </summary>
        public SandGrid SandGrid
        {
            get { return sandGrid; }
        }

        /// <summary>
        /// True when the control lays out right to left.
        /// </summary>
        public bool RightToLeft
        {
            get { return sandGrid.RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
        }

        /// <summary>
        /// Whether images of selected rows are tinted with the highlight colour while the grid has
        /// the focus.
        /// </summary>
        public bool HighlightImages
        {
            get { return highlightImages; }
            set { highlightImages = value; sandGrid.Invalidate(); }
        }

        /// <summary>
        /// Pixels between a cell's image and its text.
        /// </summary>
        public int ImageTextSeparation
        {
            get { return imageTextSeparation; }
            set { imageTextSeparation = value; sandGrid.Invalidate(); }
        }

        /// <summary>
        /// How selected rows are shown.
        /// </summary>
        public RowHighlightType RowHighlightType
        {
            get { return rowHighlightType; }
            set { rowHighlightType = value; sandGrid.Invalidate(); }
        }
    }
    #endregion

    #region SelectedElementCollection
    /// <summary>
    /// The selected elements of a grid, in the order they were selected.
    /// </summary>
    public class SelectedElementCollection
    {
        private readonly SandGrid grid;
        internal readonly List<GridElement> elements = new List<GridElement>();

        internal SelectedElementCollection(SandGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return elements.Count; }
        }

        public GridElement this[int index]
        {
            get { return elements[index]; }
        }

        /// <summary>
        /// Empties the selection and raises SelectionChanged when something was selected.
        /// </summary>
        public void Clear()
        {
            if (elements.Count > 0)
            {
                elements.Clear();
                grid.OnSelectionChanged();
            }
        }

        internal bool Contains(GridElement element)
        {
            return elements.Contains(element);
        }
    }
    #endregion
}
