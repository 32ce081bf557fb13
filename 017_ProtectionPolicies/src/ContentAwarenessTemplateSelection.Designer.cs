namespace ProtectionPolicies
{
    partial class ContentAwarenessTemplateSelection
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentAwarenessTemplateSelection));
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.usersIcon = new System.Windows.Forms.ImageList(this.components);
            this.lbLineBottom = new System.Windows.Forms.Label();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lblUsersPrompt = new System.Windows.Forms.Label();
            this.lblTemplatePrompt = new System.Windows.Forms.Label();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lvUsers = new CommonUtils.VirtualListView();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.llCreateTemplate = new System.Windows.Forms.LinkLabel();
            this.cbeTemplates = new DevExpress.XtraEditors.ComboBoxEdit();
            this.ttcTemplates = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.cbeTemplates.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // usersIcon
            // 
            this.usersIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usersIcon.ImageStream")));
            this.usersIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.usersIcon.Images.SetKeyName(0, "user16x256.ico");
            this.usersIcon.Images.SetKeyName(1, "group16x256.ico");
            this.usersIcon.Images.SetKeyName(2, "upArrow.ico");
            this.usersIcon.Images.SetKeyName(3, "downArrow.ico");
            // 
            // lbLineBottom
            // 
            resources.ApplyResources(this.lbLineBottom, "lbLineBottom");
            this.ttcTemplates.SetAllowHtmlText(this.lbLineBottom, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lbLineBottom.AllowHtmlText"))));
            this.lbLineBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbLineBottom.Name = "lbLineBottom";
            this.ttcTemplates.SetTitle(this.lbLineBottom, resources.GetString("lbLineBottom.Title"));
            this.ttcTemplates.SetToolTip(this.lbLineBottom, resources.GetString("lbLineBottom.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.lbLineBottom, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("lbLineBottom.ToolTipIconType"))));
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.ttcTemplates.SetAllowHtmlText(this.btnRemove, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("btnRemove.AllowHtmlText"))));
            this.btnRemove.Name = "btnRemove";
            this.ttcTemplates.SetTitle(this.btnRemove, resources.GetString("btnRemove.Title"));
            this.ttcTemplates.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.btnRemove, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("btnRemove.ToolTipIconType"))));
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // lblUsersPrompt
            // 
            resources.ApplyResources(this.lblUsersPrompt, "lblUsersPrompt");
            this.ttcTemplates.SetAllowHtmlText(this.lblUsersPrompt, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lblUsersPrompt.AllowHtmlText"))));
            this.lblUsersPrompt.Name = "lblUsersPrompt";
            this.ttcTemplates.SetTitle(this.lblUsersPrompt, resources.GetString("lblUsersPrompt.Title"));
            this.ttcTemplates.SetToolTip(this.lblUsersPrompt, resources.GetString("lblUsersPrompt.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.lblUsersPrompt, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("lblUsersPrompt.ToolTipIconType"))));
            // 
            // lblTemplatePrompt
            // 
            resources.ApplyResources(this.lblTemplatePrompt, "lblTemplatePrompt");
            this.ttcTemplates.SetAllowHtmlText(this.lblTemplatePrompt, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lblTemplatePrompt.AllowHtmlText"))));
            this.lblTemplatePrompt.Name = "lblTemplatePrompt";
            this.ttcTemplates.SetTitle(this.lblTemplatePrompt, resources.GetString("lblTemplatePrompt.Title"));
            this.ttcTemplates.SetToolTip(this.lblTemplatePrompt, resources.GetString("lblTemplatePrompt.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.lblTemplatePrompt, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("lblTemplatePrompt.ToolTipIconType"))));
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.ttcTemplates.SetAllowHtmlText(this.propertyPageHeader1, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("propertyPageHeader1.AllowHtmlText"))));
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            this.ttcTemplates.SetTitle(this.propertyPageHeader1, resources.GetString("propertyPageHeader1.Title"));
            this.ttcTemplates.SetToolTip(this.propertyPageHeader1, resources.GetString("propertyPageHeader1.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.propertyPageHeader1, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("propertyPageHeader1.ToolTipIconType"))));
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.ttcTemplates.SetAllowHtmlText(this.btnCancel, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("btnCancel.AllowHtmlText"))));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.ttcTemplates.SetTitle(this.btnCancel, resources.GetString("btnCancel.Title"));
            this.ttcTemplates.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.btnCancel, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("btnCancel.ToolTipIconType"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lvUsers
            // 
            resources.ApplyResources(this.lvUsers, "lvUsers");
            this.ttcTemplates.SetAllowHtmlText(this.lvUsers, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("lvUsers.AllowHtmlText"))));
            this.lvUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.lvUsers.DoubleBuffered = true;
            this.lvUsers.HideSelection = false;
            this.lvUsers.Name = "lvUsers";
            this.lvUsers.SmallImageList = this.usersIcon;
            this.ttcTemplates.SetTitle(this.lvUsers, resources.GetString("lvUsers.Title"));
            this.ttcTemplates.SetToolTip(this.lvUsers, resources.GetString("lvUsers.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.lvUsers, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("lvUsers.ToolTipIconType"))));
            this.lvUsers.UseCompatibleStateImageBehavior = false;
            this.lvUsers.View = System.Windows.Forms.View.Details;
            this.lvUsers.VirtualMode = true;
            this.lvUsers.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvUsers_QueryItemText);
            this.lvUsers.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvUsers_QueryItemImage);
            this.lvUsers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvUsers_ColumnClick);
            this.lvUsers.SelectedIndexChanged += new System.EventHandler(this.lvUsers_SelectedIndexChanged);
            this.lvUsers.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvUsers_KeyUp);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.ttcTemplates.SetAllowHtmlText(this.btnAdd, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("btnAdd.AllowHtmlText"))));
            this.btnAdd.Name = "btnAdd";
            this.ttcTemplates.SetTitle(this.btnAdd, resources.GetString("btnAdd.Title"));
            this.ttcTemplates.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.btnAdd, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("btnAdd.ToolTipIconType"))));
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.ttcTemplates.SetAllowHtmlText(this.btnOk, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("btnOk.AllowHtmlText"))));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.ttcTemplates.SetTitle(this.btnOk, resources.GetString("btnOk.Title"));
            this.ttcTemplates.SetToolTip(this.btnOk, resources.GetString("btnOk.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.btnOk, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("btnOk.ToolTipIconType"))));
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilIcons.Images.SetKeyName(0, "certmgr_16.ico");
            // 
            // llCreateTemplate
            // 
            resources.ApplyResources(this.llCreateTemplate, "llCreateTemplate");
            this.ttcTemplates.SetAllowHtmlText(this.llCreateTemplate, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("llCreateTemplate.AllowHtmlText"))));
            this.llCreateTemplate.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llCreateTemplate.Name = "llCreateTemplate";
            this.llCreateTemplate.TabStop = true;
            this.ttcTemplates.SetTitle(this.llCreateTemplate, resources.GetString("llCreateTemplate.Title"));
            this.ttcTemplates.SetToolTip(this.llCreateTemplate, resources.GetString("llCreateTemplate.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this.llCreateTemplate, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("llCreateTemplate.ToolTipIconType"))));
            this.llCreateTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCreateTemplate_LinkClicked);
            // 
            // cbeTemplates
            // 
            resources.ApplyResources(this.cbeTemplates, "cbeTemplates");
            this.cbeTemplates.Name = "cbeTemplates";
            this.cbeTemplates.Properties.AccessibleDescription = resources.GetString("cbeTemplates.Properties.AccessibleDescription");
            this.cbeTemplates.Properties.AccessibleName = resources.GetString("cbeTemplates.Properties.AccessibleName");
            this.cbeTemplates.Properties.AutoHeight = ((bool)(resources.GetObject("cbeTemplates.Properties.AutoHeight")));
            this.cbeTemplates.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeTemplates.Properties.Buttons"))))});
            this.cbeTemplates.Properties.NullValuePrompt = resources.GetString("cbeTemplates.Properties.NullValuePrompt");
            this.cbeTemplates.Properties.NullValuePromptShowForEmptyValue = ((bool)(resources.GetObject("cbeTemplates.Properties.NullValuePromptShowForEmptyValue")));
            this.cbeTemplates.SelectedIndexChanged += new System.EventHandler(this.cbeTemplates_SelectedIndexChanged);
            this.cbeTemplates.Popup += new System.EventHandler(this.cbeTemplates_Popup);
            this.cbeTemplates.TextChanged += new System.EventHandler(this.cbeTemplates_TextChanged);
            // 
            // ttcTemplates
            // 
            this.ttcTemplates.AllowHtmlText = true;
            // 
            // ContentAwarenessTemplateSelection
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.ttcTemplates.SetAllowHtmlText(this, ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("$this.AllowHtmlText"))));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cbeTemplates);
            this.Controls.Add(this.llCreateTemplate);
            this.Controls.Add(this.lbLineBottom);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.lblUsersPrompt);
            this.Controls.Add(this.lblTemplatePrompt);
            this.Controls.Add(this.propertyPageHeader1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lvUsers);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContentAwarenessTemplateSelection";
            this.ShowInTaskbar = false;
            this.ttcTemplates.SetTitle(this, resources.GetString("$this.Title"));
            this.ttcTemplates.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.ttcTemplates.SetToolTipIconType(this, ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("$this.ToolTipIconType"))));
            this.Load += new System.EventHandler(this.ContentAwarenessTemplateSelection_Load);
            this.Shown += new System.EventHandler(this.ContentAwarenessTemplateSelection_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.cbeTemplates.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ImageList usersIcon;
        private System.Windows.Forms.Label lbLineBottom;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label lblUsersPrompt;
        private System.Windows.Forms.Label lblTemplatePrompt;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private System.Windows.Forms.Button btnCancel;
        private CommonUtils.VirtualListView lvUsers;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ImageList ilIcons;
        private System.Windows.Forms.LinkLabel llCreateTemplate;
        private DevExpress.XtraEditors.ComboBoxEdit cbeTemplates;
        private DevExpress.Utils.ToolTipController ttcTemplates;
    }
}
