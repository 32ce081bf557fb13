namespace ProtectionPolicies
{
    partial class EncryptionBitLockerProperty
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EncryptionBitLockerProperty));
            this.tabPagePermissions = new System.Windows.Forms.TabPage();
            this.permissionsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fullAccessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readOnlyAccessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blockAccessToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.usersIcon = new System.Windows.Forms.ImageList(this.components);
            this.btnRemovePermissions = new System.Windows.Forms.Button();
            this.btnAddPermissions = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.propertyPageHeader3 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.lvFileTypes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.ilFileTypes = new System.Windows.Forms.ImageList(this.components);
            this.rbUseExisting = new System.Windows.Forms.RadioButton();
            this.rbBlockAll = new System.Windows.Forms.RadioButton();
            this.rbAllowAll = new System.Windows.Forms.RadioButton();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.imageListArrows = new System.Windows.Forms.ImageList(this.components);
            this.timerUpdateDialog = new System.Windows.Forms.Timer(this.components);
            this.lvUsers = new PermissionsListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.tabProperties.SuspendLayout();
            this.tabPagePermissions.SuspendLayout();
            this.permissionsMenu.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.tabPagePermissions);
            this.tabProperties.Controls.Add(this.tabPageFilter);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // tabPagePermissions
            // 
            resources.ApplyResources(this.tabPagePermissions, "tabPagePermissions");
            this.tabPagePermissions.Controls.Add(this.lvUsers);
            this.tabPagePermissions.Controls.Add(this.btnRemovePermissions);
            this.tabPagePermissions.Controls.Add(this.btnAddPermissions);
            this.tabPagePermissions.Controls.Add(this.label1);
            this.tabPagePermissions.Controls.Add(this.propertyPageHeader3);
            this.tabPagePermissions.Name = "tabPagePermissions";
            this.tabPagePermissions.UseVisualStyleBackColor = true;
            // 
            // permissionsMenu
            // 
            resources.ApplyResources(this.permissionsMenu, "permissionsMenu");
            this.permissionsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullAccessToolStripMenuItem,
            this.readOnlyAccessToolStripMenuItem,
            this.blockAccessToolStripMenuItem});
            this.permissionsMenu.Name = "permissionsMenu";
            this.permissionsMenu.Opening += new System.ComponentModel.CancelEventHandler(this.permissionsMenu_Opening);
            // 
            // fullAccessToolStripMenuItem
            // 
            resources.ApplyResources(this.fullAccessToolStripMenuItem, "fullAccessToolStripMenuItem");
            this.fullAccessToolStripMenuItem.Name = "fullAccessToolStripMenuItem";
            this.fullAccessToolStripMenuItem.Click += new System.EventHandler(this.OnSetAccess);
            // 
            // readOnlyAccessToolStripMenuItem
            // 
            resources.ApplyResources(this.readOnlyAccessToolStripMenuItem, "readOnlyAccessToolStripMenuItem");
            this.readOnlyAccessToolStripMenuItem.Name = "readOnlyAccessToolStripMenuItem";
            this.readOnlyAccessToolStripMenuItem.Click += new System.EventHandler(this.OnSetAccess);
            // 
            // blockAccessToolStripMenuItem
            // 
            resources.ApplyResources(this.blockAccessToolStripMenuItem, "blockAccessToolStripMenuItem");
            this.blockAccessToolStripMenuItem.Name = "blockAccessToolStripMenuItem";
            this.blockAccessToolStripMenuItem.Click += new System.EventHandler(this.OnSetAccess);
            // 
            // usersIcon
            // 
            this.usersIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usersIcon.ImageStream")));
            this.usersIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.usersIcon.Images.SetKeyName(0, "group16x256.ico");
            this.usersIcon.Images.SetKeyName(1, "user16x256.ico");
            // 
            // btnRemovePermissions
            // 
            resources.ApplyResources(this.btnRemovePermissions, "btnRemovePermissions");
            this.btnRemovePermissions.Name = "btnRemovePermissions";
            this.btnRemovePermissions.UseVisualStyleBackColor = true;
            this.btnRemovePermissions.Click += new System.EventHandler(this.btnRemovePermissions_Click);
            // 
            // btnAddPermissions
            // 
            resources.ApplyResources(this.btnAddPermissions, "btnAddPermissions");
            this.btnAddPermissions.Name = "btnAddPermissions";
            this.btnAddPermissions.UseVisualStyleBackColor = true;
            this.btnAddPermissions.Click += new System.EventHandler(this.btnAddPermissions_Click);
            this.btnAddPermissions.GotFocus += new System.EventHandler(this.btnAddPermissions_GotFocus);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // propertyPageHeader3
            // 
            resources.ApplyResources(this.propertyPageHeader3, "propertyPageHeader3");
            this.propertyPageHeader3.Image = global::ProtectionPolicies.Properties.Resources.imageres_1036;
            this.propertyPageHeader3.Name = "propertyPageHeader3";
            this.propertyPageHeader3.TabStop = false;
            // 
            // tabPageFilter
            // 
            resources.ApplyResources(this.tabPageFilter, "tabPageFilter");
            this.tabPageFilter.Controls.Add(this.lvFileTypes);
            this.tabPageFilter.Controls.Add(this.rbUseExisting);
            this.tabPageFilter.Controls.Add(this.rbBlockAll);
            this.tabPageFilter.Controls.Add(this.rbAllowAll);
            this.tabPageFilter.Controls.Add(this.btnEdit);
            this.tabPageFilter.Controls.Add(this.btnRemove);
            this.tabPageFilter.Controls.Add(this.btnAdd);
            this.tabPageFilter.Controls.Add(this.propertyPageHeader1);
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.UseVisualStyleBackColor = true;
            // 
            // lvFileTypes
            // 
            resources.ApplyResources(this.lvFileTypes, "lvFileTypes");
            this.lvFileTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvFileTypes.FullRowSelect = true;
            this.lvFileTypes.HideSelection = false;
            this.lvFileTypes.Name = "lvFileTypes";
            this.lvFileTypes.SmallImageList = this.ilFileTypes;
            this.lvFileTypes.UseCompatibleStateImageBehavior = false;
            this.lvFileTypes.View = System.Windows.Forms.View.Details;
            this.lvFileTypes.VirtualMode = true;
            this.lvFileTypes.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFileTypes_ColumnClick);
            this.lvFileTypes.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvFileTypes_RetrieveVirtualItem);
            this.lvFileTypes.SelectedIndexChanged += new System.EventHandler(this.lvFileTypes_SelectedIndexChanged);
            this.lvFileTypes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvFileTypes_KeyDown);
            this.lvFileTypes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvFileTypes_KeyUp);
            this.lvFileTypes.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFileTypes_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // ilFileTypes
            // 
            this.ilFileTypes.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilFileTypes, "ilFileTypes");
            this.ilFileTypes.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // rbUseExisting
            // 
            resources.ApplyResources(this.rbUseExisting, "rbUseExisting");
            this.rbUseExisting.Name = "rbUseExisting";
            this.rbUseExisting.UseVisualStyleBackColor = true;
            this.rbUseExisting.CheckedChanged += new System.EventHandler(this.rbUseExisting_CheckedChanged);
            // 
            // rbBlockAll
            // 
            resources.ApplyResources(this.rbBlockAll, "rbBlockAll");
            this.rbBlockAll.Checked = true;
            this.rbBlockAll.Name = "rbBlockAll";
            this.rbBlockAll.TabStop = true;
            this.rbBlockAll.UseVisualStyleBackColor = true;
            this.rbBlockAll.CheckedChanged += new System.EventHandler(this.rbUseExisting_CheckedChanged);
            // 
            // rbAllowAll
            // 
            resources.ApplyResources(this.rbAllowAll, "rbAllowAll");
            this.rbAllowAll.Name = "rbAllowAll";
            this.rbAllowAll.UseVisualStyleBackColor = true;
            this.rbAllowAll.CheckedChanged += new System.EventHandler(this.rbUseExisting_CheckedChanged);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // imageListArrows
            // 
            this.imageListArrows.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListArrows.ImageStream")));
            this.imageListArrows.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListArrows.Images.SetKeyName(0, "upArrow.ico");
            this.imageListArrows.Images.SetKeyName(1, "downArrow.ico");
            // 
            // timerUpdateDialog
            // 
            this.timerUpdateDialog.Interval = 10;
            this.timerUpdateDialog.Tick += new System.EventHandler(this.timerUpdateDialog_Tick);
            // 
            // lvUsers
            // 
            resources.ApplyResources(this.lvUsers, "lvUsers");
            this.lvUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.lvUsers.ContextMenuStrip = this.permissionsMenu;
            this.lvUsers.FullRowSelect = true;
            this.lvUsers.HideSelection = false;
            this.lvUsers.Name = "lvUsers";
            this.lvUsers.OwnerDraw = true;
            this.lvUsers.SmallImageList = this.usersIcon;
            this.lvUsers.UseCompatibleStateImageBehavior = false;
            this.lvUsers.View = System.Windows.Forms.View.Details;
            this.lvUsers.VirtualMode = true;
            this.lvUsers.SubItemCheck += new PermissionsListView.OnCheck(this.lvUsers_SubItemCheck);
            this.lvUsers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvUsers_ColumnClick);
            this.lvUsers.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvUsers_RetrieveVirtualItem);
            this.lvUsers.SelectedIndexChanged += new System.EventHandler(this.lvUsers_SelectedIndexChanged);
            this.lvUsers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvUsers_KeyDown);
            this.lvUsers.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvUsers_KeyUp);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // EncryptionBitLockerProperty
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Name = "EncryptionBitLockerProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.EncryptionProperty_SaveData);
            this.Load += new System.EventHandler(this.EncryptionProperty_Load);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnApply, 0);
            this.Controls.SetChildIndex(this.tabProperties, 0);
            this.tabProperties.ResumeLayout(false);
            this.tabPagePermissions.ResumeLayout(false);
            this.permissionsMenu.ResumeLayout(false);
            this.tabPageFilter.ResumeLayout(false);
            this.tabPageFilter.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabPagePermissions;
        private System.Windows.Forms.TabPage tabPageFilter;
        private System.Windows.Forms.Button btnRemovePermissions;
        private System.Windows.Forms.Button btnAddPermissions;
        private System.Windows.Forms.Label label1;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader3;
        private System.Windows.Forms.RadioButton rbUseExisting;
        private System.Windows.Forms.ImageList ilFileTypes;
        private System.Windows.Forms.RadioButton rbBlockAll;
        private System.Windows.Forms.RadioButton rbAllowAll;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private System.Windows.Forms.ImageList imageListArrows;
        private System.Windows.Forms.ImageList usersIcon;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ContextMenuStrip permissionsMenu;
        private System.Windows.Forms.ToolStripMenuItem fullAccessToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem readOnlyAccessToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem blockAccessToolStripMenuItem;
        private System.Windows.Forms.Timer timerUpdateDialog;
        private System.Windows.Forms.ListView lvFileTypes;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private PermissionsListView lvUsers;
    }
}
