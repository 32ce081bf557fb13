namespace ProtectionPolicies
{
  using System;
  using System.Collections.Generic;
  using CommonUtils;
  using CommonUtils.PropertyPage;
  using GfiLogging;
  using ESECCrmi;

  partial class FileTypeFilterProperty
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileTypeFilterProperty));
      this.tabPageFilter = new System.Windows.Forms.TabPage();
      this.noteControl1 = new CommonUtils.PropertyPage.NoteControl();
      this.lvFileTypes = new CommonUtils.VirtualListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.ilFileTypes = new System.Windows.Forms.ImageList(this.components);
      this.rbBlockAll = new System.Windows.Forms.RadioButton();
      this.rbAllowAll = new System.Windows.Forms.RadioButton();
      this.btnEdit = new System.Windows.Forms.Button();
      this.btnRemove = new System.Windows.Forms.Button();
      this.btnAdd = new System.Windows.Forms.Button();
      this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.imageListArrows = new System.Windows.Forms.ImageList(this.components);
      this.tabProperties.SuspendLayout();
      this.tabPageFilter.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabProperties
      // 
      resources.ApplyResources(this.tabProperties, "tabProperties");
      this.tabProperties.Controls.Add(this.tabPageFilter);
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
      // tabPageFilter
      // 
      resources.ApplyResources(this.tabPageFilter, "tabPageFilter");
      this.tabPageFilter.Controls.Add(this.noteControl1);
      this.tabPageFilter.Controls.Add(this.lvFileTypes);
      this.tabPageFilter.Controls.Add(this.rbBlockAll);
      this.tabPageFilter.Controls.Add(this.rbAllowAll);
      this.tabPageFilter.Controls.Add(this.btnEdit);
      this.tabPageFilter.Controls.Add(this.btnRemove);
      this.tabPageFilter.Controls.Add(this.btnAdd);
      this.tabPageFilter.Controls.Add(this.propertyPageHeader1);
      this.tabPageFilter.Name = "tabPageFilter";
      this.tabPageFilter.UseVisualStyleBackColor = true;
      // 
      // noteControl1
      // 
      resources.ApplyResources(this.noteControl1, "noteControl1");
      this.noteControl1.Image = ((System.Drawing.Image)(resources.GetObject("noteControl1.Image")));
      this.noteControl1.Name = "noteControl1";
      // 
      // lvFileTypes
      // 
      resources.ApplyResources(this.lvFileTypes, "lvFileTypes");
      this.lvFileTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
      this.lvFileTypes.DoubleBuffered = true;
      this.lvFileTypes.FullRowSelect = true;
      this.lvFileTypes.HideSelection = false;
      this.lvFileTypes.Name = "lvFileTypes";
      this.lvFileTypes.SmallImageList = this.ilFileTypes;
      this.lvFileTypes.UseCompatibleStateImageBehavior = false;
      this.lvFileTypes.View = System.Windows.Forms.View.Details;
      this.lvFileTypes.VirtualMode = true;
      this.lvFileTypes.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvFileTypes_QueryItemText);
      this.lvFileTypes.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvFileTypes_QueryItemImage);
      this.lvFileTypes.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFileTypes_ColumnClick);
      this.lvFileTypes.SelectedIndexChanged += new System.EventHandler(this.lvFileTypes_SelectedIndexChanged);
      this.lvFileTypes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvFileTypes_KeyUp);
      this.lvFileTypes.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFileTypes_MouseDoubleClick);
      // 
      // columnHeader1
      // 
      resources.ApplyResources(this.columnHeader1, "columnHeader1");
      // 
      // columnHeader2
      // 
      resources.ApplyResources(this.columnHeader2, "columnHeader2");
      // 
      // ilFileTypes
      // 
      this.ilFileTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilFileTypes.ImageStream")));
      this.ilFileTypes.TransparentColor = System.Drawing.Color.Transparent;
      this.ilFileTypes.Images.SetKeyName(0, "upArrow.ico");
      this.ilFileTypes.Images.SetKeyName(1, "downArrow.ico");
      // 
      // rbBlockAll
      // 
      resources.ApplyResources(this.rbBlockAll, "rbBlockAll");
      this.rbBlockAll.Checked = true;
      this.rbBlockAll.Name = "rbBlockAll";
      this.rbBlockAll.TabStop = true;
      this.rbBlockAll.UseVisualStyleBackColor = true;
      this.rbBlockAll.CheckedChanged += new System.EventHandler(this.rbBlockAll_CheckedChanged);
      // 
      // rbAllowAll
      // 
      resources.ApplyResources(this.rbAllowAll, "rbAllowAll");
      this.rbAllowAll.Name = "rbAllowAll";
      this.rbAllowAll.UseVisualStyleBackColor = true;
      this.rbAllowAll.CheckedChanged += new System.EventHandler(this.rbAllowAll_CheckedChanged);
      // 
      // btnEdit
      // 
      resources.ApplyResources(this.btnEdit, "btnEdit");
      this.btnEdit.Name = "btnEdit";
      this.btnEdit.UseVisualStyleBackColor = true;
      this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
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
      // propertyPageHeader1
      // 
      resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
      this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
      this.propertyPageHeader1.Name = "propertyPageHeader1";
      this.propertyPageHeader1.TabStop = false;
      // 
      // timer
      // 
      this.timer.Tick += new System.EventHandler(this.timer_Tick);
      // 
      // imageListArrows
      // 
      this.imageListArrows.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListArrows.ImageStream")));
      this.imageListArrows.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListArrows.Images.SetKeyName(0, "upArrow.ico");
      this.imageListArrows.Images.SetKeyName(1, "downArrow.ico");
      // 
      // FileTypeFilterProperty
      // 
      this.AcceptButton = this.btnOK;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.btnCancel;
      this.Name = "FileTypeFilterProperty";
      this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.FileTypeFilterProperty_SaveData);
      this.Load += new System.EventHandler(this.FileTypeFilterProperty_Load);
      this.Shown += new System.EventHandler(this.FileTypeFilterProperty_Shown);
      this.tabProperties.ResumeLayout(false);
      this.tabPageFilter.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TabPage tabPageFilter;
    private VirtualListView lvFileTypes;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.RadioButton rbBlockAll;
    private System.Windows.Forms.RadioButton rbAllowAll;
    private System.Windows.Forms.Button btnEdit;
    private System.Windows.Forms.Button btnRemove;
    private System.Windows.Forms.Button btnAdd;
    private PropertyPageHeader propertyPageHeader1;
    private System.Windows.Forms.Timer timer;
    private System.Windows.Forms.ImageList ilFileTypes;
    private NoteControl noteControl1;
    private System.Windows.Forms.ImageList imageListArrows;
  }
}
