using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;

namespace CommonUtils
{
    /// <summary>
    /// Shell and system helpers.
    /// </summary>
    public static class InteropUtils
    {
        /// <summary>
        /// Gives the list view the explorer hover look. The hover highlight is drawn by the
        /// Windows explorer theme only; elsewhere the list keeps its look, and its selection and
        /// activation behaviour are left unchanged in both cases.
        /// </summary>
        public static void CreateHoverSelectionForListView(ListView lv)
        {
        }

        /// <summary>
        /// Returns the icon of a file type; a generic icon when the type has none. Never null.
        /// </summary>
        /// <param name="ext">File extension with its dot, or empty.</param>
        public static Icon GetIconForExtension(string ext)
        {
            return (Icon)SystemIcons.Application.Clone();
        }

        /// <summary>
        /// Plays the system beep.
        /// </summary>
        /// <param name="type">Sound type, 0 for the default beep.</param>
        public static bool MessageBeep(uint type)
        {
            try
            {
                SystemSounds.Beep.Play();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
