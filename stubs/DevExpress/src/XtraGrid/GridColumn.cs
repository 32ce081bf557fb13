// Stand-in for DevExpress.XtraGrid.Columns (GridColumn and its options). Written from the callers;
// not the vendor's code.

using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// One column of a grid view: bound to the row property named by FieldName, or unbound
    /// (UnboundType other than Bound) and filled by the view's CustomUnboundColumnData event.
    /// </summary>
    public class GridColumn
    {
        #region Private Members

        private readonly AppearanceObject appearanceHeader = new AppearanceObject();
        private readonly OptionsColumn optionsColumn = new OptionsColumn();
        private readonly OptionsColumnFilter optionsFilter = new OptionsColumnFilter();

        #endregion

        #region Constructors

        public GridColumn()
        {
            Visible = true;
            Width = 75;
        }

        #endregion

        #region Properties

        public string Name { get; set; }

        /// <summary>
        /// Header text (set from the form's resources).
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Whether the column is shown.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Width in pixels of a column whose size is fixed (OptionsColumn.AllowSize false).
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Property of the row object shown in a bound column; any unique name for an unbound one.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Editor settings of the cells; an image combo box shows images instead of values.
        /// </summary>
        public RepositoryItem ColumnEdit { get; set; }

        /// <summary>
        /// Bound, or the value type of an unbound column.
        /// </summary>
        public UnboundColumnType UnboundType { get; set; }

        /// <summary>
        /// Position of the column in its view's Columns, or -1 when in none.
        /// </summary>
        public int AbsoluteIndex
        {
            get { return View == null ? -1 : View.Columns.IndexOf(this); }
        }

        public AppearanceObject AppearanceHeader
        {
            get { return appearanceHeader; }
        }

        public OptionsColumn OptionsColumn
        {
            get { return optionsColumn; }
        }

        public OptionsColumnFilter OptionsFilter
        {
            get { return optionsFilter; }
        }

        /// <summary>
        /// View holding the column.
        /// </summary>
        internal GridView View { get; set; }

        #endregion
    }

    /// <summary>
    /// The columns of a grid view, in display order.
    /// </summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        #region Private Members

        private readonly GridView view;

        #endregion

        #region Constructors

        internal GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        #endregion

        #region Public Methods

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                Add(column);
            }
        }

        #endregion

        #region Protected Methods

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = view;
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (GridColumn column in this)
            {
                column.View = null;
            }
            base.ClearItems();
        }

        #endregion
    }

    /// <summary>
    /// What the user may do with a column.
    /// </summary>
    public class OptionsColumn
    {
        public OptionsColumn()
        {
            AllowEdit = true;
            AllowSize = true;
        }

        public bool AllowEdit { get; set; }

        public DefaultBoolean AllowGroup { get; set; }

        /// <summary>
        /// False keeps the column at its Width.
        /// </summary>
        public bool AllowSize { get; set; }

        /// <summary>
        /// False stops sorting by a click on the header.
        /// </summary>
        public DefaultBoolean AllowSort { get; set; }
    }

    /// <summary>
    /// Filtering options of a column.
    /// </summary>
    public class OptionsColumnFilter
    {
        public OptionsColumnFilter()
        {
            AllowFilter = true;
        }

        public bool AllowFilter { get; set; }
    }
}
