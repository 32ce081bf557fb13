namespace ProtectionPolicies {
    partial class DevicesProperty {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList devicesIcons;
        private System.Windows.Forms.TabPage tabPage1;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private System.Windows.Forms.TextBox edInfo;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevicesProperty));
            this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.edInfo = new System.Windows.Forms.TextBox();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabProperties.SuspendLayout();
            this.tabPage1.SuspendLayout();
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
            // devicesIcons
            //
            this.devicesIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("devicesIcons.ImageStream")));
            this.devicesIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.devicesIcons.Images.SetKeyName(0, "device32_1.ico");
            this.devicesIcons.Images.SetKeyName(1, "device32_2.ico");
            this.devicesIcons.Images.SetKeyName(2, "device32_3.ico");
            this.devicesIcons.Images.SetKeyName(3, "device32_4.ico");
            this.devicesIcons.Images.SetKeyName(4, "device32_5.ico");
            this.devicesIcons.Images.SetKeyName(5, "device32_6.ico");
            this.devicesIcons.Images.SetKeyName(6, "device32_7.ico");
            this.devicesIcons.Images.SetKeyName(7, "device32_8.ico");
            this.devicesIcons.Images.SetKeyName(8, "device32_9.ico");
            this.devicesIcons.Images.SetKeyName(9, "device32_10.ico");
            //
            // tabPage1
            //
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.edInfo);
            this.tabPage1.Controls.Add(this.propertyPageHeader1);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            //
            // edInfo
            //
            resources.ApplyResources(this.edInfo, "edInfo");
            this.edInfo.HideSelection = false;
            this.edInfo.Name = "edInfo";
            this.edInfo.ReadOnly = true;
            //
            // propertyPageHeader1
            //
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = ((System.Drawing.Image)(resources.GetObject("propertyPageHeader1.Image")));
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            //
            // DevicesProperty
            //
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Icon = null;
            this.Name = "DevicesProperty";
            this.Shown += new System.EventHandler(this.DevicesProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
