using System.Windows.Forms;

namespace CommonUtils.Interop.InteropUtils
{
    /// <summary>
    /// Shell helpers, under their interop name.
    /// </summary>
    public static class InteropUtils
    {
        /// <summary>
        /// Gives the list view the explorer hover look.
        /// </summary>
        public static void CreateHoverSelectionForListView(ListView lv)
        {
            CommonUtils.InteropUtils.CreateHoverSelectionForListView(lv);
        }
    }
}
