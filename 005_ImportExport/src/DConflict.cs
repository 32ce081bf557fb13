using System;
using System.Windows.Forms;

namespace ImportExport
{
    /// <summary>
    /// Asks what to do with an imported policy whose name exists already: Yes overwrites the existing
    /// policy, No keeps it, Retry merges the two. ApplyToAll gives the answer to every remaining
    /// conflicting policy.
    /// </summary>
    public partial class DConflict : Form
    {
        #region Constructors

        public DConflict()
        {
            InitializeComponent();

            this.Text = new ESECCrmi.Branding().GetProperty("ProductNameShort");
        }

        #endregion

        #region Properties

        /// <summary>
        /// The conflict shown to the user.
        /// </summary>
        public String Description
        {
            set { this.lblDescription.Text = value; }
        }

        /// <summary>
        /// True if the answer is for all the remaining conflicts.
        /// </summary>
        public bool ApplyToAll
        {
            get { return this.chkApplyToAll.Checked; }
        }

        #endregion
    }
}
