namespace ProtectionPolicies
{
    partial class AlertingOptionProperty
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertingOptionProperty));
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.ilMessages = new System.Windows.Forms.ImageList(this.components);
            this.btnConfigure = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.headerGeneral = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.lvMessages = new ProtectionPolicies.ExtListViewWithChecks();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lvEventTypes = new ProtectionPolicies.ExtListViewWithChecks();
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.tabProperties.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.tabPageGeneral);
            this.tabProperties.Controls.Add(this.tabPageFilter);
            this.tabProperties.SelectedIndexChanged += new System.EventHandler(this.tabProperties_SelectedIndexChanged);
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.ImageKey = global::ProtectionPolicies.Properties.Resources.AlertType0;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.ImageKey = global::ProtectionPolicies.Properties.Resources.AlertType0;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.ImageKey = global::ProtectionPolicies.Properties.Resources.AlertType0;
            // 
            // tabPageGeneral
            // 
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Controls.Add(this.lvMessages);
            this.tabPageGeneral.Controls.Add(this.btnConfigure);
            this.tabPageGeneral.Controls.Add(this.label1);
            this.tabPageGeneral.Controls.Add(this.headerGeneral);
            this.tabPageGeneral.ImageKey = global::ProtectionPolicies.Properties.Resources.AlertType0;
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.ToolTipText = global::ProtectionPolicies.Properties.Resources.AlertType0;
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // ilMessages
            // 
            this.ilMessages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMessages.ImageStream")));
            this.ilMessages.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMessages.Images.SetKeyName(0, "mail16x256.ico");
            this.ilMessages.Images.SetKeyName(1, "network16x256.ico");
            this.ilMessages.Images.SetKeyName(2, "sms16x256.ico");
            this.ilMessages.Images.SetKeyName(3, "events16x256.ico");
            // 
            // btnConfigure
            // 
            resources.ApplyResources(this.btnConfigure, "btnConfigure");
            this.btnConfigure.ImageKey = global::ProtectionPolicies.Properties.Resources.AlertType0;
            this.btnConfigure.Name = "btnConfigure";
            this.btnConfigure.UseVisualStyleBackColor = true;
            this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ImageKey = global::ProtectionPolicies.Properties.Resources.AlertType0;
            this.label1.Name = "label1";
            // 
            // headerGeneral
            // 
            resources.ApplyResources(this.headerGeneral, "headerGeneral");
            this.headerGeneral.Image = global::ProtectionPolicies.Properties.Resources.dsuiext_4118;
            this.headerGeneral.Name = "headerGeneral";
            this.headerGeneral.TabStop = false;
            // 
            // tabPageFilter
            // 
            resources.ApplyResources(this.tabPageFilter, "tabPageFilter");
            this.tabPageFilter.Controls.Add(this.lvEventTypes);
            this.tabPageFilter.Controls.Add(this.label2);
            this.tabPageFilter.Controls.Add(this.propertyPageHeader1);
            this.tabPageFilter.ImageKey = global::ProtectionPolicies.Properties.Resources.AlertType0;
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.ToolTipText = global::ProtectionPolicies.Properties.Resources.AlertType0;
            this.tabPageFilter.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ImageKey = global::ProtectionPolicies.Properties.Resources.AlertType0;
            this.label2.Name = "label2";
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.dsuiext_4118;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // lvMessages
            // 
            resources.ApplyResources(this.lvMessages, "lvMessages");
            this.lvMessages.CheckBoxes = true;
            this.lvMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvMessages.FullRowSelect = true;
            this.lvMessages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvMessages.HideSelection = false;
            this.lvMessages.Name = "lvMessages";
            this.lvMessages.SmallImageList = this.ilMessages;
            this.lvMessages.TotalItemsChecked = -21;
            this.lvMessages.UseCompatibleStateImageBehavior = false;
            this.lvMessages.View = System.Windows.Forms.View.Details;
            this.lvMessages.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvMessages_ItemChecked);
            this.lvMessages.SelectedIndexChanged += new System.EventHandler(this.lvMessages_SelectedIndexChanged);
            this.lvMessages.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvMessages_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // lvEventTypes
            // 
            resources.ApplyResources(this.lvEventTypes, "lvEventTypes");
            this.lvEventTypes.CheckBoxes = true;
            this.lvEventTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this.lvEventTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvEventTypes.HideSelection = false;
            this.lvEventTypes.Name = "lvEventTypes";
            this.lvEventTypes.SmallImageList = this.ilMessages;
            this.lvEventTypes.TotalItemsChecked = -39;
            this.lvEventTypes.UseCompatibleStateImageBehavior = false;
            this.lvEventTypes.View = System.Windows.Forms.View.Details;
            this.lvEventTypes.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvEventTypes_ItemChecked);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // AlertingOptionProperty
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Name = "AlertingOptionProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.AlertingOptionProperty_SaveData);
            this.ValidateData += new CommonUtils.PropertyPage.PropertyPageBase.ValidateDataDelegate(this.AlertingOptionProperty_ValidateData);
            this.Load += new System.EventHandler(this.AlertingOptionProperty_Load);
            this.Shown += new System.EventHandler(this.AlertingOptionProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageFilter;
        private CommonUtils.PropertyPage.PropertyPageHeader headerGeneral;
        private ExtListViewWithChecks lvMessages;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button btnConfigure;
        private System.Windows.Forms.ImageList ilMessages;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private ExtListViewWithChecks lvEventTypes;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Label label2;
    }
}
