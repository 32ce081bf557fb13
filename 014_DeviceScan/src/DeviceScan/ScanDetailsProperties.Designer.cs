namespace DeviceScan
{
    partial class ScanDetailsProperties
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanDetailsProperties));
            this.tabLogonCredentials = new System.Windows.Forms.TabPage();
            this.edPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.edUserName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbLogon = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabDevices = new System.Windows.Forms.TabPage();
            this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.propertyPageHeader2 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabScanPorts = new System.Windows.Forms.TabPage();
            this.portsIcons = new System.Windows.Forms.ImageList(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.propertyPageHeader3 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabArea = new System.Windows.Forms.TabPage();
            this.propertyPageHeader4 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.listViewAreaDefinitions = new System.Windows.Forms.ListView();
            this.columnHeaderDefinition = new System.Windows.Forms.ColumnHeader();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.lvDeviceCategories = new ExtListViewWithChecks();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.lvPorts = new ExtListViewWithChecks();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.tabProperties.SuspendLayout();
            this.tabLogonCredentials.SuspendLayout();
            this.tabDevices.SuspendLayout();
            this.tabScanPorts.SuspendLayout();
            this.tabArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.tabArea);
            this.tabProperties.Controls.Add(this.tabLogonCredentials);
            this.tabProperties.Controls.Add(this.tabDevices);
            this.tabProperties.Controls.Add(this.tabScanPorts);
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
            // tabLogonCredentials
            // 
            this.tabLogonCredentials.Controls.Add(this.edPassword);
            this.tabLogonCredentials.Controls.Add(this.label3);
            this.tabLogonCredentials.Controls.Add(this.edUserName);
            this.tabLogonCredentials.Controls.Add(this.label2);
            this.tabLogonCredentials.Controls.Add(this.cbLogon);
            this.tabLogonCredentials.Controls.Add(this.label1);
            this.tabLogonCredentials.Controls.Add(this.propertyPageHeader1);
            resources.ApplyResources(this.tabLogonCredentials, "tabLogonCredentials");
            this.tabLogonCredentials.Name = "tabLogonCredentials";
            this.tabLogonCredentials.UseVisualStyleBackColor = true;
            // 
            // edPassword
            // 
            resources.ApplyResources(this.edPassword, "edPassword");
            this.edPassword.Name = "edPassword";
            this.edPassword.TextChanged += new System.EventHandler(this.edPassword_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // edUserName
            // 
            resources.ApplyResources(this.edUserName, "edUserName");
            this.edUserName.Name = "edUserName";
            this.edUserName.TextChanged += new System.EventHandler(this.edUserName_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbLogon
            // 
            resources.ApplyResources(this.cbLogon, "cbLogon");
            this.cbLogon.Checked = true;
            this.cbLogon.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbLogon.Name = "cbLogon";
            this.cbLogon.UseVisualStyleBackColor = true;
            this.cbLogon.CheckedChanged += new System.EventHandler(this.cbLogon_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = DeviceScan.Properties.Resources.people32;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // tabDevices
            // 
            this.tabDevices.Controls.Add(this.lvDeviceCategories);
            this.tabDevices.Controls.Add(this.label4);
            this.tabDevices.Controls.Add(this.propertyPageHeader2);
            resources.ApplyResources(this.tabDevices, "tabDevices");
            this.tabDevices.Name = "tabDevices";
            this.tabDevices.UseVisualStyleBackColor = true;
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // propertyPageHeader2
            // 
            resources.ApplyResources(this.propertyPageHeader2, "propertyPageHeader2");
            this.propertyPageHeader2.Image = DeviceScan.Properties.Resources.mycomput_32;
            this.propertyPageHeader2.Name = "propertyPageHeader2";
            this.propertyPageHeader2.TabStop = false;
            // 
            // tabScanPorts
            // 
            this.tabScanPorts.Controls.Add(this.lvPorts);
            this.tabScanPorts.Controls.Add(this.label5);
            this.tabScanPorts.Controls.Add(this.propertyPageHeader3);
            resources.ApplyResources(this.tabScanPorts, "tabScanPorts");
            this.tabScanPorts.Name = "tabScanPorts";
            this.tabScanPorts.UseVisualStyleBackColor = true;
            // 
            // portsIcons
            // 
            this.portsIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("portsIcons.ImageStream")));
            this.portsIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.portsIcons.Images.SetKeyName(0, "imagPort_116x256.ico");
            this.portsIcons.Images.SetKeyName(1, "imagPort_216x256.ico");
            this.portsIcons.Images.SetKeyName(2, "imagPort_316x256.ico");
            this.portsIcons.Images.SetKeyName(3, "imagPort_416x256.ico");
            this.portsIcons.Images.SetKeyName(4, "imagPort_516x256.ico");
            this.portsIcons.Images.SetKeyName(5, "imagPort_616x256.ico");
            this.portsIcons.Images.SetKeyName(6, "imagPort_716x256.ico");
            this.portsIcons.Images.SetKeyName(7, "imagPort_0816x256.ico");
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // propertyPageHeader3
            // 
            resources.ApplyResources(this.propertyPageHeader3, "propertyPageHeader3");
            this.propertyPageHeader3.Image = DeviceScan.Properties.Resources.controlledPorts;
            this.propertyPageHeader3.Name = "propertyPageHeader3";
            this.propertyPageHeader3.TabStop = false;
            // 
            // tabArea
            // 
            this.tabArea.Controls.Add(this.propertyPageHeader4);
            this.tabArea.Controls.Add(this.listViewAreaDefinitions);
            this.tabArea.Controls.Add(this.buttonAdd);
            this.tabArea.Controls.Add(this.buttonRemove);
            this.tabArea.Controls.Add(this.buttonEdit);
            this.tabArea.Controls.Add(this.label6);
            resources.ApplyResources(this.tabArea, "tabArea");
            this.tabArea.Name = "tabArea";
            this.tabArea.UseVisualStyleBackColor = true;
            // 
            // propertyPageHeader4
            // 
            resources.ApplyResources(this.propertyPageHeader4, "propertyPageHeader4");
            this.propertyPageHeader4.Image = DeviceScan.Properties.Resources.scanarea32;
            this.propertyPageHeader4.Name = "propertyPageHeader4";
            this.propertyPageHeader4.TabStop = false;
            // 
            // listViewAreaDefinitions
            // 
            this.listViewAreaDefinitions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDefinition});
            this.listViewAreaDefinitions.FullRowSelect = true;
            resources.ApplyResources(this.listViewAreaDefinitions, "listViewAreaDefinitions");
            this.listViewAreaDefinitions.Name = "listViewAreaDefinitions";
            this.listViewAreaDefinitions.UseCompatibleStateImageBehavior = false;
            this.listViewAreaDefinitions.View = System.Windows.Forms.View.Details;
            this.listViewAreaDefinitions.SelectedIndexChanged += new System.EventHandler(this.listViewAreaDefinitions_SelectedIndexChanged);
            // 
            // columnHeaderDefinition
            // 
            resources.ApplyResources(this.columnHeaderDefinition, "columnHeaderDefinition");
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // lvDeviceCategories
            // 
            this.lvDeviceCategories.CheckBoxes = true;
            this.lvDeviceCategories.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvDeviceCategories.HideSelection = false;
            resources.ApplyResources(this.lvDeviceCategories, "lvDeviceCategories");
            this.lvDeviceCategories.Name = "lvDeviceCategories";
            this.lvDeviceCategories.SmallImageList = this.devicesIcons;
            this.lvDeviceCategories.TotalItemsChecked = 0;
            this.lvDeviceCategories.UseCompatibleStateImageBehavior = false;
            this.lvDeviceCategories.View = System.Windows.Forms.View.List;
            this.lvDeviceCategories.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvDeviceCategories_ItemChecked);
            this.lvDeviceCategories.Enter += new System.EventHandler(this.lvDeviceCategories_Enter);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // lvPorts
            // 
            this.lvPorts.CheckBoxes = true;
            this.lvPorts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lvPorts.HideSelection = false;
            resources.ApplyResources(this.lvPorts, "lvPorts");
            this.lvPorts.Name = "lvPorts";
            this.lvPorts.SmallImageList = this.portsIcons;
            this.lvPorts.TotalItemsChecked = 0;
            this.lvPorts.UseCompatibleStateImageBehavior = false;
            this.lvPorts.View = System.Windows.Forms.View.List;
            this.lvPorts.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvPorts_ItemChecked);
            this.lvPorts.Enter += new System.EventHandler(this.lvPorts_Enter);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // ScanDetailsProperties
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Name = "ScanDetailsProperties";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.ScanDetailsProperties_SaveData);
            this.ValidateData += new CommonUtils.PropertyPage.PropertyPageBase.ValidateDataDelegate(this.ScanDetailsProperties_ValidateData);
            this.Load += new System.EventHandler(this.ScanDetailsProperties_Load);
            this.Shown += new System.EventHandler(this.ScanDetailsProperties_Shown);
            this.tabProperties.ResumeLayout(false);
            this.tabLogonCredentials.ResumeLayout(false);
            this.tabLogonCredentials.PerformLayout();
            this.tabDevices.ResumeLayout(false);
            this.tabDevices.PerformLayout();
            this.tabScanPorts.ResumeLayout(false);
            this.tabScanPorts.PerformLayout();
            this.tabArea.ResumeLayout(false);
            this.tabArea.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabPage tabLogonCredentials;
        private System.Windows.Forms.TabPage tabDevices;
        private System.Windows.Forms.TabPage tabScanPorts;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbLogon;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox edPassword;
        private System.Windows.Forms.TextBox edUserName;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader2;
        private System.Windows.Forms.Label label4;
        private ExtListViewWithChecks lvDeviceCategories;
        private ExtListViewWithChecks lvPorts;
        private System.Windows.Forms.Label label5;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader3;
        private System.Windows.Forms.ImageList portsIcons;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ImageList devicesIcons;
        private System.Windows.Forms.TabPage tabArea;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.ListView listViewAreaDefinitions;
        private System.Windows.Forms.ColumnHeader columnHeaderDefinition;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader4;
    }
}
