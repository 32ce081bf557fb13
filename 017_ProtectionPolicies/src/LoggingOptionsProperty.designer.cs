namespace ProtectionPolicies {
    partial class LoggingOptionsProperty {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TabPage tabPageFilter;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkLogDatabase;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkEventLog;
        private System.Windows.Forms.Label label1;
        private ExtListViewWithChecks lvEventTypes;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Label label4;
        private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader2;
        private System.Windows.Forms.ImageList ilEvents;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggingOptionsProperty));
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.chkLogDatabase = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkEventLog = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabPageFilter = new System.Windows.Forms.TabPage();
            this.lvEventTypes = new ExtListViewWithChecks();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ilEvents = new System.Windows.Forms.ImageList(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.propertyPageHeader2 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabProperties.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.SuspendLayout();
            //
            // tabProperties
            //
            this.tabProperties.Controls.Add(this.tabPageGeneral);
            this.tabProperties.Controls.Add(this.tabPageFilter);
            this.tabProperties.SelectedIndexChanged += new System.EventHandler(this.tabProperties_SelectedIndexChanged);
            //
            // tabPageGeneral
            //
            this.tabPageGeneral.Controls.Add(this.label3);
            this.tabPageGeneral.Controls.Add(this.chkLogDatabase);
            this.tabPageGeneral.Controls.Add(this.label2);
            this.tabPageGeneral.Controls.Add(this.chkEventLog);
            this.tabPageGeneral.Controls.Add(this.label1);
            this.tabPageGeneral.Controls.Add(this.propertyPageHeader1);
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            //
            // label3
            //
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            //
            // chkLogDatabase
            //
            resources.ApplyResources(this.chkLogDatabase, "chkLogDatabase");
            this.chkLogDatabase.Name = "chkLogDatabase";
            this.chkLogDatabase.UseVisualStyleBackColor = true;
            this.chkLogDatabase.CheckedChanged += new System.EventHandler(this.chkLogDatabase_CheckedChanged);
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // chkEventLog
            //
            resources.ApplyResources(this.chkEventLog, "chkEventLog");
            this.chkEventLog.Name = "chkEventLog";
            this.chkEventLog.UseVisualStyleBackColor = true;
            this.chkEventLog.CheckedChanged += new System.EventHandler(this.chkEventLog_CheckedChanged);
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // propertyPageHeader1
            //
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.FXSRESM_3303;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            //
            // tabPageFilter
            //
            this.tabPageFilter.Controls.Add(this.lvEventTypes);
            this.tabPageFilter.Controls.Add(this.label4);
            this.tabPageFilter.Controls.Add(this.propertyPageHeader2);
            resources.ApplyResources(this.tabPageFilter, "tabPageFilter");
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.UseVisualStyleBackColor = true;
            //
            // lvEventTypes
            //
            this.lvEventTypes.CheckBoxes = true;
            this.lvEventTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvEventTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvEventTypes.HideSelection = false;
            this.lvEventTypes.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvEventTypes.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvEventTypes.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvEventTypes.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvEventTypes.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvEventTypes.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("lvEventTypes.Items5")))});
            resources.ApplyResources(this.lvEventTypes, "lvEventTypes");
            this.lvEventTypes.Name = "lvEventTypes";
            this.lvEventTypes.SmallImageList = this.ilEvents;
            this.lvEventTypes.TotalItemsChecked = -46;
            this.lvEventTypes.UseCompatibleStateImageBehavior = false;
            this.lvEventTypes.View = System.Windows.Forms.View.Details;
            this.lvEventTypes.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvEventTypes_ItemChecked);
            //
            // columnHeader1
            //
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            //
            // ilEvents
            //
            this.ilEvents.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilEvents.ImageStream")));
            this.ilEvents.TransparentColor = System.Drawing.Color.Transparent;
            this.ilEvents.Images.SetKeyName(0, "events16x256.ico");
            //
            // label4
            //
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            //
            // propertyPageHeader2
            //
            resources.ApplyResources(this.propertyPageHeader2, "propertyPageHeader2");
            this.propertyPageHeader2.Image = global::ProtectionPolicies.Properties.Resources.FXSRESM_3303;
            this.propertyPageHeader2.Name = "propertyPageHeader2";
            this.propertyPageHeader2.TabStop = false;
            //
            // LoggingOptionsProperty
            //
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.Name = "LoggingOptionsProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.LoggingOptionsProperty_SaveData);
            this.Load += new System.EventHandler(this.LoggingOptionsProperty_Load);
            this.Shown += new System.EventHandler(this.LoggingOptionsProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.tabPageFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
