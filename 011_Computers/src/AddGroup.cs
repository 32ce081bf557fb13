using System;
using System.Windows.Forms;
using CommonUtils;

namespace Computers
{
    /// <summary>
    /// Asks for the name of a new computer group and creates the group on OK. Names are unique
    /// (ignoring case) and at most 35 characters, as when a group is renamed in the tree.
    /// </summary>
    public class AddGroup : System.Windows.Forms.Form
    {
        #region Constructor

        public AddGroup()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The name of the group created.
        /// </summary>
        public string GetGroupName()
        {
            return this.edGroupName.Text.Trim();
        }

        #endregion

        #region Event Handlers

        private void edGroupName_TextChanged(object sender, EventArgs e)
        {
            this.btnOK.Enabled = this.edGroupName.Text.Trim() != "";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string groupName = this.GetGroupName();
            if (groupName == "")
            {
                return;
            }

            ESECCrmi.ComputerGroups crmiGroups = new ESECCrmi.ComputerGroups();
            crmiGroups.Begin();
            if (crmiGroups.MoveToGroup(groupName))
            {
                crmiGroups.Cancel();
                MsgBox.Show(global::Computers.Properties.Resources.GroupExists, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.edGroupName.Focus();
                return;
            }
            crmiGroups.AddGroup(groupName);
            crmiGroups.Commit();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.TextBox edGroupName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private void InitializeComponent()
        {
            this.lblGroupName = new System.Windows.Forms.Label();
            this.edGroupName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblGroupName
            // 
            this.lblGroupName.AutoSize = true;
            this.lblGroupName.Location = new System.Drawing.Point(12, 15);
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Text = "Group name:";
            // 
            // edGroupName
            // 
            this.edGroupName.Location = new System.Drawing.Point(12, 35);
            this.edGroupName.MaxLength = 35;
            this.edGroupName.Name = "edGroupName";
            this.edGroupName.Size = new System.Drawing.Size(280, 20);
            this.edGroupName.TabIndex = 0;
            this.edGroupName.TextChanged += new System.EventHandler(this.edGroupName_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(136, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(217, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // AddGroup
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(304, 105);
            this.Controls.Add(this.lblGroupName);
            this.Controls.Add(this.edGroupName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddGroup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New group";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
