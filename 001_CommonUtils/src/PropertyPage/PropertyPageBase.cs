using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommonUtils.PropertyPage
{
    /// <summary>
    /// Base of the modal property dialogs: a tab control with OK, Cancel and Apply buttons.
    /// OK and Apply ask every ValidateData handler, then raise SaveData; OK then closes the
    /// dialog with DialogResult.OK, Apply clears IsDirty. Cancel closes it with DialogResult.Cancel.
    /// </summary>
    public class PropertyPageBase : Form
    {
        #region Delegates and Events

        /// <summary>
        /// Saves the data of the dialog.
        /// </summary>
        /// <param name="isNew">True when the dialog edits a new object.</param>
        /// <param name="sender">The dialog.</param>
        public delegate void SaveDataDelegate(bool isNew, PropertyPageBase sender);

        /// <summary>
        /// Checks the data of the dialog; false keeps the dialog open.
        /// </summary>
        public delegate bool ValidateDataDelegate();

        public event SaveDataDelegate SaveData;
        public event ValidateDataDelegate ValidateData;

        #endregion

        #region Protected Members

        protected TabControl tabProperties;
        protected Button btnOK;
        protected Button btnCancel;
        protected Button btnApply;

        #endregion

        #region Private Members

        private bool isNew;

        #endregion

        #region Constructor

        public PropertyPageBase()
        {
            this.tabProperties = new TabControl();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnApply = new Button();
            this.SuspendLayout();

            this.ClientSize = new Size(420, 470);
            this.tabProperties.Location = new Point(8, 8);
            this.tabProperties.Size = new Size(404, 418);
            this.tabProperties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabProperties.Name = "tabProperties";
            // The derived dialogs name their pages' images by key, which Mono looks up in this list.
            this.tabProperties.ImageList = new ImageList();

            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Location = new Point(175, 436);
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(btnOK_Click);

            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Location = new Point(256, 436);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(btnCancel_Click);

            this.btnApply.Text = "Apply";
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(75, 23);
            this.btnApply.Location = new Point(337, 436);
            this.btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Enabled = false;
            this.btnApply.Click += new EventHandler(btnApply_Click);

            this.Controls.Add(this.tabProperties);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when the data was changed and not saved yet; enables Apply.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDirty
        {
            get { return btnApply.Enabled; }
            set { btnApply.Enabled = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Prepares the dialog.
        /// </summary>
        /// <param name="isNew">True when the dialog edits a new object; passed to SaveData.</param>
        /// <param name="data">Data of the dialog.</param>
        public void Initialize(bool isNew, object data)
        {
            this.isNew = isNew;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Asks every ValidateData handler; true when all accept the data.
        /// </summary>
        private bool ValidateAll()
        {
            if (ValidateData != null)
            {
                foreach (ValidateDataDelegate validate in ValidateData.GetInvocationList())
                {
                    if (!validate())
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Validates and saves; false when the data was refused.
        /// </summary>
        private bool Save()
        {
            if (!ValidateAll())
                return false;
            if (SaveData != null)
                SaveData(isNew, this);
            return true;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Places the tab control and the buttons in the client size the derived dialog set, and centres
        /// a dialog shown without an owner on the screen.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // Mono centres on the parent only a dialog shown with an owner.
            if (Owner == null)
                StartPosition = FormStartPosition.CenterScreen;
            // Mono keeps anchored controls where they stood when a designer resumed its layout,
            // and sizes the tab pages only when the tab control gets its handle.
            Size size = ClientSize;
            foreach (TabPage page in tabProperties.TabPages)
                page.SuspendLayout();
            tabProperties.SetBounds(8, 8, size.Width - 16, size.Height - 52);
            IntPtr handle = tabProperties.Handle;
            btnOK.Location = new Point(size.Width - 245, size.Height - 34);
            btnCancel.Location = new Point(size.Width - 164, size.Height - 34);
            btnApply.Location = new Point(size.Width - 83, size.Height - 34);
            foreach (TabPage page in tabProperties.TabPages)
                page.ResumeLayout(false);
            base.OnHandleCreated(e);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!Save())
                return;
            DialogResult = DialogResult.OK;
            if (!Modal)
                Close();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (Save())
                IsDirty = false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            if (!Modal)
                Close();
        }

        #endregion
    }
}
