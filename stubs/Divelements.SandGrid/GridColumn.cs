// Stand-in for Divelements.SandGrid.GridColumn and the grid's column collection (no registry
// serves the library): the members the policies page (017) and its rows call.
using System.Collections.Generic;
using System.Drawing;

namespace Divelements.SandGrid
{
    /// <summary>
    /// One column of a SandGrid. Columns have no data of their own: every cell is asked from its
    /// row (GridRow.GetCellValue / GetCellImage) and drawn by the row.
    /// </summary>
    public class GridColumn
    {
        #region Fields
        /// <summary>
        /// Width of columns whose width is never set.
        /// </summary>
        internal const int DefaultWidth = 100;

        private SandGrid grid;
        private int index = -1;
        private int width = DefaultWidth;
        private string headerText = "";
        private Image headerImage;
        private StringAlignment horizontalAlignment = StringAlignment.Near;
        private bool useCellFont = true;
        private bool useCellForeColor = true;
        private Color foreColor = SystemColors.WindowText;
        private bool autoSort = true;
        private object tag;
        #endregion

        public GridColumn()
        {
        }

        #region Properties
        /// <summary>
        /// Drawn width in pixels. Columns are laid side by side from x = 0 in grid coordinates.
        /// </summary>
        public int Width
        {
            get { return width; }
            set
            {
                width = value < 0 ? 0 : value;
                Changed(true);
            }
        }

        /// <summary>
        /// Text of the column header.
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
            set
            {
                headerText = value ?? "";
                Changed(false);
            }
        }

        /// <summary>
        /// Image drawn at the trailing end of the header (the sort arrow), or null.
        /// </summary>
        public Image HeaderImage
        {
            get { return headerImage; }
            set
            {
                headerImage = value;
                Changed(false);
            }
        }

        /// <summary>
        /// Alignment of the cell contents and the header text.
        /// </summary>
        public StringAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set
            {
                horizontalAlignment = value;
                Changed(false);
            }
        }

        /// <summary>
        /// Position of the column in its grid's Columns, -1 while it belongs to none.
        /// </summary>
        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// The first column is the primary one: it holds the tree buttons and the indentation.
        /// </summary>
        public bool IsPrimary
        {
            get { return index == 0; }
        }

        /// <summary>
        /// Whether rows draw this column in the font the grid passes for the cell (true) or in the
        /// row's own Font.
        /// </summary>
        public bool UseCellFont
        {
            get { return useCellFont; }
            set { useCellFont = value; Changed(false); }
        }

        /// <summary>
        /// Whether rows draw this column in the colour the grid passes for the cell (true) or in
        /// the column's ForeColor.
        /// </summary>
        public bool UseCellForeColor
        {
            get { return useCellForeColor; }
            set { useCellForeColor = value; Changed(false); }
        }

        /// <summary>
        /// Text colour of the column; SystemColors.WindowText itself unless set.
        /// </summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Changed(false); }
        }

        /// <summary>
        /// Set by designer code only; this grid never sorts by itself.
        /// </summary>
        public bool AutoSort
        {
            get { return autoSort; }
            set { autoSort = value; }
        }

        /// <summary>
        /// Free application data.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; Changed(false); }
        }
        #endregion

        #region Internal
        internal void Attach(SandGrid owner, int position)
        {
            grid = owner;
            index = position;
        }

        private void Changed(bool layout)
        {
            if (grid != null)
            {
                grid.OnColumnsChanged(layout);
            }
        }
        #endregion
    }

    /// <summary>
    /// The columns of a SandGrid, in display order.
    /// </summary>
    public class GridColumnCollection
    {
        private readonly SandGrid grid;
        private readonly List<GridColumn> columns = new List<GridColumn>();

        internal GridColumnCollection(SandGrid grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            get { return columns.Count; }
        }

        public GridColumn this[int index]
        {
            get { return columns[index]; }
        }

        /// <summary>
        /// Appends the columns in order.
        /// </summary>
        public void AddRange(GridColumn[] newColumns)
        {
            foreach (GridColumn column in newColumns)
            {
                column.Attach(grid, columns.Count);
                columns.Add(column);
            }
            grid.OnColumnsChanged(true);
        }
    }
}
