namespace ProtectionPolicies {
    partial class SelectedSerialsControl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectedSerialsControl));
            this.lvDevices = new CommonUtils.VirtualListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
            this.rbSelected = new System.Windows.Forms.RadioButton();
            this.rbAllSerials = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnEdit = new System.Windows.Forms.Button();
            this.timerDevices = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvDevices
            // 
            this.lvDevices.AccessibleDescription = null;
            this.lvDevices.AccessibleName = null;
            resources.ApplyResources(this.lvDevices, "lvDevices");
            this.lvDevices.BackgroundImage = null;
            this.lvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader1,
            this.columnHeader7,
            this.columnHeader6});
            this.lvDevices.Font = null;
            this.lvDevices.FullRowSelect = true;
            this.lvDevices.HideSelection = false;
            this.lvDevices.MultiSelect = false;
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.SmallImageList = this.devicesIcons;
            this.lvDevices.UseCompatibleStateImageBehavior = false;
            this.lvDevices.View = System.Windows.Forms.View.Details;
            this.lvDevices.VirtualMode = true;
            this.lvDevices.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvDevices_KeyUp);
            this.lvDevices.Leave += new System.EventHandler(this.lvDevices_Leave);
            this.lvDevices.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvDevices_QueryItemImage);
            this.lvDevices.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvDevices_QueryItemText);
            this.lvDevices.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvDevices_ColumnClick);
            this.lvDevices.SelectedIndexChanged += new System.EventHandler(this.lvDevices_SelectedIndexChanged);
            this.lvDevices.Enter += new System.EventHandler(this.lvDevices_Enter);
            this.lvDevices.DoubleClick += new System.EventHandler(this.lvDevices_DoubleClick);
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader7
            // 
            resources.ApplyResources(this.columnHeader7, "columnHeader7");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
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
            this.devicesIcons.Images.SetKeyName(10, "downArrow.ico");
            this.devicesIcons.Images.SetKeyName(11, "upArrow.ico");
            // 
            // rbSelected
            // 
            this.rbSelected.AccessibleDescription = null;
            this.rbSelected.AccessibleName = null;
            resources.ApplyResources(this.rbSelected, "rbSelected");
            this.rbSelected.BackgroundImage = null;
            this.rbSelected.Font = null;
            this.rbSelected.Name = "rbSelected";
            this.rbSelected.UseVisualStyleBackColor = true;
            this.rbSelected.CheckedChanged += new System.EventHandler(this.rbSelected_CheckedChanged);
            // 
            // rbAllSerials
            // 
            this.rbAllSerials.AccessibleDescription = null;
            this.rbAllSerials.AccessibleName = null;
            resources.ApplyResources(this.rbAllSerials, "rbAllSerials");
            this.rbAllSerials.BackgroundImage = null;
            this.rbAllSerials.Checked = true;
            this.rbAllSerials.Font = null;
            this.rbAllSerials.Name = "rbAllSerials";
            this.rbAllSerials.TabStop = true;
            this.rbAllSerials.UseVisualStyleBackColor = true;
            this.rbAllSerials.CheckedChanged += new System.EventHandler(this.rbAllSerials_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.btnEdit);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // btnEdit
            // 
            this.btnEdit.AccessibleDescription = null;
            this.btnEdit.AccessibleName = null;
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.BackgroundImage = null;
            this.btnEdit.Font = null;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // timerDevices
            // 
            this.timerDevices.Tick += new System.EventHandler(this.timerDevices_Tick);
            // 
            // SelectedSerialsControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.lvDevices);
            this.Controls.Add(this.rbSelected);
            this.Controls.Add(this.rbAllSerials);
            this.Controls.Add(this.panel1);
            this.Font = null;
            this.Name = "SelectedSerialsControl";
            this.Enter += new System.EventHandler(this.SelectedSerialsControl_Enter);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private CommonUtils.VirtualListView lvDevices;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.RadioButton rbSelected;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList devicesIcons;
        private System.Windows.Forms.Timer timerDevices;
        public System.Windows.Forms.RadioButton rbAllSerials;
    }
}
