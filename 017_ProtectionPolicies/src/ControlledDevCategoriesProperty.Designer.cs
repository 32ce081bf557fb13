namespace ProtectionPolicies
{
    partial class ControlledDevCategoriesProperty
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlledDevCategoriesProperty));
            this.tabPageDevCategories = new System.Windows.Forms.TabPage();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.noteControl1 = new CommonUtils.PropertyPage.NoteControl();
            this.lvDevices = new ProtectionPolicies.ExtListViewWithChecks();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.tabProperties.SuspendLayout();
            this.tabPageDevCategories.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.tabPageDevCategories);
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
            // tabPageDevCategories
            // 
            resources.ApplyResources(this.tabPageDevCategories, "tabPageDevCategories");
            this.tabPageDevCategories.Controls.Add(this.propertyPageHeader1);
            this.tabPageDevCategories.Controls.Add(this.noteControl1);
            this.tabPageDevCategories.Controls.Add(this.lvDevices);
            this.tabPageDevCategories.Controls.Add(this.label1);
            this.tabPageDevCategories.Name = "tabPageDevCategories";
            this.tabPageDevCategories.UseVisualStyleBackColor = true;
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.mycomput_32;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // noteControl1
            // 
            resources.ApplyResources(this.noteControl1, "noteControl1");
            this.noteControl1.Image = ((System.Drawing.Image)(resources.GetObject("noteControl1.Image")));
            this.noteControl1.Name = "noteControl1";
            // 
            // lvDevices
            // 
            resources.ApplyResources(this.lvDevices, "lvDevices");
            this.lvDevices.CheckBoxes = true;
            this.lvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lvDevices.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvDevices.HideSelection = false;
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.SmallImageList = this.devicesIcons;
            this.lvDevices.TotalItemsChecked = 0;
            this.lvDevices.UseCompatibleStateImageBehavior = false;
            this.lvDevices.View = System.Windows.Forms.View.Details;
            this.lvDevices.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvDevices_ItemChecked);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // devicesIcons
            // 
            this.devicesIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("devicesIcons.ImageStream")));
            this.devicesIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.devicesIcons.Images.SetKeyName(0, "imagDevice_116x256.ico");
            this.devicesIcons.Images.SetKeyName(1, "imagDevice_216x256.ico");
            this.devicesIcons.Images.SetKeyName(2, "imagDevice_316x256.ico");
            this.devicesIcons.Images.SetKeyName(3, "imagDevice_416x256.ico");
            this.devicesIcons.Images.SetKeyName(4, "imagDevice_516x256.ico");
            this.devicesIcons.Images.SetKeyName(5, "imagDevice_616x256.ico");
            this.devicesIcons.Images.SetKeyName(6, "imagDevice_716x256.ico");
            this.devicesIcons.Images.SetKeyName(7, "imagDevice_816x256.ico");
            this.devicesIcons.Images.SetKeyName(8, "imagDevice_916x256.ico");
            this.devicesIcons.Images.SetKeyName(9, "imagDevice_1016x256.ico");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ControlledDevCategoriesProperty
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Name = "ControlledDevCategoriesProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.ControlledDevCategoriesProperty_SaveData);
            this.ValidateData += new CommonUtils.PropertyPage.PropertyPageBase.ValidateDataDelegate(this.ControlledDevCategoriesProperty_ValidateData);
            this.Load += new System.EventHandler(this.ControlledDevCategoriesProperty_Load);
            this.Shown += new System.EventHandler(this.ControlledDevCategoriesProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.tabPageDevCategories.ResumeLayout(false);
            this.tabPageDevCategories.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabPageDevCategories;
        private System.Windows.Forms.ImageList devicesIcons;
        private CommonUtils.PropertyPage.NoteControl noteControl1;
        private ExtListViewWithChecks lvDevices;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label1;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
    }
}
