using System.Drawing;
using System.Windows.Forms;

namespace ProtectionPolicies
{
    /// <summary>
    /// The shell helpers the policy editors call without importing CommonUtils; each one forwards
    /// to CommonUtils.InteropUtils.
    /// </summary>
    internal static class InteropUtils
    {
        /// <summary>
        /// Gives the list view the explorer hover look.
        /// </summary>
        public static void CreateHoverSelectionForListView(ListView lv)
        {
            CommonUtils.InteropUtils.CreateHoverSelectionForListView(lv);
        }

        /// <summary>
        /// Returns the icon of a file type (never null).
        /// </summary>
        /// <param name="ext">File extension with its dot, or empty.</param>
        public static Icon GetIconForExtension(string ext)
        {
            return CommonUtils.InteropUtils.GetIconForExtension(ext);
        }

        /// <summary>
        /// Plays the system beep.
        /// </summary>
        public static bool MessageBeep(uint type)
        {
            return CommonUtils.InteropUtils.MessageBeep(type);
        }
    }
}
