// Stand-in for the event types of Divelements.SandGrid (no registry serves the library):
// the handlers and arguments the policies page (017) wires and reads.
using System;

namespace Divelements.SandGrid
{
    #region SelectionChanged
    /// <summary>
    /// Raised after every change of the grid's selection. The new selection is read from the grid.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
    #endregion

    #region ColumnHeaderClick
    /// <summary>
    /// Names the column whose header was clicked.
    /// </summary>
    public class GridColumnEventArgs : EventArgs
    {
        private GridColumn gridColumn;

        public GridColumnEventArgs(GridColumn gridColumn)
        {
            this.gridColumn = gridColumn;
        }

        /// <summary>
        /// The clicked column.
        /// </summary>
        public GridColumn GridColumn
        {
            get { return gridColumn; }
        }
    }

    public delegate void GridColumnEventHandler(object sender, GridColumnEventArgs e);
    #endregion

    #region BeforeExpand / BeforeCollapse
    /// <summary>
    /// Names the row that the user is about to expand or collapse.
    /// </summary>
    public class GridRowExpandCollapseEventArgs : EventArgs
    {
        private GridRow row;

        public GridRowExpandCollapseEventArgs(GridRow row)
        {
            this.row = row;
        }

        /// <summary>
        /// The row whose nested rows are shown or hidden.
        /// </summary>
        public GridRow Row
        {
            get { return row; }
        }
    }

    public delegate void GridRowExpandCollapseEventHandler(object sender, GridRowExpandCollapseEventArgs e);
    #endregion
}
