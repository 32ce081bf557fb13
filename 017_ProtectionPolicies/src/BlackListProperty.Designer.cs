namespace ProtectionPolicies
{
  partial class BlackListProperty
  {
    /// <summary>
    /// The timer and image list are owned by components and disposed with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BlackListProperty));
			this.tabPageBlackList = new System.Windows.Forms.TabPage();
			this.btnEdit = new System.Windows.Forms.Button();
			this.lvDevices = new CommonUtils.VirtualListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.devicesIcons = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
			this.timerDevices = new System.Windows.Forms.Timer(this.components);
			this.backGroundWorker = new System.ComponentModel.BackgroundWorker();
			this.tabProperties.SuspendLayout();
			this.tabPageBlackList.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabProperties
			// 
			this.tabProperties.AccessibleDescription = null;
			this.tabProperties.AccessibleName = null;
			resources.ApplyResources(this.tabProperties, "tabProperties");
			this.tabProperties.BackgroundImage = null;
			this.tabProperties.Controls.Add(this.tabPageBlackList);
			this.tabProperties.Font = null;
			// 
			// btnApply
			// 
			this.btnApply.AccessibleDescription = null;
			this.btnApply.AccessibleName = null;
			resources.ApplyResources(this.btnApply, "btnApply");
			this.btnApply.BackgroundImage = null;
			this.btnApply.Font = null;
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.Font = null;
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Font = null;
			// 
			// tabPageBlackList
			// 
			this.tabPageBlackList.AccessibleDescription = null;
			this.tabPageBlackList.AccessibleName = null;
			resources.ApplyResources(this.tabPageBlackList, "tabPageBlackList");
			this.tabPageBlackList.BackgroundImage = null;
			this.tabPageBlackList.Controls.Add(this.btnEdit);
			this.tabPageBlackList.Controls.Add(this.lvDevices);
			this.tabPageBlackList.Controls.Add(this.label1);
			this.tabPageBlackList.Controls.Add(this.btnRemove);
			this.tabPageBlackList.Controls.Add(this.btnAdd);
			this.tabPageBlackList.Controls.Add(this.propertyPageHeader1);
			this.tabPageBlackList.Font = null;
			this.tabPageBlackList.Name = "tabPageBlackList";
			this.tabPageBlackList.UseVisualStyleBackColor = true;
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
			// lvDevices
			// 
			this.lvDevices.AccessibleDescription = null;
			this.lvDevices.AccessibleName = null;
			resources.ApplyResources(this.lvDevices, "lvDevices");
			this.lvDevices.BackgroundImage = null;
			this.lvDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader6,
            this.columnHeader5,
            this.columnHeader4,
            this.columnHeader1});
			this.lvDevices.Font = null;
			this.lvDevices.FullRowSelect = true;
			this.lvDevices.HideSelection = false;
			this.lvDevices.Name = "lvDevices";
			this.lvDevices.SmallImageList = this.devicesIcons;
			this.lvDevices.UseCompatibleStateImageBehavior = false;
			this.lvDevices.View = System.Windows.Forms.View.Details;
			this.lvDevices.VirtualMode = true;
			this.lvDevices.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvDevices_KeyUp);
			this.lvDevices.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvDevices_MouseDoubleClick);
			this.lvDevices.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvDevices_QueryItemImage);
			this.lvDevices.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvDevices_QueryItemText);
			this.lvDevices.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvDevices_ColumnClick);
			this.lvDevices.SelectedIndexChanged += new System.EventHandler(this.lvDevices_SelectedIndexChanged);
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// columnHeader6
			// 
			resources.ApplyResources(this.columnHeader6, "columnHeader6");
			// 
			// columnHeader5
			// 
			resources.ApplyResources(this.columnHeader5, "columnHeader5");
			// 
			// columnHeader4
			// 
			resources.ApplyResources(this.columnHeader4, "columnHeader4");
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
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
			this.devicesIcons.Images.SetKeyName(10, "upArrow.ico");
			this.devicesIcons.Images.SetKeyName(11, "downArrow.ico");
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// btnRemove
			// 
			this.btnRemove.AccessibleDescription = null;
			this.btnRemove.AccessibleName = null;
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.BackgroundImage = null;
			this.btnRemove.Font = null;
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.AccessibleDescription = null;
			this.btnAdd.AccessibleName = null;
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.BackgroundImage = null;
			this.btnAdd.Font = null;
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// propertyPageHeader1
			// 
			this.propertyPageHeader1.AccessibleDescription = null;
			this.propertyPageHeader1.AccessibleName = null;
			resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
			this.propertyPageHeader1.BackgroundImage = null;
			this.propertyPageHeader1.Font = null;
			this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.DeviceWhiteList;
			this.propertyPageHeader1.Name = "propertyPageHeader1";
			this.propertyPageHeader1.TabStop = false;
			// 
			// timerDevices
			// 
			this.timerDevices.Tick += new System.EventHandler(this.timerDevices_Tick);
			// 
			// backGroundWorker
			// 
			this.backGroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backGroundWorker_DoWork);
			this.backGroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backGroundWorker_RunWorkerCompleted);
			// 
			// BlackListProperty
			// 
			this.AcceptButton = this.btnOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			this.Font = null;
			this.Icon = null;
			this.Name = "BlackListProperty";
			this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.BlackListProperty_SaveData);
			this.Shown += new System.EventHandler(this.BlackListProperty_Shown);
			this.Load += new System.EventHandler(this.BlackListProperty_Load);
			this.tabProperties.ResumeLayout(false);
			this.tabPageBlackList.ResumeLayout(false);
			this.tabPageBlackList.PerformLayout();
			this.ResumeLayout(false);
		}
    #endregion
  }
}
