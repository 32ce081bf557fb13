// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView: fills the grid control's DataGridView
// with one row per data-source item, keeps the focused row and raises the view's events.
// Written from the callers; not the vendor's code.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// How the focused cell or row is outlined.
    /// </summary>
    public enum DrawFocusRectStyle
    {
        None,
        CellFocus,
        RowFocus
    }

    /// <summary>
    /// Table view of a grid control. Row handles are the row positions on screen, which are the
    /// data-source positions until the user sorts by a column; -1 is no row.
    /// </summary>
    public class GridView : BaseView, ISupportInitialize
    {
        #region Private Members

        private readonly GridColumnCollection columns;
        private readonly OptionsBehavior optionsBehavior = new OptionsBehavior();
        private readonly OptionsDetail optionsDetail = new OptionsDetail();
        private readonly OptionsSelection optionsSelection = new OptionsSelection();
        private readonly OptionsView optionsView = new OptionsView();
        private readonly List<object> rows = new List<object>();
        private GridControl gridControl;
        private int focusedRowHandle = -1;
        private int updating;

        #endregion

        #region Constructors

        public GridView()
        {
            columns = new GridColumnCollection(this);
        }

        #endregion

        #region Events

        /// <summary>
        /// The focused row changed (user click or keys, or a reload that left no row focused).
        /// </summary>
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        /// <summary>
        /// Asks for the values of unbound columns.
        /// </summary>
        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        #endregion

        #region Properties

        public GridColumnCollection Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// The grid control whose rows the view shows.
        /// </summary>
        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value)
                {
                    return;
                }
                if (gridControl != null)
                {
                    gridControl.Surface.View = null;
                }
                gridControl = value;
                if (gridControl != null)
                {
                    gridControl.Surface.View = this;
                    if (gridControl.MainView != this)
                    {
                        gridControl.MainView = this;
                    }
                }
            }
        }

        /// <summary>
        /// Handle of the focused row, -1 when none; setting it moves the focus (a handle past the
        /// last row focuses none) and raises FocusedRowChanged when it changed.
        /// </summary>
        public int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set
            {
                int rowHandle = gridControl != null && value >= 0 && value < gridControl.Surface.Rows.Count ? value : -1;
                SetFocusedRow(rowHandle);
                if (gridControl != null)
                {
                    RestoreSurfaceFocus();
                }
            }
        }

        /// <summary>
        /// Number of selected rows: the focused row, if any.
        /// </summary>
        public int SelectedRowsCount
        {
            get { return gridControl == null ? 0 : gridControl.Surface.SelectedRows.Count; }
        }

        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public OptionsBehavior OptionsBehavior
        {
            get { return optionsBehavior; }
        }

        public OptionsDetail OptionsDetail
        {
            get { return optionsDetail; }
        }

        public OptionsSelection OptionsSelection
        {
            get { return optionsSelection; }
        }

        public OptionsView OptionsView
        {
            get { return optionsView; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The data-source item shown in the row, or null for -1 or a handle past the last row.
        /// </summary>
        public object GetRow(int rowHandle)
        {
            if (gridControl == null || rowHandle < 0 || rowHandle >= gridControl.Surface.Rows.Count)
            {
                return null;
            }
            return rows[(int)gridControl.Surface.Rows[rowHandle].Tag];
        }

        /// <summary>
        /// The value the row shows in the column, or null for -1 or a handle past the last row.
        /// </summary>
        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (gridControl == null || column == null || rowHandle < 0 || rowHandle >= gridControl.Surface.Rows.Count)
            {
                return null;
            }
            return GetValue(column, (int)gridControl.Surface.Rows[rowHandle].Tag);
        }

        /// <summary>
        /// Scrolls the grid so that the row is shown.
        /// </summary>
        public void MakeRowVisible(int rowHandle)
        {
            if (gridControl == null || rowHandle < 0 || rowHandle >= gridControl.Surface.Rows.Count)
            {
                return;
            }
            DataGridView surface = gridControl.Surface;
            if (!surface.Rows[rowHandle].Displayed)
            {
                surface.FirstDisplayedScrollingRowIndex = rowHandle;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            RefreshData();
        }

        #endregion

        #region Internal Methods

        internal override void OnDataSourceChanged()
        {
            Fill(-1);
        }

        internal override void RefreshData()
        {
            Fill(focusedRowHandle);
        }

        /// <summary>
        /// The grid's current cell moved; reports a new focused row unless the view itself moved it.
        /// </summary>
        internal void OnSurfaceCurrentCellChanged()
        {
            if (updating > 0)
            {
                return;
            }
            DataGridViewCell cell = gridControl.Surface.CurrentCell;
            SetFocusedRow(cell == null ? -1 : cell.RowIndex);
        }

        /// <summary>
        /// Puts the grid's current row back on the focused row after the grid moved it by itself
        /// (Mono selects the first row when the grid's handle is created).
        /// </summary>
        internal void RestoreSurfaceFocus()
        {
            updating++;
            try
            {
                DataGridView surface = gridControl.Surface;
                surface.ClearSelection();
                if (focusedRowHandle >= 0 && focusedRowHandle < surface.Rows.Count)
                {
                    surface.CurrentCell = FirstVisibleCell(surface.Rows[focusedRowHandle]);
                    surface.Rows[focusedRowHandle].Selected = true;
                }
                else
                {
                    surface.CurrentCell = null;
                }
            }
            finally
            {
                updating--;
            }
        }

        internal void BeginSurfaceUpdate()
        {
            updating++;
        }

        internal void EndSurfaceUpdate()
        {
            updating--;
        }

        /// <summary>
        /// The value a cell of the column shows as an image, or null when the column shows text.
        /// </summary>
        internal Image GetCellImage(int columnIndex, object value)
        {
            GridColumn column = (GridColumn)gridControl.Surface.Columns[columnIndex].Tag;
            RepositoryItemImageComboBox imageComboBox = column.ColumnEdit as RepositoryItemImageComboBox;
            return imageComboBox == null ? null : imageComboBox.GetImage(value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads every row of the data source into the grid and focuses the given handle if it
        /// still exists (else none).
        /// </summary>
        private void Fill(int keepHandle)
        {
            if (gridControl == null)
            {
                return;
            }
            GridSurface surface = gridControl.Surface;
            updating++;
            try
            {
                BuildColumns(surface);
                surface.Rows.Clear();
                rows.Clear();
                IEnumerable source = gridControl.DataSource as IEnumerable;
                if (source != null)
                {
                    foreach (object item in source)
                    {
                        rows.Add(item);
                    }
                }

                for (int i = 0; i < rows.Count; i++)
                {
                    object[] values = new object[surface.Columns.Count];
                    for (int c = 0; c < values.Length; c++)
                    {
                        values[c] = GetValue((GridColumn)surface.Columns[c].Tag, i);
                    }
                    int index = surface.Rows.Add(values);
                    surface.Rows[index].Tag = i;
                }
            }
            finally
            {
                updating--;
            }

            int previous = focusedRowHandle;
            focusedRowHandle = keepHandle < rows.Count ? keepHandle : -1;
            RestoreSurfaceFocus();
            if (previous != focusedRowHandle)
            {
                OnFocusedRowChanged(previous);
            }
        }

        /// <summary>
        /// Value of a cell: the row's property for a bound column, the handler's value for an
        /// unbound one.
        /// </summary>
        private object GetValue(GridColumn column, int listSourceRowIndex)
        {
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                CustomColumnDataEventArgs e = new CustomColumnDataEventArgs(column, listSourceRowIndex, true);
                if (CustomUnboundColumnData != null)
                {
                    CustomUnboundColumnData(this, e);
                }
                return e.Value;
            }

            object row = rows[listSourceRowIndex];
            if (row == null || string.IsNullOrEmpty(column.FieldName))
            {
                return null;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[column.FieldName];
            return property == null ? null : property.GetValue(row);
        }

        /// <summary>
        /// One grid column per visible view column, set up from the view's options.
        /// </summary>
        private void BuildColumns(GridSurface surface)
        {
            surface.Columns.Clear();
            surface.ReadOnly = !optionsBehavior.Editable;
            surface.RowHeadersVisible = optionsView.ShowIndicator;
            bool horizontal = optionsView.ShowHorizontalLines != DefaultBoolean.False;
            bool vertical = optionsView.ShowVerticalLines != DefaultBoolean.False;
            surface.CellBorderStyle = horizontal && vertical ? DataGridViewCellBorderStyle.Single
                : horizontal ? DataGridViewCellBorderStyle.SingleHorizontal
                : vertical ? DataGridViewCellBorderStyle.SingleVertical
                : DataGridViewCellBorderStyle.None;

            int rowHeight = surface.RowTemplate.Height;
            foreach (GridColumn column in columns)
            {
                if (!column.Visible)
                {
                    continue;
                }
                DataGridViewColumn gridColumn;
                RepositoryItemImageComboBox imageComboBox = column.ColumnEdit as RepositoryItemImageComboBox;
                if (imageComboBox != null)
                {
                    DataGridViewImageColumn imageColumn = new DataGridViewImageColumn();
                    imageColumn.ValueType = typeof(object);
                    imageColumn.DefaultCellStyle.NullValue = null;
                    imageColumn.ImageLayout = DataGridViewImageCellLayout.Normal;
                    imageColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    gridColumn = imageColumn;
                    if (imageComboBox.SmallImages != null)
                    {
                        rowHeight = Math.Max(rowHeight, imageComboBox.SmallImages.ImageSize.Height + 4);
                    }
                }
                else
                {
                    gridColumn = new DataGridViewTextBoxColumn();
                }
                gridColumn.Tag = column;
                gridColumn.Name = column.Name;
                gridColumn.HeaderText = column.Caption;
                gridColumn.SortMode = column.OptionsColumn.AllowSort == DefaultBoolean.False
                    ? DataGridViewColumnSortMode.NotSortable
                    : DataGridViewColumnSortMode.Automatic;
                if (column.OptionsColumn.AllowSize)
                {
                    gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
                else
                {
                    gridColumn.Resizable = DataGridViewTriState.False;
                    gridColumn.Width = column.Width;
                }
                surface.Columns.Add(gridColumn);
            }
            surface.RowTemplate.Height = rowHeight;
        }

        /// <summary>
        /// Moves the focus to a row and raises FocusedRowChanged when it changed.
        /// </summary>
        private void SetFocusedRow(int rowHandle)
        {
            if (rowHandle == focusedRowHandle)
            {
                return;
            }
            int previous = focusedRowHandle;
            focusedRowHandle = rowHandle;
            OnFocusedRowChanged(previous);
        }

        private void OnFocusedRowChanged(int previous)
        {
            if (FocusedRowChanged != null)
            {
                FocusedRowChanged(this, new FocusedRowChangedEventArgs(focusedRowHandle, previous));
            }
        }

        private static DataGridViewCell FirstVisibleCell(DataGridViewRow row)
        {
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Visible)
                {
                    return cell;
                }
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// The WinForms grid inside a GridControl: single full-row selection, images for
    /// image-combo columns, focus changes reported to the view.
    /// </summary>
    internal class GridSurface : DataGridView
    {
        #region Constructors

        public GridSurface()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AutoGenerateColumns = false;
            BackgroundColor = SystemColors.Window;
            BorderStyle = BorderStyle.None;
            MultiSelect = false;
            ReadOnly = true;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The view that fills this grid.
        /// </summary>
        internal GridView View { get; set; }

        #endregion

        #region Protected Methods

        // Mono's grid moves its current cell to the first row when its handle is created and
        // whenever its binding context changes, even without a data source; the view's focused
        // row is put back without reporting a change.

        protected override void OnHandleCreated(EventArgs e)
        {
            Guarded(() => base.OnHandleCreated(e));
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            Guarded(() => base.OnBindingContextChanged(e));
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (View != null)
            {
                View.OnSurfaceCurrentCellChanged();
            }
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (View != null && e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is DataGridViewImageColumn)
            {
                e.Value = View.GetCellImage(e.ColumnIndex, e.Value);
                e.FormattingApplied = true;
            }
            base.OnCellFormatting(e);
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            // A cell whose value cannot be shown stays blank instead of opening a message box.
            e.ThrowException = false;
        }

        #endregion

        #region Private Methods

        private void Guarded(Action action)
        {
            if (View == null)
            {
                action();
                return;
            }
            View.BeginSurfaceUpdate();
            try
            {
                action();
            }
            finally
            {
                View.EndSurfaceUpdate();
            }
            View.RestoreSurfaceFocus();
        }

        #endregion
    }

    /// <summary>
    /// Behaviour options of a view.
    /// </summary>
    public class OptionsBehavior
    {
        public OptionsBehavior()
        {
            Editable = true;
        }

        /// <summary>
        /// False makes every cell read-only.
        /// </summary>
        public bool Editable { get; set; }
    }

    /// <summary>
    /// Detail (master-detail) options of a view.
    /// </summary>
    public class OptionsDetail
    {
        public bool ShowDetailTabs { get; set; }
    }

    /// <summary>
    /// Selection options of a view.
    /// </summary>
    public class OptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    /// <summary>
    /// Display options of a view.
    /// </summary>
    public class OptionsView
    {
        public OptionsView()
        {
            ShowGroupPanel = true;
            ShowIndicator = true;
        }

        public bool ShowGroupPanel { get; set; }

        public DefaultBoolean ShowHorizontalLines { get; set; }

        /// <summary>
        /// Whether the row header column is shown.
        /// </summary>
        public bool ShowIndicator { get; set; }

        public DefaultBoolean ShowVerticalLines { get; set; }
    }
}
