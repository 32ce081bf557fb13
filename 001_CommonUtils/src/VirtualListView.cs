using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils
{
    /// <summary>
    /// Asks for the text of a cell.
    /// </summary>
    public delegate void QueryItemTextHandler(int item, int subItem, out string text);

    /// <summary>
    /// Asks for the image (or state image) index of a cell.
    /// </summary>
    public delegate void QueryItemImageHandler(int item, int subItem, out int imageIndex);

    /// <summary>
    /// Asks for the indentation of a row.
    /// </summary>
    public delegate void QueryItemIndentHandler(int item, out int itemIndent);

    /// <summary>
    /// Asks for the colours of a cell.
    /// </summary>
    public delegate void QueryItemColorHandler(int item, int subItem, out Color textColor, out Color textBackground);

    /// <summary>
    /// List view in virtual mode whose rows are asked for through the QueryItem events each time
    /// they are shown; nothing is cached, callers call Refresh after a change of their data.
    /// </summary>
    public class VirtualListView : ListView
    {
        #region Events

        public event QueryItemTextHandler QueryItemText;
        public event QueryItemImageHandler QueryItemImage;
        public event QueryItemImageHandler QueryItemStateImage;
        public event QueryItemIndentHandler QueryItemIndent;
        public event QueryItemColorHandler QueryItemColor;

        #endregion

        #region Constructor

        public VirtualListView()
        {
            this.VirtualMode = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Draws the list through a buffer.
        /// </summary>
        public new bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects or deselects a row.
        /// </summary>
        public void SelectItem(int index, bool select)
        {
            SelectItem(index, select, false);
        }

        /// <summary>
        /// Selects or deselects a row, and gives it the focus.
        /// </summary>
        public void SelectItem(int index, bool select, bool focus)
        {
            if (index < 0 || index >= (VirtualMode ? VirtualListSize : Items.Count))
                return;

            if (select)
            {
                if (!SelectedIndices.Contains(index))
                    SelectedIndices.Add(index);
            }
            else if (SelectedIndices.Contains(index))
            {
                SelectedIndices.Remove(index);
            }

            if (focus)
                FocusedItem = Items[index];
        }

        /// <summary>
        /// Returns the first selected row after start, or -1; start -1 begins at the top.
        /// </summary>
        public int GetNextSelectedItem(int start)
        {
            int next = -1;
            foreach (int index in SelectedIndices)
            {
                if (index > start && (next == -1 || index < next))
                    next = index;
            }
            return next;
        }

        #endregion

        #region Overrides

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            if (QueryItemText != null)
                e.Item = CreateItem(e.ItemIndex);

            base.OnRetrieveVirtualItem(e);

            if (e.Item == null)
                e.Item = new ListViewItem(new string[Math.Max(1, Columns.Count)]);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the row from the QueryItem events.
        /// </summary>
        private ListViewItem CreateItem(int item)
        {
            int columns = Math.Max(1, Columns.Count);
            ListViewItem listItem = new ListViewItem(GetText(item, 0));
            for (int subItem = 1; subItem < columns; subItem++)
                listItem.SubItems.Add(GetText(item, subItem));

            if (QueryItemImage != null)
            {
                int imageIndex;
                QueryItemImage(item, 0, out imageIndex);
                listItem.ImageIndex = imageIndex;
            }
            if (QueryItemStateImage != null)
            {
                int stateImageIndex;
                QueryItemStateImage(item, 0, out stateImageIndex);
                listItem.StateImageIndex = stateImageIndex;
            }
            if (QueryItemIndent != null)
            {
                int indent;
                QueryItemIndent(item, out indent);
                listItem.IndentCount = Math.Max(0, indent);
            }
            if (QueryItemColor != null)
            {
                listItem.UseItemStyleForSubItems = false;
                for (int subItem = 0; subItem < columns; subItem++)
                {
                    Color textColor;
                    Color textBackground;
                    QueryItemColor(item, subItem, out textColor, out textBackground);
                    if (!textColor.IsEmpty)
                        listItem.SubItems[subItem].ForeColor = textColor;
                    if (!textBackground.IsEmpty)
                        listItem.SubItems[subItem].BackColor = textBackground;
                }
            }
            return listItem;
        }

        private string GetText(int item, int subItem)
        {
            string text;
            QueryItemText(item, subItem, out text);
            return text ?? "";
        }

        #endregion
    }
}
