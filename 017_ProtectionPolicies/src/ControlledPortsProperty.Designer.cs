namespace ProtectionPolicies
{
    partial class ControlledPortsProperty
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlledPortsProperty));
            this.tabPageControlledPorts = new System.Windows.Forms.TabPage();
            this.noteControl1 = new CommonUtils.PropertyPage.NoteControl();
            this.lvPorts = new ProtectionPolicies.ExtListViewWithChecks();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.portsIcons = new System.Windows.Forms.ImageList(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabProperties.SuspendLayout();
            this.tabPageControlledPorts.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.tabPageControlledPorts);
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
            // tabPageControlledPorts
            // 
            resources.ApplyResources(this.tabPageControlledPorts, "tabPageControlledPorts");
            this.tabPageControlledPorts.Controls.Add(this.noteControl1);
            this.tabPageControlledPorts.Controls.Add(this.lvPorts);
            this.tabPageControlledPorts.Controls.Add(this.label1);
            this.tabPageControlledPorts.Controls.Add(this.propertyPageHeader1);
            this.tabPageControlledPorts.Name = "tabPageControlledPorts";
            this.tabPageControlledPorts.UseVisualStyleBackColor = true;
            // 
            // noteControl1
            // 
            resources.ApplyResources(this.noteControl1, "noteControl1");
            this.noteControl1.Image = ((System.Drawing.Image)(resources.GetObject("noteControl1.Image")));
            this.noteControl1.Name = "noteControl1";
            // 
            // lvPorts
            // 
            resources.ApplyResources(this.lvPorts, "lvPorts");
            this.lvPorts.CheckBoxes = true;
            this.lvPorts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.lvPorts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvPorts.HideSelection = false;
            this.lvPorts.Name = "lvPorts";
            this.lvPorts.SmallImageList = this.portsIcons;
            this.lvPorts.TotalItemsChecked = 0;
            this.lvPorts.UseCompatibleStateImageBehavior = false;
            this.lvPorts.View = System.Windows.Forms.View.Details;
            this.lvPorts.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvPorts_ItemChecked);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.controlledPorts;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // ControlledPortsProperty
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Name = "ControlledPortsProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.ControlledPortsProperties_SaveData);
            this.Load += new System.EventHandler(this.ControlledPortsProperties_Load);
            this.Shown += new System.EventHandler(this.ControlledPortsProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.tabPageControlledPorts.ResumeLayout(false);
            this.tabPageControlledPorts.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabPageControlledPorts;
        private System.Windows.Forms.ImageList portsIcons;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private CommonUtils.PropertyPage.NoteControl noteControl1;
        private ExtListViewWithChecks lvPorts;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label1;
    }
}
