using System.ComponentModel;
using System.Windows.Forms;

namespace LandetroAppFramework.UI
{
    /// <summary>
    /// A link of an actions navigation panel.
    /// </summary>
    public class ActionLinkLabel : LinkLabel
    {
        #region Private Members

        private bool startsGroup;

        #endregion

        #region Constructor

        public ActionLinkLabel()
        {
            this.AutoSize = true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True to leave a space above the link, starting a new group of links.
        /// </summary>
        [DefaultValue(false)]
        public bool StartsGroup
        {
            get { return startsGroup; }
            set
            {
                startsGroup = value;
                if (Parent != null)
                    Parent.PerformLayout();
            }
        }

        #endregion
    }
}
