/*
 * Wraps an Update so it can be added straight to a ListView through an implicit conversion. The
 * item shows the update name and a size column, is pre-checked and greyed out according to
 * Optional and OptOut, and keeps the adapter in Tag so the Update can be reached from the item.
 */
namespace ESECUpdateTool
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Update manager item adapter.
    /// </summary>
    public class UpdateListItemAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateListItemAdapter"/> class.
        /// </summary>
        /// <param name="update">The update.</param>
        public UpdateListItemAdapter( Update update )
        {
            AdaptedObject = update;
        }

        /// <summary>
        /// Gets the checksum for the adapted object.
        /// </summary>
        /// <value>
        /// The checksum.
        /// </value>
        public string Checksum { get; private set; }
        
        /// <summary>
        /// Gets the adapted object.
        /// </summary>
        /// <value>
        /// The adapted object.
        /// </value>
        public Update AdaptedObject { get; private set; }

        /// <summary>
        /// Implements the operator ListViewItem.
        /// </summary>
        /// <param name="adapter">The adapter.</param>
        /// <returns>The resulting <see cref="ListViewItem"/>.</returns>
        public static implicit operator ListViewItem( UpdateListItemAdapter adapter )
        {
            ListViewItem item = new ListViewItem();
            item.Tag = adapter;
            item.Text = adapter.AdaptedObject.UpdateName;

            // UpdateSize is treated as kilobytes: below 1024 it shows in KB with no decimals,
            // otherwise in MB with two.
            string type = (adapter.AdaptedObject.UpdateSize < 1024 ? "K" : "M") + "B";
            string format = (adapter.AdaptedObject.UpdateSize < 1024 ? "" : "0.00");
            // The divisor is (IndexOf('M') + 1) * 1023 + 1: "KB" gives 0 * 1023 + 1 = 1 and "MB"
            // gives 1 * 1023 + 1 = 1024, so 500 shows "500 KB" and 2048 shows "2.00 MB".
            double size = (adapter.AdaptedObject.UpdateSize / (double)(((type.IndexOf( 'M' ) + 1) * 1023) + 1));
            size.ToString( format );

            item.SubItems.Add( new ListViewItem.ListViewSubItem( item,
                string.Format( "{0} {1}", (adapter.AdaptedObject.UpdateSize / (double)(((type.IndexOf( 'M' ) + 1) * 1023) + 1)).ToString( format ), type )
                ) );

            // Mandatory updates are always checked, and an optional one starts checked only when
            // OptOut is set.
            if ( !adapter.AdaptedObject.Optional || adapter.AdaptedObject.OptOut )
            {
                item.Checked = true;
            }
            else
            {
                item.Checked = false;
            }

            // Mandatory items are greyed to set them apart from the optional ones.
            if ( !adapter.AdaptedObject.Optional )
            {
                item.ForeColor = System.Drawing.Color.Gray;
            }

            return item;
        }
    }
}
