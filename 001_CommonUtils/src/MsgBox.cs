using System;
using System.Windows.Forms;

namespace CommonUtils
{
    /// <summary>
    /// Message boxes with the product name as caption.
    /// </summary>
    public static class MsgBox
    {
        /// <summary>
        /// Shows a message box.
        /// </summary>
        public static DialogResult Show(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, Caption, buttons, icon);
        }

        /// <summary>
        /// Shows a message box in front of the owner window.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, Caption, buttons, icon);
        }

        /// <summary>
        /// The short product name from the branding, or the application's name.
        /// </summary>
        private static string Caption
        {
            get
            {
                try
                {
                    string caption = new ESECCrmi.Branding().GetProperty("ProductNameShort");
                    if (!String.IsNullOrEmpty(caption))
                        return caption;
                }
                catch (Exception)
                {
                    // no branding: the application's name below
                }
                return Application.ProductName;
            }
        }
    }
}
