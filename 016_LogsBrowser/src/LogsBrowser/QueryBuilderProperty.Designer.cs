namespace LogsBrowser
{
    partial class QueryBuilderProperty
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryBuilderProperty));
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvConditions = new CommonUtils.VirtualListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnDown = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnUp = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemRight = new System.Windows.Forms.Button();
            this.btnAddRight = new System.Windows.Forms.Button();
            this.btnRemLeft = new System.Windows.Forms.Button();
            this.btnAddLeft = new System.Windows.Forms.Button();
            this.cbNot = new System.Windows.Forms.CheckBox();
            this.cbLogicalLink = new System.Windows.Forms.ComboBox();
            this.edDescription = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.timerConditions = new System.Windows.Forms.Timer(this.components);
            this.tabProperties.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.tabPage1);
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
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.edDescription);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.edName);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.propertyPageHeader1);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lvConditions);
            this.groupBox1.Controls.Add(this.btnDown);
            this.groupBox1.Controls.Add(this.btnUp);
            this.groupBox1.Controls.Add(this.btnDelete);
            this.groupBox1.Controls.Add(this.btnEdit);
            this.groupBox1.Controls.Add(this.btnAdd);
            this.groupBox1.Controls.Add(this.btnRemRight);
            this.groupBox1.Controls.Add(this.btnAddRight);
            this.groupBox1.Controls.Add(this.btnRemLeft);
            this.groupBox1.Controls.Add(this.btnAddLeft);
            this.groupBox1.Controls.Add(this.cbNot);
            this.groupBox1.Controls.Add(this.cbLogicalLink);
            this.groupBox1.Controls.Add(this.btnClear);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lvConditions
            // 
            resources.ApplyResources(this.lvConditions, "lvConditions");
            this.lvConditions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvConditions.DoubleBuffered = true;
            this.lvConditions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvConditions.HideSelection = false;
            this.lvConditions.Name = "lvConditions";
            this.lvConditions.ShowItemToolTips = true;
            this.lvConditions.UseCompatibleStateImageBehavior = false;
            this.lvConditions.View = System.Windows.Forms.View.Details;
            this.lvConditions.VirtualMode = true;
            this.lvConditions.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvConditions_QueryItemText);
            this.lvConditions.SelectedIndexChanged += new System.EventHandler(this.lvConditions_SelectedIndexChanged);
            this.lvConditions.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvConditions_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.ImageList = this.imageList1;
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Updirection.ico");
            this.imageList1.Images.SetKeyName(1, "DownDirection.ico");
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.ImageList = this.imageList1;
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemRight
            // 
            resources.ApplyResources(this.btnRemRight, "btnRemRight");
            this.btnRemRight.Name = "btnRemRight";
            this.btnRemRight.UseVisualStyleBackColor = true;
            this.btnRemRight.Click += new System.EventHandler(this.btnRemRight_Click);
            // 
            // btnAddRight
            // 
            resources.ApplyResources(this.btnAddRight, "btnAddRight");
            this.btnAddRight.Name = "btnAddRight";
            this.btnAddRight.UseVisualStyleBackColor = true;
            this.btnAddRight.Click += new System.EventHandler(this.btnAddRight_Click);
            // 
            // btnRemLeft
            // 
            resources.ApplyResources(this.btnRemLeft, "btnRemLeft");
            this.btnRemLeft.Name = "btnRemLeft";
            this.btnRemLeft.UseVisualStyleBackColor = true;
            this.btnRemLeft.Click += new System.EventHandler(this.btnRemLeft_Click);
            // 
            // btnAddLeft
            // 
            resources.ApplyResources(this.btnAddLeft, "btnAddLeft");
            this.btnAddLeft.Name = "btnAddLeft";
            this.btnAddLeft.UseVisualStyleBackColor = true;
            this.btnAddLeft.Click += new System.EventHandler(this.btnAddLeft_Click);
            // 
            // cbNot
            // 
            resources.ApplyResources(this.cbNot, "cbNot");
            this.cbNot.Name = "cbNot";
            this.cbNot.UseVisualStyleBackColor = true;
            this.cbNot.CheckedChanged += new System.EventHandler(this.cbNot_CheckedChanged);
            // 
            // cbLogicalLink
            // 
            resources.ApplyResources(this.cbLogicalLink, "cbLogicalLink");
            this.cbLogicalLink.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLogicalLink.FormattingEnabled = true;
            this.cbLogicalLink.Items.AddRange(new object[] {
            resources.GetString("cbLogicalLink.Items"),
            resources.GetString("cbLogicalLink.Items1"),
            resources.GetString("cbLogicalLink.Items2"),
            resources.GetString("cbLogicalLink.Items3")});
            this.cbLogicalLink.Name = "cbLogicalLink";
            this.cbLogicalLink.SelectedIndexChanged += new System.EventHandler(this.cbLogicalLink_SelectedIndexChanged);
            // 
            // edDescription
            // 
            resources.ApplyResources(this.edDescription, "edDescription");
            this.edDescription.Name = "edDescription";
            this.edDescription.TextChanged += new System.EventHandler(this.edDescription_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // edName
            // 
            resources.ApplyResources(this.edName, "edName");
            this.edName.Name = "edName";
            this.edName.TextChanged += new System.EventHandler(this.edName_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = ((System.Drawing.Image)(resources.GetObject("propertyPageHeader1.Image")));
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // timerConditions
            // 
            this.timerConditions.Tick += new System.EventHandler(this.timerConditions_Tick);
            // 
            // QueryBuilderProperty
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Name = "QueryBuilderProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.QueryBuilder_SaveData);
            this.ValidateData += new CommonUtils.PropertyPage.PropertyPageBase.ValidateDataDelegate(this.QueryBuilderProperty_ValidateData);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QueryBuilderProperty_FormClosing);
            this.Load += new System.EventHandler(this.QueryBuilder_Load);
            this.Shown += new System.EventHandler(this.QueryBuilderProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabPage tabPage1;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private System.Windows.Forms.TextBox edName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox edDescription;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbLogicalLink;
        private System.Windows.Forms.CheckBox cbNot;
        private System.Windows.Forms.Button btnRemRight;
        private System.Windows.Forms.Button btnAddRight;
        private System.Windows.Forms.Button btnRemLeft;
        private System.Windows.Forms.Button btnAddLeft;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnEdit;
        private CommonUtils.VirtualListView lvConditions;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Timer timerConditions;
        private System.Windows.Forms.ImageList imageList1;
    }
}
