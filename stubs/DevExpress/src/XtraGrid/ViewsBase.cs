// Stand-in for DevExpress.XtraGrid.Views.Base (BaseView, focused-row and unbound-column event
// arguments and handlers). Written from the callers; not the vendor's code.

using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// A view that shows the rows of a GridControl.
    /// </summary>
    public abstract class BaseView
    {
        #region Properties

        public string Name { get; set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The grid's DataSource was replaced: read all rows again, nothing focused.
        /// </summary>
        internal abstract void OnDataSourceChanged();

        /// <summary>
        /// Read all rows again from the same DataSource.
        /// </summary>
        internal abstract void RefreshData();

        #endregion
    }

    /// <summary>
    /// Focus moved from one row to another; a handle of -1 means no row.
    /// </summary>
    public class FocusedRowChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <param name="focusedRowHandle">The row focused now (-1: none).</param>
        /// <param name="prevFocusedRowHandle">The row focused before (-1: none).</param>
        public FocusedRowChangedEventArgs(int focusedRowHandle, int prevFocusedRowHandle)
        {
            FocusedRowHandle = focusedRowHandle;
            PrevFocusedRowHandle = prevFocusedRowHandle;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The row focused now (-1: none).
        /// </summary>
        public int FocusedRowHandle { get; private set; }

        /// <summary>
        /// The row focused before (-1: none).
        /// </summary>
        public int PrevFocusedRowHandle { get; private set; }

        #endregion
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>
    /// Asks for the value of an unbound column's cell (IsGetData) in the row at ListSourceRowIndex
    /// of the data source; the handler sets Value.
    /// </summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        #region Constructors

        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            IsGetData = isGetData;
        }

        #endregion

        #region Properties

        public GridColumn Column { get; private set; }

        /// <summary>
        /// Index of the row in the data source (not in the displayed order).
        /// </summary>
        public int ListSourceRowIndex { get; private set; }

        /// <summary>
        /// True: the grid asks for the value.
        /// </summary>
        public bool IsGetData { get; private set; }

        public object Value { get; set; }

        #endregion
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}
