// Stand-in for Divelements.SandGrid.SandGrid (no registry serves the library): an owner-drawn tree
// grid on a plain Windows Forms control, with the members the policies page (017) calls. Rows draw
// their own cells (GridRow.DrawVirtualCell); the grid lays them out under a header, shows +/- tree
// buttons, keeps a multi-selection and raises SelectionChanged, ColumnHeaderClick, BeforeExpand and
// BeforeCollapse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandGrid.Rendering;

namespace Divelements.SandGrid
{
    /// <summary>
    /// A grid of rows with nested rows. Grid coordinates (PointToGrid, GetElementAt) start at the
    /// top left of the first row, below the header and inside the border, and do not move with
    /// scrolling; column i spans the widths of the columns before it.
    /// </summary>
    public class SandGrid : Control
    {
        #region Constants
        /// <summary>
        /// Indentation per tree level, and the width reserved for the tree buttons.
        /// </summary>
        private const int TreeIndent = 16;

        /// <summary>
        /// Side of the +/- button square.
        /// </summary>
        private const int ButtonSize = 9;
        #endregion

        #region Fields
        private readonly GridColumnCollection columns;
        private readonly GridRowCollection rows;
        private readonly GridHost host;
        private readonly SelectedElementCollection selectedElements;
        private readonly VScrollBar vScroll;
        private readonly HScrollBar hScroll;

        private GridElement focusedElement;
        private GridRow anchorRow;
        private GridColumn pressedColumn;
        private BorderStyle borderStyle = BorderStyle.FixedSingle;
        private RendererBase renderer = new WindowsXPRenderer();
        private RowEditMode rowEditMode = RowEditMode.EditOnKeyStroke;
        private bool showTreeButtons = true;
        private bool showTreeLines;
        private ColumnClickBehavior columnClickBehavior = ColumnClickBehavior.SortDataModelFlat;

        /// <summary>
        /// The rows on screen in display order (top rows and the nested rows of expanded rows), with
        /// the top of each in grid coordinates.
        /// </summary>
        private readonly List<GridRow> visibleRows = new List<GridRow>();
        private readonly List<int> rowTops = new List<int>();
        private int contentHeight;
        private bool rowsDirty = true;
        #endregion

        #region Events
        /// <summary>
        /// Raised after every change of the selection.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Raised when a column header is clicked, unless ColumnClickBehavior is None.
        /// </summary>
        public event GridColumnEventHandler ColumnHeaderClick;

        /// <summary>
        /// Raised when the user opens a row (tree button, double click, right arrow), before the
        /// nested rows are shown.
        /// </summary>
        public event GridRowExpandCollapseEventHandler BeforeExpand;

        /// <summary>
        /// Raised when the user closes a row, before the nested rows are hidden.
        /// </summary>
        public event GridRowExpandCollapseEventHandler BeforeCollapse;
        #endregion

        public SandGrid()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            // Rows compare the colour they are given with SystemColors.WindowText itself.
            ForeColor = SystemColors.WindowText;

            columns = new GridColumnCollection(this);
            rows = new GridRowCollection(null);
            host = new GridHost(this);
            selectedElements = new SelectedElementCollection(this);

            vScroll = new VScrollBar();
            vScroll.Visible = false;
            vScroll.ValueChanged += new EventHandler(Scroll_ValueChanged);
            hScroll = new HScrollBar();
            hScroll.Visible = false;
            hScroll.ValueChanged += new EventHandler(Scroll_ValueChanged);
            Controls.Add(vScroll);
            Controls.Add(hScroll);
        }

        #region Properties
        /// <summary>
        /// The top-level rows.
        /// </summary>
        public GridRowCollection Rows
        {
            get { return rows; }
        }

        /// <summary>
        /// The columns in display order.
        /// </summary>
        public GridColumnCollection Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// The selected rows, in the order they were selected.
        /// </summary>
        public SelectedElementCollection SelectedElements
        {
            get { return selectedElements; }
        }

        public int SelectedElementCount
        {
            get { return selectedElements.Count; }
        }

        /// <summary>
        /// The row last clicked or moved to with the keyboard, or null.
        /// </summary>
        public GridElement FocusedElement
        {
            get { return focusedElement; }
        }

        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                UpdateScrollBars();
                Invalidate();
            }
        }

        /// <summary>
        /// Draws the selection boxes rows ask for.
        /// </summary>
        public RendererBase Renderer
        {
            get { return renderer; }
            set
            {
                renderer = value ?? new WindowsXPRenderer();
                Invalidate();
            }
        }

        /// <summary>
        /// Kept only: the cells of this grid have no editors.
        /// </summary>
        public RowEditMode RowEditMode
        {
            get { return rowEditMode; }
            set { rowEditMode = value; }
        }

        /// <summary>
        /// Whether rows with nested rows get a +/- button in the primary column.
        /// </summary>
        public bool ShowTreeButtons
        {
            get { return showTreeButtons; }
            set
            {
                showTreeButtons = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Kept only: no tree lines are drawn.
        /// </summary>
        public bool ShowTreeLines
        {
            get { return showTreeLines; }
            set { showTreeLines = value; }
        }

        /// <summary>
        /// Whether header clicks raise ColumnHeaderClick.
        /// </summary>
        public ColumnClickBehavior ColumnClickBehavior
        {
            get { return columnClickBehavior; }
            set { columnClickBehavior = value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Converts a point in client coordinates into grid coordinates.
        /// </summary>
        public Point PointToGrid(Point point)
        {
            return new Point(point.X - BorderWidth + HorizontalOffset, point.Y - BorderWidth - HeaderHeight + VerticalOffset);
        }

        /// <summary>
        /// The shown row at a point in grid coordinates, or null where there is none.
        /// </summary>
        public GridElement GetElementAt(Point point)
        {
            EnsureRows();
            if (point.Y < 0 || point.X < 0)
                return null;
            for (int i = 0; i < visibleRows.Count; i++)
            {
                if (point.Y < rowTops[i] + visibleRows[i].Height)
                    return visibleRows[i];
            }
            return null;
        }

        /// <summary>
        /// Adds the element to the selection, makes it the focused element and scrolls it into view.
        /// </summary>
        public void SelectElement(GridElement element)
        {
            focusedElement = element;
            anchorRow = element as GridRow;
            EnsureVisible(anchorRow);
            if (!selectedElements.Contains(element))
            {
                selectedElements.elements.Add(element);
                OnSelectionChanged();
            }
            else
            {
                Invalidate();
            }
        }
        #endregion

        #region Called by rows, columns and DataUtilities
        internal void OnSelectionChanged()
        {
            Invalidate();
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }

        internal void OnRowsChanged()
        {
            rowsDirty = true;
            UpdateScrollBars();
            Invalidate();
        }

        internal void OnColumnsChanged(bool layout)
        {
            if (layout)
                UpdateScrollBars();
            Invalidate();
        }

        /// <summary>
        /// Collapsing a row drops its hidden nested rows from the selection.
        /// </summary>
        internal void OnRowExpandedChanged(GridRow row)
        {
            if (!row.Expanded)
            {
                int removed = selectedElements.elements.RemoveAll(delegate(GridElement element) { return IsBelow(element, row); });
                if (IsBelow(focusedElement, row))
                    focusedElement = row;
                if (IsBelow(anchorRow, row))
                    anchorRow = row;
                if (removed > 0)
                    OnSelectionChanged();
            }
            OnRowsChanged();
        }

        /// <summary>
        /// Replaces all rows: everything collapsed, nothing selected.
        /// </summary>
        internal void SetRows(List<GridRow> newRows)
        {
            rows.Clear();
            foreach (GridRow row in newRows)
            {
                rows.Add(row);
                row.Attach(host);
            }
            bool hadSelection = selectedElements.Count > 0;
            selectedElements.elements.Clear();
            focusedElement = null;
            anchorRow = null;
            OnRowsChanged();
            if (hadSelection)
                OnSelectionChanged();
        }
        #endregion

        #region Layout
        private int BorderWidth
        {
            get
            {
                switch (borderStyle)
                {
                    case BorderStyle.FixedSingle:
                        return 1;
                    case BorderStyle.Fixed3D:
                        return 2;
                    default:
                        return 0;
                }
            }
        }

        private int HeaderHeight
        {
            get { return Font.Height + 8; }
        }

        private int VerticalOffset
        {
            get { return vScroll.Visible ? vScroll.Value : 0; }
        }

        private int HorizontalOffset
        {
            get { return hScroll.Visible ? hScroll.Value : 0; }
        }

        private int TotalColumnWidth
        {
            get
            {
                int width = 0;
                for (int i = 0; i < columns.Count; i++)
                    width += columns[i].Width;
                return width;
            }
        }

        /// <summary>
        /// Where rows are drawn, in client coordinates.
        /// </summary>
        private Rectangle RowsRectangle
        {
            get
            {
                int border = BorderWidth;
                int top = border + HeaderHeight;
                int width = ClientSize.Width - 2 * border - (vScroll.Visible ? vScroll.Width : 0);
                int height = ClientSize.Height - top - border - (hScroll.Visible ? hScroll.Height : 0);
                return new Rectangle(border, top, Math.Max(0, width), Math.Max(0, height));
            }
        }

        private Rectangle HeaderRectangle
        {
            get
            {
                Rectangle rowsRectangle = RowsRectangle;
                return new Rectangle(rowsRectangle.Left, BorderWidth, rowsRectangle.Width, HeaderHeight);
            }
        }

        private static bool IsBelow(GridElement element, GridRow row)
        {
            if (element == null)
                return false;
            for (GridElement parent = element.ParentElement; parent != null; parent = parent.ParentElement)
            {
                if (parent == row)
                    return true;
            }
            return false;
        }

        private int IndentOf(GridRow row)
        {
            return row.Level * TreeIndent + (showTreeButtons ? TreeIndent : 0);
        }

        /// <summary>
        /// The +/- button of a row whose primary cell starts at left and whose row starts at top.
        /// </summary>
        private Rectangle ButtonRectangle(GridRow row, int left, int top)
        {
            return new Rectangle(left + row.Level * TreeIndent + (TreeIndent - ButtonSize) / 2, top + (row.Height - ButtonSize) / 2, ButtonSize, ButtonSize);
        }

        private bool HasButton(GridRow row)
        {
            return showTreeButtons && row.NestedRows.Count > 0;
        }

        /// <summary>
        /// Rebuilds the list of shown rows after rows were bound, expanded or collapsed.
        /// </summary>
        private void EnsureRows()
        {
            if (!rowsDirty)
                return;
            visibleRows.Clear();
            rowTops.Clear();
            contentHeight = 0;
            AddVisibleRows(rows);
            rowsDirty = false;
        }

        private void AddVisibleRows(GridRowCollection collection)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                GridRow row = collection[i];
                visibleRows.Add(row);
                rowTops.Add(contentHeight);
                contentHeight += row.Height;
                if (row.Expanded)
                    AddVisibleRows(row.NestedRows);
            }
        }

        /// <summary>
        /// Shows the scroll bars the content needs and sizes their ranges.
        /// </summary>
        private void UpdateScrollBars()
        {
            EnsureRows();
            int border = BorderWidth;
            int availableWidth = ClientSize.Width - 2 * border;
            int availableHeight = ClientSize.Height - 2 * border - HeaderHeight;
            int totalWidth = TotalColumnWidth;
            bool needVertical = contentHeight > availableHeight;
            bool needHorizontal = totalWidth > availableWidth - (needVertical ? vScroll.Width : 0);
            if (needHorizontal && !needVertical)
                needVertical = contentHeight > availableHeight - hScroll.Height;

            int viewWidth = Math.Max(1, availableWidth - (needVertical ? vScroll.Width : 0));
            int viewHeight = Math.Max(1, availableHeight - (needHorizontal ? hScroll.Height : 0));

            vScroll.Bounds = new Rectangle(ClientSize.Width - border - vScroll.Width, border + HeaderHeight, vScroll.Width, viewHeight);
            hScroll.Bounds = new Rectangle(border, ClientSize.Height - border - hScroll.Height, viewWidth, hScroll.Height);

            SetRange(vScroll, needVertical, contentHeight, viewHeight, GridRow.DefaultHeight);
            SetRange(hScroll, needHorizontal, totalWidth, viewWidth, TreeIndent);
        }

        private static void SetRange(ScrollBar bar, bool needed, int content, int view, int step)
        {
            if (!needed)
            {
                bar.Value = 0;
                bar.Visible = false;
                return;
            }
            int maxValue = Math.Max(0, content - view);
            if (bar.Value > maxValue)
                bar.Value = maxValue;
            bar.Minimum = 0;
            bar.Maximum = Math.Max(0, content - 1);
            bar.LargeChange = view;
            bar.SmallChange = step;
            bar.Visible = true;
        }

        /// <summary>
        /// Scrolls a shown row into view.
        /// </summary>
        private void EnsureVisible(GridRow row)
        {
            EnsureRows();
            int index = row == null ? -1 : visibleRows.IndexOf(row);
            if (index < 0 || !vScroll.Visible)
                return;
            int top = rowTops[index];
            int viewHeight = RowsRectangle.Height;
            int maxValue = Math.Max(0, contentHeight - viewHeight);
            if (top < vScroll.Value)
                vScroll.Value = Math.Min(top, maxValue);
            else if (top + row.Height > vScroll.Value + viewHeight)
                vScroll.Value = Math.Min(top + row.Height - viewHeight, maxValue);
        }

        private GridColumn ColumnAt(int gridX)
        {
            int right = 0;
            for (int i = 0; i < columns.Count; i++)
            {
                right += columns[i].Width;
                if (gridX < right)
                    return columns[i];
            }
            return null;
        }

        private void Scroll_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateScrollBars();
            Invalidate();
        }
        #endregion

        #region Painting
        protected override void OnPaint(PaintEventArgs e)
        {
            EnsureRows();
            Graphics graphics = e.Graphics;
            using (SolidBrush background = new SolidBrush(BackColor))
            {
                graphics.FillRectangle(background, ClientRectangle);
            }
            PaintHeader(graphics, HeaderRectangle);
            PaintRows(graphics, RowsRectangle);
            graphics.ResetClip();
            if (vScroll.Visible && hScroll.Visible)
            {
                graphics.FillRectangle(SystemBrushes.Control, vScroll.Left, hScroll.Top, vScroll.Width, hScroll.Height);
            }
            PaintBorder(graphics);
            base.OnPaint(e);
        }

        private void PaintBorder(Graphics graphics)
        {
            if (borderStyle == BorderStyle.FixedSingle)
            {
                graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            }
            else if (borderStyle == BorderStyle.Fixed3D)
            {
                ControlPaint.DrawBorder3D(graphics, ClientRectangle, Border3DStyle.Sunken);
            }
        }

        private void PaintHeader(Graphics graphics, Rectangle headerRectangle)
        {
            graphics.SetClip(headerRectangle);
            graphics.FillRectangle(SystemBrushes.Control, headerRectangle);
            int left = headerRectangle.Left - HorizontalOffset;
            for (int i = 0; i < columns.Count; i++)
            {
                GridColumn column = columns[i];
                Rectangle cell = new Rectangle(left, headerRectangle.Top, column.Width, headerRectangle.Height);
                left += column.Width;
                if (cell.Right < headerRectangle.Left || cell.Width <= 0)
                    continue;
                if (cell.Left > headerRectangle.Right)
                    break;
                PaintHeaderCell(graphics, column, cell);
            }
            graphics.DrawLine(SystemPens.ControlDark, headerRectangle.Left, headerRectangle.Bottom - 1, headerRectangle.Right, headerRectangle.Bottom - 1);
        }

        private void PaintHeaderCell(Graphics graphics, GridColumn column, Rectangle cell)
        {
            if (column == pressedColumn)
            {
                graphics.FillRectangle(SystemBrushes.ControlLight, cell);
            }
            graphics.DrawLine(SystemPens.ControlLightLight, cell.Left, cell.Top, cell.Left, cell.Bottom - 1);
            graphics.DrawLine(SystemPens.ControlDark, cell.Right - 1, cell.Top + 2, cell.Right - 1, cell.Bottom - 3);

            Rectangle textBounds = Rectangle.Inflate(cell, -4, 0);
            Image image = column.HeaderImage;
            if (image != null)
            {
                graphics.DrawImage(image, new Rectangle(textBounds.Right - image.Width, cell.Top + (cell.Height - image.Height) / 2, image.Width, image.Height));
                textBounds.Width -= image.Width + 2;
            }
            if (textBounds.Width > 0 && column.HeaderText.Length > 0)
            {
                TextFormattingInformation format = new TextFormattingInformation(column.HorizontalAlignment, host.RightToLeft);
                IndependentText.DrawText(graphics, column.HeaderText, Font, textBounds, format, SystemColors.ControlText);
            }
        }

        private void PaintRows(Graphics graphics, Rectangle rowsRectangle)
        {
            if (rowsRectangle.Width <= 0 || rowsRectangle.Height <= 0)
                return;
            graphics.SetClip(rowsRectangle);
            bool focused = ContainsFocus;
            RenderingContext context = new RenderingContext(graphics, renderer, focused, true, false);
            TextFormattingInformation[] formats = new TextFormattingInformation[columns.Count];
            for (int j = 0; j < columns.Count; j++)
                formats[j] = new TextFormattingInformation(columns[j].HorizontalAlignment, host.RightToLeft);

            int left = rowsRectangle.Left - HorizontalOffset;
            int rowWidth = Math.Max(TotalColumnWidth, rowsRectangle.Right - left);
            int offset = VerticalOffset;
            using (SolidBrush selectionBrush = new SolidBrush(focused ? SystemColors.Highlight : SystemColors.Control))
            {
                for (int i = 0; i < visibleRows.Count; i++)
                {
                    GridRow row = visibleRows[i];
                    int top = rowsRectangle.Top + rowTops[i] - offset;
                    if (top + row.Height <= rowsRectangle.Top)
                        continue;
                    if (top >= rowsRectangle.Bottom)
                        break;
                    PaintRow(graphics, context, formats, row, left, top, rowWidth, rowsRectangle, selectionBrush);
                }
            }
        }

        private void PaintRow(Graphics graphics, RenderingContext context, TextFormattingInformation[] formats, GridRow row, int left, int top, int rowWidth, Rectangle rowsRectangle, Brush selectionBrush)
        {
            bool selected = row.Selected;
            Rectangle rowBounds = new Rectangle(left, top, rowWidth, row.Height);
            if (selected && host.RowHighlightType == RowHighlightType.FullRow)
            {
                graphics.FillRectangle(selectionBrush, rowBounds);
            }

            int x = left;
            for (int j = 0; j < columns.Count; j++)
            {
                GridColumn column = columns[j];
                Rectangle cell = new Rectangle(x, top, column.Width, row.Height);
                x += column.Width;
                if (cell.Right < rowsRectangle.Left || cell.Width <= 0)
                    continue;
                if (cell.Left > rowsRectangle.Right)
                    break;
                if (selected && host.RowHighlightType == RowHighlightType.SelectedCells && !column.IsPrimary)
                {
                    graphics.FillRectangle(selectionBrush, cell);
                }
                if (column.IsPrimary)
                {
                    if (HasButton(row))
                    {
                        PaintTreeButton(graphics, ButtonRectangle(row, cell.Left, top), row.Expanded);
                    }
                    int indent = IndentOf(row);
                    cell.X += indent;
                    cell.Width -= indent;
                }
                if (cell.Width <= 0)
                    continue;
                graphics.SetClip(Rectangle.Intersect(cell, rowsRectangle));
                row.PaintCell(context, column, Font, cell, selected, formats[j], ForeColor);
                graphics.SetClip(rowsRectangle);
            }

            if (row == focusedElement && context.ContainsFocus && host.RowHighlightType == RowHighlightType.FullRow)
            {
                ControlPaint.DrawFocusRectangle(graphics, rowBounds);
            }
        }

        private static void PaintTreeButton(Graphics graphics, Rectangle bounds, bool expanded)
        {
            graphics.FillRectangle(SystemBrushes.Window, bounds);
            graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            int middleX = bounds.X + bounds.Width / 2;
            int middleY = bounds.Y + bounds.Height / 2;
            graphics.DrawLine(SystemPens.WindowText, bounds.X + 2, middleY, bounds.Right - 3, middleY);
            if (!expanded)
            {
                graphics.DrawLine(SystemPens.WindowText, middleX, bounds.Y + 2, middleX, bounds.Bottom - 3);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
        #endregion

        #region Mouse and keyboard
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (CanFocus && !Focused)
                Focus();
            EnsureRows();
            if (HeaderRectangle.Contains(e.Location))
            {
                if (e.Button == MouseButtons.Left)
                {
                    pressedColumn = ColumnAt(PointToGrid(e.Location).X);
                    Invalidate();
                }
            }
            else if (RowsRectangle.Contains(e.Location))
            {
                Point gridPoint = PointToGrid(e.Location);
                GridRow row = GetElementAt(gridPoint) as GridRow;
                if (row == null)
                {
                    if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.None)
                        selectedElements.Clear();
                }
                else if (e.Button == MouseButtons.Left && HasButton(row) && ButtonRectangle(row, 0, rowTops[visibleRows.IndexOf(row)]).Contains(gridPoint))
                {
                    ToggleExpanded(row);
                }
                else if (e.Button == MouseButtons.Left)
                {
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                        ToggleSelected(row);
                    else if ((Control.ModifierKeys & Keys.Shift) != 0)
                        SelectRange(row);
                    else
                        SelectOnly(row);
                }
                else if (e.Button == MouseButtons.Right && !row.Selected)
                {
                    // A right click on a selected row keeps the whole selection for the menu.
                    SelectOnly(row);
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (pressedColumn != null)
            {
                GridColumn column = HeaderRectangle.Contains(e.Location) ? ColumnAt(PointToGrid(e.Location).X) : null;
                bool clicked = column == pressedColumn;
                pressedColumn = null;
                Invalidate();
                if (clicked && columnClickBehavior != ColumnClickBehavior.None && ColumnHeaderClick != null)
                {
                    ColumnHeaderClick(this, new GridColumnEventArgs(column));
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && RowsRectangle.Contains(e.Location))
            {
                Point gridPoint = PointToGrid(e.Location);
                GridRow row = GetElementAt(gridPoint) as GridRow;
                if (row != null && row.NestedRows.Count > 0
                    && !(HasButton(row) && ButtonRectangle(row, 0, rowTops[visibleRows.IndexOf(row)]).Contains(gridPoint)))
                {
                    ToggleExpanded(row);
                }
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (vScroll.Visible)
            {
                int maxValue = Math.Max(0, vScroll.Maximum - vScroll.LargeChange + 1);
                int value = vScroll.Value - e.Delta / 120 * 3 * GridRow.DefaultHeight;
                vScroll.Value = Math.Max(0, Math.Min(maxValue, value));
            }
            base.OnMouseWheel(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            EnsureRows();
            GridRow current = focusedElement as GridRow;
            int index = current == null ? -1 : visibleRows.IndexOf(current);
            GridRow target = null;
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (index > 0)
                        target = visibleRows[index - 1];
                    else if (index < 0 && visibleRows.Count > 0)
                        target = visibleRows[0];
                    break;
                case Keys.Down:
                    if (index < visibleRows.Count - 1)
                        target = visibleRows[index + 1];
                    break;
                case Keys.Left:
                    if (current != null && current.Expanded && current.NestedRows.Count > 0)
                        ToggleExpanded(current);
                    else if (current != null)
                        target = current.ParentElement as GridRow;
                    break;
                case Keys.Right:
                    if (current != null && !current.Expanded && current.NestedRows.Count > 0)
                        ToggleExpanded(current);
                    break;
            }
            if (target != null)
            {
                if (e.Shift)
                    SelectRange(target);
                else
                    SelectOnly(target);
                EnsureVisible(target);
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        #endregion

        #region Selection and expansion by the user
        private void SelectOnly(GridRow row)
        {
            focusedElement = row;
            anchorRow = row;
            if (selectedElements.Count == 1 && selectedElements[0] == row)
            {
                Invalidate();
                return;
            }
            selectedElements.elements.Clear();
            selectedElements.elements.Add(row);
            OnSelectionChanged();
        }

        private void ToggleSelected(GridRow row)
        {
            focusedElement = row;
            anchorRow = row;
            if (!selectedElements.elements.Remove(row))
                selectedElements.elements.Add(row);
            OnSelectionChanged();
        }

        /// <summary>
        /// Selects the shown rows from the anchor (the row last clicked alone) to this one.
        /// </summary>
        private void SelectRange(GridRow row)
        {
            int from = anchorRow == null ? -1 : visibleRows.IndexOf(anchorRow);
            int to = visibleRows.IndexOf(row);
            if (from < 0 || to < 0)
            {
                SelectOnly(row);
                return;
            }
            focusedElement = row;
            selectedElements.elements.Clear();
            int step = to >= from ? 1 : -1;
            for (int i = from; i != to + step; i += step)
                selectedElements.elements.Add(visibleRows[i]);
            OnSelectionChanged();
        }

        /// <summary>
        /// Opens or closes a row as the user asked, raising BeforeExpand or BeforeCollapse first.
        /// </summary>
        private void ToggleExpanded(GridRow row)
        {
            GridRowExpandCollapseEventArgs args = new GridRowExpandCollapseEventArgs(row);
            if (row.Expanded)
            {
                if (BeforeCollapse != null)
                    BeforeCollapse(this, args);
                row.Expanded = false;
            }
            else
            {
                if (BeforeExpand != null)
                    BeforeExpand(this, args);
                row.Expanded = true;
            }
        }
        #endregion
    }
}
