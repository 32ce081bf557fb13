// Stand-in for DevExpress.XtraEditors (navigator text location, border styles, the image combo box
// repository item and its items). Written from the callers; not the vendor's code.

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Where a navigator button shows its text.
    /// </summary>
    public enum NavigatorButtonsTextLocation
    {
        None,
        Center,
        Begin,
        End
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Border of an editor or gauge control.
    /// </summary>
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple
    }

    /// <summary>
    /// One entry of an image combo box: a cell whose value equals Value shows the image at
    /// ImageIndex of the owner's SmallImages.
    /// </summary>
    public class ImageComboBoxItem
    {
        #region Constructors

        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        #endregion

        #region Properties

        public string Description { get; set; }

        public object Value { get; set; }

        public int ImageIndex { get; set; }

        #endregion
    }

    /// <summary>
    /// Items of an image combo box.
    /// </summary>
    public class ImageComboBoxItemCollection : List<ImageComboBoxItem>
    {
        /// <summary>
        /// First item whose Value equals the given value, or null.
        /// </summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem item in this)
            {
                if (Equals(item.Value, value))
                {
                    return item;
                }
            }
            return null;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Editor settings shared by the cells of a grid column (ColumnEdit).
    /// </summary>
    public class RepositoryItem
    {
        #region Private Members

        private readonly AppearanceObject appearance = new AppearanceObject();

        #endregion

        #region Properties

        public string Name { get; set; }

        /// <summary>
        /// Look of the cells.
        /// </summary>
        public AppearanceObject Appearance
        {
            get { return appearance; }
        }

        #endregion
    }

    /// <summary>
    /// Cells that show the image of the item matching their value.
    /// </summary>
    public class RepositoryItemImageComboBox : RepositoryItem, ISupportInitialize
    {
        #region Private Members

        private readonly ImageComboBoxItemCollection items = new ImageComboBoxItemCollection();

        #endregion

        #region Properties

        /// <summary>
        /// Value to image mapping.
        /// </summary>
        public ImageComboBoxItemCollection Items
        {
            get { return items; }
        }

        /// <summary>
        /// Images named by the items' ImageIndex.
        /// </summary>
        public ImageList SmallImages { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Image of the item whose value equals the given value, or null.
        /// </summary>
        public System.Drawing.Image GetImage(object value)
        {
            ImageComboBoxItem item = items.GetItem(value);
            if (item == null || SmallImages == null || item.ImageIndex < 0 || item.ImageIndex >= SmallImages.Images.Count)
            {
                return null;
            }
            return SmallImages.Images[item.ImageIndex];
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion
    }
}
