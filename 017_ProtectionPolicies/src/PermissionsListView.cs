using System;
using System.Windows.Forms;
using System.Drawing;

namespace ProtectionPolicies
{
    /// <summary>
    /// Provides a ListView with one or more checkbox columns.
    /// </summary>
    internal class PermissionsListView : ListView
    {
        #region Enums

        /// <summary>
        /// Provides a drawing delegate to call on checkbox check.
        /// </summary>
        /// <param name="item">The listview item that owns the sub item.</param>
        /// <param name="subItem">The subitem that has been checked.</param>
        public delegate void OnCheck(ListViewItem item, ListViewItem.ListViewSubItem subItem);

        #endregion

        #region Member fields

        /// <summary>
        /// Width of the checkbox.
        /// </summary>
        private const int checkWidth = 14;

        /// <summary>
        /// Height of the checkbox.
        /// </summary>
        private const int checkHeight = 14;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionsListView"/> class.
        /// </summary>
        public PermissionsListView()
        {
            // Owner drawing is what lets columns 1 and 2 show check boxes, and virtual mode means
            // items come from a retrieve-item handler rather than the Items collection.
            OwnerDraw = true; this.DoubleBuffered = true; VirtualMode = true; this.View = System.Windows.Forms.View.Details;
        }

        #region Event Handling

        /// <summary>
        /// Fired when a column header need to be drawn.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// Fired when an item need to be drawn.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        { base.OnDrawItem(e); }

        /// <summary>
        /// Fired when a subitem need to be drawn.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // The first column keeps the stock text drawing, and no check box is ever drawn there.
            if (e.ColumnIndex == 0)
            { e.DrawDefault = true; return; }
            // Selected rows are filled by hand because the columns drawn here skip default
            // drawing, and the fill must come before the check box so it does not cover it.
            if (e.Item.Selected)
            { if (Focused) e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds); else e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds); }
            if (e.ColumnIndex == 1 || e.ColumnIndex == 2)
            {
                // A sub item counts as checked only when its text is exactly "true", with the same
                // case; any other text, including "True", draws an unchecked box.
                CheckBoxRenderer.DrawCheckBox(e.Graphics, GetCheckPosition(e.Bounds),
                    e.SubItem.Text == "true" ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
            }
            base.OnDrawSubItem(e);
        }

        /// <summary>
        /// Occurs when the user clicks on of the subitems.
        /// </summary>
        public event OnCheck SubItemCheck;

        /// <summary>
        /// Fired when the control is clicked.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            ListViewHitTestInfo info = this.HitTest(e.X, e.Y);
            // A click outside any row, or on a row with no sub item under the pointer, raises
            // nothing.
            if(info.Item!=null && info.SubItem!=null && info.Item.Index!=-1)
            {
                Point pt = new Point(e.X, e.Y);
                // The hit area is recomputed from the same position used for drawing, so a click
                // counts only inside the drawn box. The first column also passes this test, even
                // though it shows no box.
                if (GetCheckRectangle(info.SubItem.Bounds).Contains(pt) && SubItemCheck != null)
                    SubItemCheck(info.Item, info.SubItem);
            }
            base.OnMouseClick(e);
        }

        #endregion

        #region Protected Utility functions

        /// <summary>
        /// Gets the position of the check box.
        /// </summary>
        /// <param name="bounds">Bounding rectangle of the <see cref="ListViewItem.ListViewSubItem"/>.</param>
        /// <returns>The position of the check box.</returns>
        private Point GetCheckPosition(Rectangle bounds)
        {
            // The box is centred across the column and set 2 pixels below the top. For example, a
            // sub item at left 100 and 80 wide puts the box at x = 100 + 40 - 7 = 133.
            int x = bounds.Left + (bounds.Width / 2) - checkWidth / 2;
            int y = bounds.Top + 2;
            return new Point(x,y);
        }

        /// <summary>
        /// Gets the combined bounds of the <see cref="CheckBox"/>.
        /// </summary>
        /// <param name="bounds">Bounding rectangle of the <see cref="ListViewItem.ListViewSubItem"/>.</param>
        /// <returns>The bounds of the check box.</returns>
        private Rectangle GetCheckRectangle(Rectangle bounds)
        { return new Rectangle(GetCheckPosition(bounds), new Size(checkWidth, checkHeight)); }

        #endregion
    }
}
