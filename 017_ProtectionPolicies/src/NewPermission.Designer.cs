namespace ProtectionPolicies
{
    partial class NewPermission
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUsers = new System.Windows.Forms.Label();
            this.lvUsers = new System.Windows.Forms.ListView();
            this.chUser = new System.Windows.Forms.ColumnHeader();
            this.btnAddUser = new System.Windows.Forms.Button();
            this.btnRemoveUser = new System.Windows.Forms.Button();
            this.lblObjects = new System.Windows.Forms.Label();
            this.lvObjects = new System.Windows.Forms.ListView();
            this.chObject = new System.Windows.Forms.ColumnHeader();
            this.chkRead = new System.Windows.Forms.CheckBox();
            this.chkWrite = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUsers
            // 
            this.lblUsers.AutoSize = true;
            this.lblUsers.Location = new System.Drawing.Point(12, 9);
            this.lblUsers.Name = "lblUsers";
            this.lblUsers.Text = "Users and groups:";
            // 
            // lvUsers
            // 
            this.lvUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chUser});
            this.lvUsers.FullRowSelect = true;
            this.lvUsers.HideSelection = false;
            this.lvUsers.Location = new System.Drawing.Point(12, 27);
            this.lvUsers.Name = "lvUsers";
            this.lvUsers.Size = new System.Drawing.Size(300, 120);
            this.lvUsers.TabIndex = 0;
            this.lvUsers.View = System.Windows.Forms.View.Details;
            this.lvUsers.SelectedIndexChanged += new System.EventHandler(this.lvUsers_SelectedIndexChanged);
            // 
            // chUser
            // 
            this.chUser.Text = global::ProtectionPolicies.Properties.Resources.NewPermissionUserColumn;
            this.chUser.Width = 280;
            // 
            // btnAddUser
            // 
            this.btnAddUser.Location = new System.Drawing.Point(318, 27);
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Size = new System.Drawing.Size(75, 23);
            this.btnAddUser.TabIndex = 1;
            this.btnAddUser.Text = "&Add...";
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // btnRemoveUser
            // 
            this.btnRemoveUser.Location = new System.Drawing.Point(318, 56);
            this.btnRemoveUser.Name = "btnRemoveUser";
            this.btnRemoveUser.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveUser.TabIndex = 2;
            this.btnRemoveUser.Text = "&Remove";
            this.btnRemoveUser.Click += new System.EventHandler(this.btnRemoveUser_Click);
            // 
            // lblObjects
            // 
            this.lblObjects.AutoSize = true;
            this.lblObjects.Location = new System.Drawing.Point(12, 156);
            this.lblObjects.Name = "lblObjects";
            this.lblObjects.Text = "Device categories, ports and devices:";
            // 
            // lvObjects
            // 
            this.lvObjects.CheckBoxes = true;
            this.lvObjects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chObject});
            this.lvObjects.FullRowSelect = true;
            this.lvObjects.HideSelection = false;
            this.lvObjects.Location = new System.Drawing.Point(12, 174);
            this.lvObjects.Name = "lvObjects";
            this.lvObjects.Size = new System.Drawing.Size(381, 180);
            this.lvObjects.TabIndex = 3;
            this.lvObjects.View = System.Windows.Forms.View.Details;
            this.lvObjects.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvObjects_ItemChecked);
            // 
            // chObject
            // 
            this.chObject.Text = "Category, port or device";
            this.chObject.Width = 360;
            // 
            // chkRead
            // 
            this.chkRead.AutoSize = true;
            this.chkRead.Checked = true;
            this.chkRead.Location = new System.Drawing.Point(12, 363);
            this.chkRead.Name = "chkRead";
            this.chkRead.TabIndex = 4;
            this.chkRead.Text = global::ProtectionPolicies.Properties.Resources.NewPermissionRead;
            this.chkRead.CheckedChanged += new System.EventHandler(this.chkRead_CheckedChanged);
            // 
            // chkWrite
            // 
            this.chkWrite.AutoSize = true;
            this.chkWrite.Checked = true;
            this.chkWrite.Location = new System.Drawing.Point(120, 363);
            this.chkWrite.Name = "chkWrite";
            this.chkWrite.TabIndex = 5;
            this.chkWrite.Text = global::ProtectionPolicies.Properties.Resources.NewPermissionWrite;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(237, 395);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(318, 395);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            // 
            // NewPermission
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(405, 430);
            this.Controls.Add(this.lblUsers);
            this.Controls.Add(this.lvUsers);
            this.Controls.Add(this.btnAddUser);
            this.Controls.Add(this.btnRemoveUser);
            this.Controls.Add(this.lblObjects);
            this.Controls.Add(this.lvObjects);
            this.Controls.Add(this.chkRead);
            this.Controls.Add(this.chkWrite);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewPermission";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add permissions";
            this.Load += new System.EventHandler(this.NewPermission_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblUsers;
        private System.Windows.Forms.ListView lvUsers;
        private System.Windows.Forms.ColumnHeader chUser;
        private System.Windows.Forms.Button btnAddUser;
        private System.Windows.Forms.Button btnRemoveUser;
        private System.Windows.Forms.Label lblObjects;
        private System.Windows.Forms.ListView lvObjects;
        private System.Windows.Forms.ColumnHeader chObject;
        private System.Windows.Forms.CheckBox chkRead;
        private System.Windows.Forms.CheckBox chkWrite;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
