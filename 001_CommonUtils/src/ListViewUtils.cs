using System.Windows.Forms;

namespace CommonUtils
{
    /// <summary>
    /// Sort arrows in the column headers of list views.
    /// </summary>
    public class ListViewUtils
    {
        /// <summary>
        /// Gives the list view the image list holding the sort arrows, when it has none.
        /// </summary>
        public static void Initialize(ListView lv, ImageList sortImages)
        {
            if (lv.SmallImageList == null)
                lv.SmallImageList = sortImages;
        }

        /// <summary>
        /// Removes the sort arrow of every column.
        /// </summary>
        public static void ClearHeaderImages(ListView lv)
        {
            foreach (ColumnHeader column in lv.Columns)
                column.ImageIndex = -1;
        }

        /// <summary>
        /// Shows the up or down arrow, at imageIndex in the list's images, in the column header.
        /// </summary>
        public static void SetHeaderImage(ColumnHeader column, int imageIndex)
        {
            column.ImageIndex = imageIndex;
        }
    }
}
