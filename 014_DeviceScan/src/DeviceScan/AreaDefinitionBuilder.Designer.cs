namespace DeviceScan
{
	partial class AreaDefinitionBuilder
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AreaDefinitionBuilder));
			this.tabPageGeneral = new System.Windows.Forms.TabPage();
			this.comboBoxAction = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxAreaType = new System.Windows.Forms.ComboBox();
			this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
			this.panelList = new System.Windows.Forms.Panel();
			this.btnFromDomain = new System.Windows.Forms.Button();
			this.lvComputers = new CommonUtils.VirtualListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.globalImages = new System.Windows.Forms.ImageList(this.components);
			this.btnImport = new System.Windows.Forms.Button();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.edTarget = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.panelRange = new System.Windows.Forms.Panel();
			this.textBoxTo = new System.Windows.Forms.TextBox();
			this.textBoxFrom = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.domainPanel = new System.Windows.Forms.Panel();
			this.btnSelectDomain = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxDomain = new System.Windows.Forms.TextBox();
			this.enumDomainsWorker = new System.ComponentModel.BackgroundWorker();
			this.tabProperties.SuspendLayout();
			this.tabPageGeneral.SuspendLayout();
			this.panelList.SuspendLayout();
			this.panelRange.SuspendLayout();
			this.domainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabProperties
			// 
			resources.ApplyResources(this.tabProperties, "tabProperties");
			this.tabProperties.Controls.Add(this.tabPageGeneral);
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
			// tabPageGeneral
			// 
			resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
			this.tabPageGeneral.Controls.Add(this.comboBoxAction);
			this.tabPageGeneral.Controls.Add(this.label1);
			this.tabPageGeneral.Controls.Add(this.comboBoxAreaType);
			this.tabPageGeneral.Controls.Add(this.propertyPageHeader1);
			this.tabPageGeneral.Controls.Add(this.panelList);
			this.tabPageGeneral.Controls.Add(this.panelRange);
			this.tabPageGeneral.Controls.Add(this.domainPanel);
			this.tabPageGeneral.Name = "tabPageGeneral";
			this.tabPageGeneral.UseVisualStyleBackColor = true;
			// 
			// comboBoxAction
			// 
			resources.ApplyResources(this.comboBoxAction, "comboBoxAction");
			this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAction.FormattingEnabled = true;
			this.comboBoxAction.Items.AddRange(new object[] {
			resources.GetString("comboBoxAction.Items"),
			resources.GetString("comboBoxAction.Items1")});
			this.comboBoxAction.Name = "comboBoxAction";
			this.comboBoxAction.SelectedIndexChanged += new System.EventHandler(this.comboBoxAction_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// comboBoxAreaType
			// 
			resources.ApplyResources(this.comboBoxAreaType, "comboBoxAreaType");
			this.comboBoxAreaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAreaType.FormattingEnabled = true;
			this.comboBoxAreaType.Items.AddRange(new object[] {
			resources.GetString("comboBoxAreaType.Items"),
			resources.GetString("comboBoxAreaType.Items1"),
			resources.GetString("comboBoxAreaType.Items2"),
			resources.GetString("comboBoxAreaType.Items3"),
			resources.GetString("comboBoxAreaType.Items4")});
			this.comboBoxAreaType.Name = "comboBoxAreaType";
			this.comboBoxAreaType.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// propertyPageHeader1
			// 
			resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
			this.propertyPageHeader1.Image = global::DeviceScan.Properties.Resources.scanarea32;
			this.propertyPageHeader1.Name = "propertyPageHeader1";
			this.propertyPageHeader1.TabStop = false;
			// 
			// panelList
			// 
			resources.ApplyResources(this.panelList, "panelList");
			this.panelList.Controls.Add(this.btnFromDomain);
			this.panelList.Controls.Add(this.lvComputers);
			this.panelList.Controls.Add(this.btnImport);
			this.panelList.Controls.Add(this.btnSelect);
			this.panelList.Controls.Add(this.btnRemove);
			this.panelList.Controls.Add(this.btnAdd);
			this.panelList.Controls.Add(this.edTarget);
			this.panelList.Controls.Add(this.label6);
			this.panelList.Name = "panelList";
			// 
			// btnFromDomain
			// 
			resources.ApplyResources(this.btnFromDomain, "btnFromDomain");
			this.btnFromDomain.Name = "btnFromDomain";
			this.btnFromDomain.UseVisualStyleBackColor = true;
			this.btnFromDomain.Click += new System.EventHandler(this.btnFromDomain_Click);
			// 
			// lvComputers
			// 
			resources.ApplyResources(this.lvComputers, "lvComputers");
			this.lvComputers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1});
			this.lvComputers.DoubleBuffered = true;
			this.lvComputers.Name = "lvComputers";
			this.lvComputers.SmallImageList = this.globalImages;
			this.lvComputers.UseCompatibleStateImageBehavior = false;
			this.lvComputers.View = System.Windows.Forms.View.Details;
			this.lvComputers.VirtualMode = true;
			this.lvComputers.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvComputers_QueryItemText);
			this.lvComputers.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvComputers_QueryItemImage);
			this.lvComputers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvComputers_ColumnClick);
			this.lvComputers.SelectedIndexChanged += new System.EventHandler(this.lvComputers_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// globalImages
			// 
			this.globalImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("globalImages.ImageStream")));
			this.globalImages.TransparentColor = System.Drawing.Color.Transparent;
			this.globalImages.Images.SetKeyName(0, "computers.ico");
			this.globalImages.Images.SetKeyName(1, "upArrow.ico");
			this.globalImages.Images.SetKeyName(2, "downArrow.ico");
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Name = "btnImport";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnSelect
			// 
			resources.ApplyResources(this.btnSelect, "btnSelect");
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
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
			// edTarget
			// 
			resources.ApplyResources(this.edTarget, "edTarget");
			this.edTarget.Name = "edTarget";
			this.edTarget.TextChanged += new System.EventHandler(this.edTarget_TextChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// panelRange
			// 
			resources.ApplyResources(this.panelRange, "panelRange");
			this.panelRange.Controls.Add(this.textBoxTo);
			this.panelRange.Controls.Add(this.textBoxFrom);
			this.panelRange.Controls.Add(this.label4);
			this.panelRange.Controls.Add(this.label3);
			this.panelRange.Name = "panelRange";
			// 
			// textBoxTo
			// 
			resources.ApplyResources(this.textBoxTo, "textBoxTo");
			this.textBoxTo.Name = "textBoxTo";
			this.textBoxTo.TextChanged += new System.EventHandler(this.textBoxTo_TextChanged);
			// 
			// textBoxFrom
			// 
			resources.ApplyResources(this.textBoxFrom, "textBoxFrom");
			this.textBoxFrom.Name = "textBoxFrom";
			this.textBoxFrom.TextChanged += new System.EventHandler(this.textBoxFrom_TextChanged);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// domainPanel
			// 
			resources.ApplyResources(this.domainPanel, "domainPanel");
			this.domainPanel.Controls.Add(this.btnSelectDomain);
			this.domainPanel.Controls.Add(this.label2);
			this.domainPanel.Controls.Add(this.textBoxDomain);
			this.domainPanel.Name = "domainPanel";
			// 
			// btnSelectDomain
			// 
			resources.ApplyResources(this.btnSelectDomain, "btnSelectDomain");
			this.btnSelectDomain.Name = "btnSelectDomain";
			this.btnSelectDomain.UseVisualStyleBackColor = true;
			this.btnSelectDomain.Click += new System.EventHandler(this.btnSelectDomain_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxDomain
			// 
			resources.ApplyResources(this.textBoxDomain, "textBoxDomain");
			this.textBoxDomain.Name = "textBoxDomain";
			this.textBoxDomain.TextChanged += new System.EventHandler(this.textBoxDomain_TextChanged);
			// 
			// AreaDefinitionBuilder
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Name = "AreaDefinitionBuilder";
			this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.AreaDefinitionBuilder_SaveData);
			this.ValidateData += new CommonUtils.PropertyPage.PropertyPageBase.ValidateDataDelegate(this.AreaDefinitionBuilder_ValidateData);
			this.Load += new System.EventHandler(this.AreaDefinitionBuilder_Load);
			this.Shown += new System.EventHandler(this.AreaDefinitionBuilder_Shown);
			this.tabProperties.ResumeLayout(false);
			this.tabPageGeneral.ResumeLayout(false);
			this.panelList.ResumeLayout(false);
			this.panelList.PerformLayout();
			this.panelRange.ResumeLayout(false);
			this.panelRange.PerformLayout();
			this.domainPanel.ResumeLayout(false);
			this.domainPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TabPage tabPageGeneral;
		private CommonUtils.PropertyPage.PropertyPageHeader propertyPageHeader1;
		private System.Windows.Forms.ComboBox comboBoxAreaType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBoxAction;
		private System.Windows.Forms.Panel domainPanel;
		private System.Windows.Forms.Button btnSelectDomain;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxDomain;
		private System.Windows.Forms.Panel panelRange;
		private System.Windows.Forms.TextBox textBoxTo;
		private System.Windows.Forms.TextBox textBoxFrom;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panelList;
		private System.Windows.Forms.Button btnFromDomain;
		private CommonUtils.VirtualListView lvComputers;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.TextBox edTarget;
		private System.Windows.Forms.Label label6;
		private System.ComponentModel.BackgroundWorker enumDomainsWorker;
		private System.Windows.Forms.ImageList globalImages;
	}
}
