using System;
using System.Windows.Forms;

namespace Computers
{
    /// <summary>
    /// Edits the description (alias) of one computer; the page stores it on OK.
    /// </summary>
    public class SetDescription : System.Windows.Forms.Form
    {
        #region Constructor

        /// <param name="description">The computer's current description.</param>
        public SetDescription(string description)
        {
            InitializeComponent();
            this.edDescription.Text = description ?? "";
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The description as typed, without leading and trailing blanks.
        /// </summary>
        public string GetDescription()
        {
            return this.edDescription.Text.Trim();
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox edDescription;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblDescription = new System.Windows.Forms.Label();
            this.edDescription = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 15);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Text = "Description:";
            // 
            // edDescription
            // 
            this.edDescription.Location = new System.Drawing.Point(12, 35);
            this.edDescription.MaxLength = 255;
            this.edDescription.Name = "edDescription";
            this.edDescription.Size = new System.Drawing.Size(330, 20);
            this.edDescription.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(186, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(267, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // SetDescription
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(354, 105);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.edDescription);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetDescription";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Set description";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
