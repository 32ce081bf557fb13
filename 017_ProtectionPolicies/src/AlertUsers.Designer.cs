using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ProtectionPolicies
{
    public partial class AlertUsers : Form
    {
        private IContainer components;
        private Button btnOk;
        private Button btnCancel;
        private Label label1;
        private Label label2;
        private Button btnAdd;
        private Button btnRemove;
        private CommonUtils.VirtualListView lvAvailableUsers;
        private ColumnHeader columnHeader3;
        private CommonUtils.VirtualListView lvSelectedUsers;
        private ColumnHeader columnHeader1;
        private ImageList ilUsers;
        private Timer timerListViews;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertUsers));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lvAvailableUsers = new CommonUtils.VirtualListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.ilUsers = new System.Windows.Forms.ImageList(this.components);
            this.lvSelectedUsers = new CommonUtils.VirtualListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.timerListViews = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.AccessibleDescription = null;
            this.btnOk.AccessibleName = null;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.BackgroundImage = null;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Font = null;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // btnAdd
            // 
            this.btnAdd.AccessibleDescription = null;
            this.btnAdd.AccessibleName = null;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.BackgroundImage = null;
            this.btnAdd.Font = null;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.AccessibleDescription = null;
            this.btnRemove.AccessibleName = null;
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.BackgroundImage = null;
            this.btnRemove.Font = null;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lvAvailableUsers
            // 
            this.lvAvailableUsers.AccessibleDescription = null;
            this.lvAvailableUsers.AccessibleName = null;
            resources.ApplyResources(this.lvAvailableUsers, "lvAvailableUsers");
            this.lvAvailableUsers.BackgroundImage = null;
            this.lvAvailableUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.lvAvailableUsers.Font = null;
            this.lvAvailableUsers.FullRowSelect = true;            
            this.lvAvailableUsers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvAvailableUsers.HideSelection = false;
            this.lvAvailableUsers.Name = "lvAvailableUsers";
            this.lvAvailableUsers.SmallImageList = this.ilUsers;
            this.lvAvailableUsers.UseCompatibleStateImageBehavior = false;
            this.lvAvailableUsers.View = System.Windows.Forms.View.Details;
            this.lvAvailableUsers.VirtualMode = true;
            this.lvAvailableUsers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvAvailableUsers_MouseDoubleClick);
            this.lvAvailableUsers.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvAvailableUsers_QueryItemImage);
            this.lvAvailableUsers.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvAvailableUsers_QueryItemText);
            this.lvAvailableUsers.SelectedIndexChanged += new System.EventHandler(this.lvAvailableUsers_SelectedIndexChanged);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // ilUsers
            // 
            this.ilUsers.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilUsers.ImageStream")));
            this.ilUsers.TransparentColor = System.Drawing.Color.Transparent;
            this.ilUsers.Images.SetKeyName(0, "user16x256.ico");
            this.ilUsers.Images.SetKeyName(1, "group16x256.ico");
            // 
            // lvSelectedUsers
            // 
            this.lvSelectedUsers.AccessibleDescription = null;
            this.lvSelectedUsers.AccessibleName = null;
            resources.ApplyResources(this.lvSelectedUsers, "lvSelectedUsers");
            this.lvSelectedUsers.BackgroundImage = null;
            this.lvSelectedUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvSelectedUsers.Font = null;
            this.lvSelectedUsers.FullRowSelect = true;            
            this.lvSelectedUsers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvSelectedUsers.HideSelection = false;
            this.lvSelectedUsers.Name = "lvSelectedUsers";
            this.lvSelectedUsers.SmallImageList = this.ilUsers;
            this.lvSelectedUsers.UseCompatibleStateImageBehavior = false;
            this.lvSelectedUsers.View = System.Windows.Forms.View.Details;
            this.lvSelectedUsers.VirtualMode = true;
            this.lvSelectedUsers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvSelectedUsers_MouseDoubleClick);
            this.lvSelectedUsers.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvSelectedUsers_QueryItemImage);
            this.lvSelectedUsers.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvSelectedUsers_QueryItemText);
            this.lvSelectedUsers.SelectedIndexChanged += new System.EventHandler(this.lvSelectedUsers_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // timerListViews
            // 
            this.timerListViews.Tick += new System.EventHandler(this.timerListViews_Tick);
            // 
            // AlertUsers
            // 
            this.AcceptButton = this.btnOk;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;            
            this.Controls.Add(this.lvAvailableUsers);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);            
            this.Controls.Add(this.lvSelectedUsers);            
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlertUsers";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.AlertUsers_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlertUsers_FormClosing);
            this.Load += new System.EventHandler(this.AlertUsers_Load);
            this.ResumeLayout(false);

        }
    }
}
