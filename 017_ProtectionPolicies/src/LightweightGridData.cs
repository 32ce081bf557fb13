/*
 * Lets a SandGrid show rows whose cell text and images come from event handlers, not from stored
 * values, and paints those cells itself. When the grid asks a LightweightGridRow for a cell, the
 * row calls CallGetObject or CallGetImage on its LightweightGridData node, which raises the
 * matching event with the node's index, the column index and the node's parent. Those events must
 * be subscribed before the grid renders or edits cells, or the Call methods throw.
 * TextBoxWithClipBoard hands paste messages to a subscriber, and StringWithColor lets a cell value
 * carry its own text colour.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Divelements.SandGrid;

namespace ProtectionPolicies
{
    public class TextBoxWithClipBoard : System.Windows.Forms.TextBox
    {
        public delegate void OnPasteExecuted(ref System.Windows.Forms.Message m);
        public event OnPasteExecuted PasteExecuted;

        private const int WM_PASTE = 0x0302;

        protected override void WndProc(ref Message m)
        {
            // When a handler is subscribed, base.WndProc is skipped, so the text box does not
            // paste on its own and the handler fully replaces the paste. With no handler the
            // normal paste runs.
            if (m.Msg == WM_PASTE && PasteExecuted != null)
            {
                PasteExecuted(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }

    /// <summary>
    /// Lightweight grid data structure, provides a common infrastructure for self refering grid data structures.
    /// It supports lazy instantiation to optimize the object creation
    /// </summary>
    public class LightweightGridData
    {
        /// <summary>
        /// Lightweight grid data data structure, provides common infrastructure for self refering grid data
        /// </summary>
        public LightweightGridData()
        {
            // A null child list means no children. ChildData then returns null until a list is
            // assigned.
            childData = null;
        }

        /// <summary>
        /// String storage in this node
        /// </summary>
        public String TheUid = "";

        /// <summary>
        /// Delegate prototype for the lazy instantiation event
        /// </summary>
        public delegate LightweightGridData OnGetRealToVirtual(int index);

        /// <summary>
        /// The parent node stored in the data
        /// </summary>
        public LightweightGridData Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// The event lazy instantiation call
        /// </summary>
        public event OnGetRealToVirtual onGetRealToVirtual;

        /// <summary>
        /// The child data with lazy instantiation
        /// </summary>
        public TSafeList<LightweightGridData> ChildData
        {
            // With onGetRealToVirtual subscribed, the getter asks the handler for the node at this
            // node's index and returns that node's own list. The setter always writes this node's
            // field, so while a handler is subscribed the assigned list can be read only through
            // PhysicChildData.
            get
            {
                if (onGetRealToVirtual != null)
                { // dynamic
                    // If several handlers are subscribed, only the last one's return value is
                    // used, as with any multicast delegate.
                    LightweightGridData data = onGetRealToVirtual(index);
                    if (data != null)
                        return data.PhysicChildData;
                    else
                        return null;
                }
                else
                {
                    return childData;
                }
            }
            set
            {
                childData = value;
            }
        }

        /// <summary>
        /// The real child data without triggering lazy instantiation
        /// </summary>
        public TSafeList<LightweightGridData> PhysicChildData
        {
            // Reads the field directly. ChildData uses this on the node the handler returned, so
            // that node's own handler is never raised.
            get { return childData; }
        }

        /// <summary>
        /// Index of common grid 
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Delegate prototype for the event GetObject. Provides the object for grid rendering
        /// </summary>
        public delegate object OnGetObject(int rowIndex, int columnIndex, LightweightGridData parentData);

        /// <summary>
        /// Event to call when an object is required by the grid
        /// </summary>
        public event OnGetObject onGetObject;

        /// <summary>
        /// Trigger calling the event onGetObject
        /// </summary>
        public object CallGetObject(int columnIndex)
        {
            // Passes the parent, not this node, so the handler finds the row by its parent plus
            // this node's index. For example, index 3 and column 2 under parent P give
            // onGetObject(3, 2, P).
            if (onGetObject != null)
            {
                return onGetObject(index, columnIndex, parent);
            }
            else throw new Exception("onGetObject is not set.");
        }

        public delegate void OnSetObject(int rowIndex, int columnIndex, Object obj, LightweightGridData parentData);

        public event OnSetObject onSetObject;

        public void CallSetObject(LightweightGridData data, int columnIndex, object obj)
        {
            if (onSetObject != null)
            {
                // The row index comes from the data argument, while the parent comes from this
                // node. A null data argument throws before the handler runs.
                onSetObject(data.index, columnIndex, obj, parent);
            }
            else throw new Exception("onSetObject is not set.");
        }

        public delegate System.Drawing.Image OnGetImage(int rowIndex, int columnIndex, LightweightGridData parentData);

        public event OnGetImage onGetImage;

        public System.Drawing.Image CallGetImage(int columnIndex)
        {
            if (onGetImage != null)
            {
                // Uses the same row, column and parent lookup as CallGetObject, but for the cell's
                // image.
                return onGetImage(index, columnIndex, parent);
            }
            else
                throw new Exception("onGetImage is not set.");
        }

        /// <summary>
        /// The parent member
        /// </summary>
        private LightweightGridData parent;

        /// <summary>
        /// The child data member
        /// </summary>
        private TSafeList<LightweightGridData> childData;

        /// <summary>
        /// The lightweight grid raw index in its parent non lazy data
        /// </summary>
        private int index;
    }

    /// <summary>
    /// Common derived of grid row implemented using the lightweight grid data described above
    /// </summary>
    public class LightweightGridRow : GridRow
    {
        private enum ContentAlignment
        {
            ByColumn,
            Middle
        }

        private LightweightGridData gridData;

        public LightweightGridRow(LightweightGridData gridData)
        {
            this.gridData = gridData;
            // Every row gets a fixed height of 19 pixels.
            base.Height = 19;
            AllowEditing = true;
        }

        /// <summary>
        /// Exposed gridData member
        /// </summary>
        public LightweightGridData GridData
        {
            get { return gridData; }
        }

        /// <summary>
        /// GridRow implementation
        /// </summary>
        protected override object GetCellValue(GridColumn column)
        {
            // Any exception from CallGetObject, including the one for a missing handler, passes
            // straight to the grid's caller.
            return gridData.CallGetObject(column.Index);
        }

        /// <summary>
        /// GridRow implementation
        /// </summary>
        protected override Image GetCellImage(GridColumn column)
        {
            return gridData.CallGetImage(column.Index);
        }

        /// <summary>
        /// GridRow implementation
        /// </summary>
        protected override void DrawVirtualCell(global::Divelements.SandGrid.Rendering.RenderingContext context, GridColumn column, object value, Font font, Image image, Rectangle bounds, bool selected, global::Divelements.SandGrid.Rendering.TextFormattingInformation textFormat, Color foreColor)
        {

            // Passes this row as the row argument, so DrawNewCell and DrawTextSelection can
            // compare it with the grid's focused element.
            DrawNewCell(column, context, this, value, font, image, bounds, selected, textFormat, foreColor);
        }

        private void DrawTextSelection(global::Divelements.SandGrid.Rendering.RenderingContext context, Rectangle textBounds, GridRow row, string text, Image image, Font font, global::Divelements.SandGrid.Rendering.TextFormattingInformation textFormat)
        {
            // Fits the selection box around the measured text. For a 19-pixel cell with text 50
            // wide and 13 high in 80 pixels, width becomes 50, then 56 after growing 3 pixels each
            // side. Height becomes 19 + 2*(-3) = 13, then 15 after the 1-pixel growth.
            Rectangle rectangle = textBounds;
            Size size = Divelements.SandGrid.Rendering.IndependentText.MeasureText(context.Graphics, text, font, textFormat);
            rectangle.Width = Math.Min(rectangle.Width, size.Width);
            rectangle.Inflate(3, -(rectangle.Height - size.Height) / 2);
            rectangle.Inflate(0, 1);
            // The focus rectangle is drawn only when this row is the grid's focused element and
            // focus rectangles are enabled.
            context.Renderer.DrawSelectionRectangle(context.Graphics, rectangle, true, context.ContainsFocus, ((base.Grid.SandGrid.FocusedElement == row) && context.FocusRectanglesEnabled));
        }


        /// <summary>
        /// Draw a row of self draw cell
        /// </summary>
        protected void DrawNewCell(GridColumn column, global::Divelements.SandGrid.Rendering.RenderingContext context, GridRow row, object value, Font cellFont, Image image, Rectangle bounds, bool selected, global::Divelements.SandGrid.Rendering.TextFormattingInformation textFormat, Color cellForeColor)
        {
            // Column flags choose between the font and colour handed in for the cell and the row
            // font or column colour.
            Font font = column.UseCellFont ? cellFont : this.Font;
            Color foreColor = column.UseCellForeColor ? cellForeColor : column.ForeColor;
            // The row's own selection is ORed in, so a selected row paints all its cells as
            // selected.
            selected |= Selected;
            
            // Leaves 4 pixels of padding on each side of the cell content.
            bounds.Inflate(-4, 0);
            
            if (image != null)
            {
                // The image sits on the right edge for Far alignment left to right, or Near
                // alignment right to left.
                bool rightAligned = (Grid.RightToLeft && column.HorizontalAlignment == StringAlignment.Near) || (!Grid.RightToLeft && column.HorizontalAlignment == StringAlignment.Far);
                Rectangle destinationRectangle;
                // A column is also centred when its Tag is the string "Middle". For example, with
                // bounds left 4, width 72 and a 16-pixel image, X = 4 + 36 - 8 = 32.
                if (column.HorizontalAlignment == StringAlignment.Center || (column.Tag != null && (string)column.Tag == ContentAlignment.Middle.ToString()))
                {
                    // center
                    destinationRectangle = new Rectangle(bounds.Left + bounds.Width / 2 - image.Width / 2, bounds.Top + bounds.Height / 2 - image.Height / 2, image.Width, image.Height);
                }
                else
                {
                    destinationRectangle = new Rectangle(bounds.Left, bounds.Top + bounds.Height / 2 - image.Height / 2, image.Width, image.Height);
                }
                if (rightAligned)
                {
                    // This overrides the X chosen above, so a column tagged Middle but aligned Far
                    // still gets its image at the right edge.
                    destinationRectangle.X = bounds.Right - image.Width;
                }
                if (selected && context.ContainsFocus && Grid.HighlightImages)
                {
                    // The highlighted copy is disposed right after drawing, while the caller's
                    // image is left alone.
                    using (Image highlightedImage = Divelements.SandGrid.Rendering.DrawingMethods.CreateHighlightedImage(image, 0.5f))
                    {
                        context.Graphics.DrawImage(highlightedImage, destinationRectangle);
                    }
                }
                else
                {
                    context.Graphics.DrawImage(image, destinationRectangle);
                }
                // The text start moves past the image only when the image is on the left. A
                // right-aligned image takes its space from the right end of the text area.
                if (!rightAligned)
                {
                    bounds.X += image.Width + Grid.ImageTextSeparation;
                }
                // With bounds width 72, a 16-pixel image and a separation of 3, the text area
                // shrinks to 53.
                bounds.Width -= image.Width + Grid.ImageTextSeparation;
            }
            // The selection box is drawn only for the primary column, in SelectedCells highlight
            // mode, when selection is not hidden.
            if (value != null && (selected && (base.Grid.RowHighlightType == RowHighlightType.SelectedCells) && (column.IsPrimary && !context.HideSelection)))
            {
                this.DrawTextSelection(context, bounds, row, value.ToString(), image, font, textFormat);
            }
            // Text is skipped when the image used up all the width or there is no value.
            if (bounds.Width > 0 && value != null)
            {
                if (selected)
                {
                    // Selected text uses highlight colours when the grid has focus and window text
                    // otherwise, ignoring any StringWithColor colour.
                    Divelements.SandGrid.Rendering.IndependentText.DrawText(context.Graphics, value.ToString(), font, bounds, textFormat, context.ContainsFocus ? SystemColors.HighlightText : SystemColors.WindowText, context.ContainsFocus ? SystemBrushes.HighlightText : SystemBrushes.WindowText);
                    return;
                }
                // A StringWithColor colour applies only while the effective fore colour is the
                // default WindowText. Any other column colour takes priority.
                if (foreColor == SystemColors.WindowText) // use default color
                {
                    if (value is StringWithColor)
                    {
                        Divelements.SandGrid.Rendering.IndependentText.DrawText(context.Graphics, value.ToString(), font, bounds,
                            textFormat, ((StringWithColor)value).color, SystemBrushes.WindowText);
                    }
                    else
                    {
                        Divelements.SandGrid.Rendering.IndependentText.DrawText(context.Graphics, value.ToString(), font, bounds, textFormat, foreColor, SystemBrushes.WindowText);
                    }
                    return;
                }
                Divelements.SandGrid.Rendering.IndependentText.DrawText(context.Graphics, value.ToString(), font, bounds, textFormat, foreColor);
            }
        }
    }

    /// <summary>
    /// The grid draws the value through ToString, so the cell shows the value field. The color
    /// field defaults to ControlText until set.
    /// </summary>
    public class StringWithColor
    {
        public String value = "";
        public Color color = SystemColors.ControlText;

        public override string ToString()
        {
            return value;
        }
    }
}
