namespace ProtectionPolicies
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using CommonUtils.PropertyPage;

    partial class FileOptionsProperty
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileOptionsProperty));
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.rbBlock = new System.Windows.Forms.RadioButton();
            this.rbIgnore = new System.Windows.Forms.RadioButton();
            this.noteControl1 = new CommonUtils.PropertyPage.NoteControl();
            this.tbMaxFileSize = new System.Windows.Forms.TextBox();
            this.cbSizeType = new System.Windows.Forms.ComboBox();
            this.lblMaxFileSizePrompt = new System.Windows.Forms.Label();
            this.propertyPageHeader1 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.usersIcon = new System.Windows.Forms.ImageList(this.components);
            this.archiveOptionsTabPage = new System.Windows.Forms.TabPage();
            this.tbMaximumNestingLevel = new System.Windows.Forms.TextBox();
            this.lblMaximumNestingLevelPrompt = new System.Windows.Forms.Label();
            this.cbSearchInsideArchives = new System.Windows.Forms.CheckBox();
            this.propertyPageHeader2 = new CommonUtils.PropertyPage.PropertyPageHeader();
            this.tabProperties.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.archiveOptionsTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabProperties
            // 
            this.tabProperties.Controls.Add(this.generalTabPage);
            this.tabProperties.Controls.Add(this.archiveOptionsTabPage);
            // 
            // generalTabPage
            // 
            this.generalTabPage.Controls.Add(this.rbBlock);
            this.generalTabPage.Controls.Add(this.rbIgnore);
            this.generalTabPage.Controls.Add(this.noteControl1);
            this.generalTabPage.Controls.Add(this.tbMaxFileSize);
            this.generalTabPage.Controls.Add(this.cbSizeType);
            this.generalTabPage.Controls.Add(this.lblMaxFileSizePrompt);
            this.generalTabPage.Controls.Add(this.propertyPageHeader1);
            resources.ApplyResources(this.generalTabPage, "generalTabPage");
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // rbBlock
            // 
            resources.ApplyResources(this.rbBlock, "rbBlock");
            this.rbBlock.Name = "rbBlock";
            this.rbBlock.UseVisualStyleBackColor = true;
            this.rbBlock.CheckedChanged += new System.EventHandler(this.rbBlock_CheckedChanged);
            // 
            // rbIgnore
            // 
            resources.ApplyResources(this.rbIgnore, "rbIgnore");
            this.rbIgnore.Checked = true;
            this.rbIgnore.Name = "rbIgnore";
            this.rbIgnore.TabStop = true;
            this.rbIgnore.UseVisualStyleBackColor = true;
            this.rbIgnore.CheckedChanged += new System.EventHandler(this.rbIgnore_CheckedChanged);
            // 
            // noteControl1
            // 
            this.noteControl1.Image = ((System.Drawing.Image)(resources.GetObject("noteControl1.Image")));
            resources.ApplyResources(this.noteControl1, "noteControl1");
            this.noteControl1.Name = "noteControl1";
            // 
            // tbMaxFileSize
            // 
            resources.ApplyResources(this.tbMaxFileSize, "tbMaxFileSize");
            this.tbMaxFileSize.Name = "tbMaxFileSize";
            this.tbMaxFileSize.TextChanged += new System.EventHandler(this.tbMaxFileSize_TextChanged);
            this.tbMaxFileSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMaxFileSize_KeyPress);
            // 
            // cbSizeType
            // 
            this.cbSizeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSizeType.FormattingEnabled = true;
            this.cbSizeType.Items.AddRange(new object[] {
            resources.GetString("cbSizeType.Items"),
            resources.GetString("cbSizeType.Items1"),
            resources.GetString("cbSizeType.Items2"),
            resources.GetString("cbSizeType.Items3")});
            resources.ApplyResources(this.cbSizeType, "cbSizeType");
            this.cbSizeType.Name = "cbSizeType";
            this.cbSizeType.SelectedIndexChanged += new System.EventHandler(this.cbSizeType_SelectedIndexChanged);
            // 
            // lblMaxFileSizePrompt
            // 
            resources.ApplyResources(this.lblMaxFileSizePrompt, "lblMaxFileSizePrompt");
            this.lblMaxFileSizePrompt.Name = "lblMaxFileSizePrompt";
            // 
            // propertyPageHeader1
            // 
            resources.ApplyResources(this.propertyPageHeader1, "propertyPageHeader1");
            this.propertyPageHeader1.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            this.propertyPageHeader1.Name = "propertyPageHeader1";
            this.propertyPageHeader1.TabStop = false;
            // 
            // usersIcon
            // 
            this.usersIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usersIcon.ImageStream")));
            this.usersIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.usersIcon.Images.SetKeyName(0, "dsuiext_4113.ico");
            this.usersIcon.Images.SetKeyName(1, "upArrow.ico");
            this.usersIcon.Images.SetKeyName(2, "downArrow.ico");
            // 
            // archiveOptionsTabPage
            // 
            this.archiveOptionsTabPage.Controls.Add(this.tbMaximumNestingLevel);
            this.archiveOptionsTabPage.Controls.Add(this.lblMaximumNestingLevelPrompt);
            this.archiveOptionsTabPage.Controls.Add(this.cbSearchInsideArchives);
            this.archiveOptionsTabPage.Controls.Add(this.propertyPageHeader2);
            resources.ApplyResources(this.archiveOptionsTabPage, "archiveOptionsTabPage");
            this.archiveOptionsTabPage.Name = "archiveOptionsTabPage";
            this.archiveOptionsTabPage.UseVisualStyleBackColor = true;
            // 
            // tbMaximumNestingLevel
            // 
            resources.ApplyResources(this.tbMaximumNestingLevel, "tbMaximumNestingLevel");
            this.tbMaximumNestingLevel.Name = "tbMaximumNestingLevel";
            this.tbMaximumNestingLevel.TextChanged += new System.EventHandler(this.tbMaximumNestingLevel_TextChanged);
            this.tbMaximumNestingLevel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMaximumNestingLevel_KeyPress);
            // 
            // lblMaximumNestingLevelPrompt
            // 
            resources.ApplyResources(this.lblMaximumNestingLevelPrompt, "lblMaximumNestingLevelPrompt");
            this.lblMaximumNestingLevelPrompt.Name = "lblMaximumNestingLevelPrompt";
            // 
            // cbSearchInsideArchives
            // 
            resources.ApplyResources(this.cbSearchInsideArchives, "cbSearchInsideArchives");
            this.cbSearchInsideArchives.Name = "cbSearchInsideArchives";
            this.cbSearchInsideArchives.UseVisualStyleBackColor = true;
            this.cbSearchInsideArchives.CheckedChanged += new System.EventHandler(this.cbSearchInsideArchives_CheckedChanged);
            // 
            // propertyPageHeader2
            // 
            resources.ApplyResources(this.propertyPageHeader2, "propertyPageHeader2");
            this.propertyPageHeader2.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            this.propertyPageHeader2.Name = "propertyPageHeader2";
            this.propertyPageHeader2.TabStop = false;
            // 
            // FileOptionsProperty
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Name = "FileOptionsProperty";
            this.SaveData += new CommonUtils.PropertyPage.PropertyPageBase.SaveDataDelegate(this.FileOptionsProperty_SaveData);
            this.ValidateData += new CommonUtils.PropertyPage.PropertyPageBase.ValidateDataDelegate(this.FileOptionsProperty_ValidateData);
            this.Load += new System.EventHandler(this.FileOptionsProperty_Load);
            this.Shown += new System.EventHandler(this.FileOptionsProperty_Shown);
            this.tabProperties.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.generalTabPage.PerformLayout();
            this.archiveOptionsTabPage.ResumeLayout(false);
            this.archiveOptionsTabPage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private TabPage generalTabPage;
        private TabPage archiveOptionsTabPage;
        private PropertyPageHeader propertyPageHeader1;
        private PropertyPageHeader propertyPageHeader2;
        private ImageList usersIcon;
        private Label lblMaxFileSizePrompt;
        private ComboBox cbSizeType;
        private CheckBox cbSearchInsideArchives;
        private Label lblMaximumNestingLevelPrompt;
        private TextBox tbMaxFileSize;
        private TextBox tbMaximumNestingLevel;
        private NoteControl noteControl1;
        private RadioButton rbBlock;
        private RadioButton rbIgnore;
    }
}
