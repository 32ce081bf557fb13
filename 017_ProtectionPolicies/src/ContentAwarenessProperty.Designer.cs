namespace ProtectionPolicies
{
    partial class ContentAwarenessProperty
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
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentAwarenessProperty));
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.allowall_label = new System.Windows.Forms.Label();
            this.noteControl1 = new CommonUtils.PropertyPage.NoteControl();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lvFileTypes = new CommonUtils.VirtualListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.usersIcon = new System.Windows.Forms.ImageList(this.components);
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.templatesTabPage = new System.Windows.Forms.TabPage();
            this.btnRemoveTemplate = new System.Windows.Forms.Button();
            this.btnEditTemplate = new System.Windows.Forms.Button();
            this.btnAddTemplate = new System.Windows.Forms.Button();
            this.gcTemplates = new DevExpress.XtraGrid.GridControl();
            this.gvTemplates = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.propertyPageHeader2 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabProperties.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.templatesTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcTemplates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTemplates)).BeginInit();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.generalTabPage);
            this.tabProperties.Controls.Add(this.templatesTabPage);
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
            // generalTabPage
            // 
            resources.ApplyResources(this.generalTabPage, "generalTabPage");
            this.generalTabPage.Controls.Add(this.allowall_label);
            this.generalTabPage.Controls.Add(this.noteControl1);
            this.generalTabPage.Controls.Add(this.btnEdit);
            this.generalTabPage.Controls.Add(this.btnRemove);
            this.generalTabPage.Controls.Add(this.btnAdd);
            this.generalTabPage.Controls.Add(this.lvFileTypes);
            this.generalTabPage.Controls.Add(this.propertyPageHeader1);
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // allowall_label
            // 
            resources.ApplyResources(this.allowall_label, "allowall_label");
            this.allowall_label.Name = "allowall_label";
            // 
            // noteControl1
            // 
            resources.ApplyResources(this.noteControl1, "noteControl1");
            this.noteControl1.Image = ((System.Drawing.Image)(resources.GetObject("noteControl1.Image")));
            this.noteControl1.Name = "noteControl1";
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
            // lvFileTypes
            // 
            resources.ApplyResources(this.lvFileTypes, "lvFileTypes");
            this.lvFileTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvFileTypes.DoubleBuffered = true;
            this.lvFileTypes.FullRowSelect = true;
            this.lvFileTypes.HideSelection = false;
            this.lvFileTypes.Name = "lvFileTypes";
            this.lvFileTypes.SmallImageList = this.usersIcon;
            this.lvFileTypes.UseCompatibleStateImageBehavior = false;
            this.lvFileTypes.View = System.Windows.Forms.View.Details;
            this.lvFileTypes.VirtualMode = true;
            this.lvFileTypes.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvFileTypes_QueryItemText);
            this.lvFileTypes.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvFileTypes_QueryItemImage);
            this.lvFileTypes.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFileTypes_ColumnClick);
            this.lvFileTypes.SelectedIndexChanged += new System.EventHandler(this.lvFileTypes_SelectedIndexChanged);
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
            // usersIcon
            // 
            this.usersIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usersIcon.ImageStream")));
            this.usersIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.usersIcon.Images.SetKeyName(0, "dsuiext_4113.ico");
            this.usersIcon.Images.SetKeyName(1, "upArrow.ico");
            this.usersIcon.Images.SetKeyName(2, "downArrow.ico");
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // templatesTabPage
            // 
            resources.ApplyResources(this.templatesTabPage, "templatesTabPage");
            this.templatesTabPage.Controls.Add(this.btnRemoveTemplate);
            this.templatesTabPage.Controls.Add(this.btnEditTemplate);
            this.templatesTabPage.Controls.Add(this.btnAddTemplate);
            this.templatesTabPage.Controls.Add(this.gcTemplates);
            this.templatesTabPage.Controls.Add(this.propertyPageHeader2);
            this.templatesTabPage.Name = "templatesTabPage";
            this.templatesTabPage.UseVisualStyleBackColor = true;
            // 
            // btnRemoveTemplate
            // 
            resources.ApplyResources(this.btnRemoveTemplate, "btnRemoveTemplate");
            this.btnRemoveTemplate.Name = "btnRemoveTemplate";
            this.btnRemoveTemplate.UseVisualStyleBackColor = true;
            this.btnRemoveTemplate.Click += new System.EventHandler(this.btnRemoveTemplate_Click);
            // 
            // btnEditTemplate
            // 
            resources.ApplyResources(this.btnEditTemplate, "btnEditTemplate");
            this.btnEditTemplate.Name = "btnEditTemplate";
            this.btnEditTemplate.UseVisualStyleBackColor = true;
            this.btnEditTemplate.Click += new System.EventHandler(this.btnEditTemplate_Click);
            // 
            // btnAddTemplate
            // 
            resources.ApplyResources(this.btnAddTemplate, "btnAddTemplate");
            this.btnAddTemplate.Name = "btnAddTemplate";
            this.btnAddTemplate.UseVisualStyleBackColor = true;
            this.btnAddTemplate.Click += new System.EventHandler(this.btnAddTemplate_Click);
            // 
            // gcTemplates
            // 
            resources.ApplyResources(this.gcTemplates, "gcTemplates");
            // 
            // 
            // 
            this.gcTemplates.EmbeddedNavigator.AccessibleDescription = resources.GetString("gcTemplates.EmbeddedNavigator.AccessibleDescription");
            this.gcTemplates.EmbeddedNavigator.AccessibleName = resources.GetString("gcTemplates.EmbeddedNavigator.AccessibleName");
            this.gcTemplates.EmbeddedNavigator.AllowHtmlTextInToolTip = ((DevExpress.Utils.DefaultBoolean)(resources.GetObject("gcTemplates.EmbeddedNavigator.AllowHtmlTextInToolTip")));
            this.gcTemplates.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gcTemplates.EmbeddedNavigator.Anchor")));
            this.gcTemplates.EmbeddedNavigator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gcTemplates.EmbeddedNavigator.BackgroundImage")));
            this.gcTemplates.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("gcTemplates.EmbeddedNavigator.BackgroundImageLayout")));
            this.gcTemplates.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gcTemplates.EmbeddedNavigator.ImeMode")));
            this.gcTemplates.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("gcTemplates.EmbeddedNavigator.TextLocation")));
            this.gcTemplates.EmbeddedNavigator.ToolTip = resources.GetString("gcTemplates.EmbeddedNavigator.ToolTip");
            this.gcTemplates.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("gcTemplates.EmbeddedNavigator.ToolTipIconType")));
            this.gcTemplates.EmbeddedNavigator.ToolTipTitle = resources.GetString("gcTemplates.EmbeddedNavigator.ToolTipTitle");
            this.gcTemplates.MainView = this.gvTemplates;
            this.gcTemplates.Name = "gcTemplates";
            this.gcTemplates.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvTemplates});
            // 
            // gvTemplates
            // 
            resources.ApplyResources(this.gvTemplates, "gvTemplates");
            this.gvTemplates.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcName,
            this.gcDescription});
            this.gvTemplates.GridControl = this.gcTemplates;
            this.gvTemplates.Name = "gvTemplates";
            this.gvTemplates.OptionsBehavior.Editable = false;
            this.gvTemplates.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gvTemplates.OptionsView.ShowGroupPanel = false;
            this.gvTemplates.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gvTemplates.OptionsView.ShowIndicator = false;
            this.gvTemplates.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gvTemplates.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvTemplates_FocusedRowChanged);
            // 
            // gcName
            // 
            resources.ApplyResources(this.gcName, "gcName");
            this.gcName.FieldName = "Name";
            this.gcName.Name = "gcName";
            this.gcName.OptionsColumn.AllowEdit = false;
            // 
            // gcDescription
            // 
            resources.ApplyResources(this.gcDescription, "gcDescription");
            this.gcDescription.FieldName = "Description";
            this.gcDescription.Name = "gcDescription";
            this.gcDescription.OptionsColumn.AllowEdit = false;
            // 
            // propertyPageHeader2
            // 
            resources.ApplyResources(this.propertyPageHeader2, "propertyPageHeader2");
            this.propertyPageHeader2.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            this.propertyPageHeader2.Name = "propertyPageHeader2";
            this.propertyPageHeader2.TabStop = false;
            // 
            // ContentAwarenessProperty
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Name = "ContentAwarenessProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.ContentAwarenessProperty_SaveData);
            this.Load += new System.EventHandler(this.ContentAwarenessProperty_Load);
            this.Shown += new System.EventHandler(this.ContentAwarenessProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.templatesTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcTemplates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvTemplates)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private CommonUtils.VirtualListView lvFileTypes;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TabPage generalTabPage;
        private System.Windows.Forms.TabPage templatesTabPage;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private CommonUtils.PropertyPage.NoteControl noteControl1;
        private DevExpress.XtraGrid.GridControl gcTemplates;
        private DevExpress.XtraGrid.Views.Grid.GridView gvTemplates;
        private DevExpress.XtraGrid.Columns.GridColumn gcName;
        private DevExpress.XtraGrid.Columns.GridColumn gcDescription;
        private System.Windows.Forms.Button btnEditTemplate;
        private System.Windows.Forms.Button btnAddTemplate;
        private System.Windows.Forms.Button btnRemoveTemplate;
        private System.Windows.Forms.ImageList usersIcon;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader2;
        private System.Windows.Forms.Label allowall_label;


    }
}
