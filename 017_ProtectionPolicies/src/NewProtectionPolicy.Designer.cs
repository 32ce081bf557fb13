namespace ProtectionPolicies
{
    partial class NewProtectionPolicy
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private CommonUtils.Wizard.Wizard wizard1;
        private CommonUtils.Wizard.WizardPage wizardPage1;
        private CommonUtils.AutoLabel autoLabel1;
        private CommonUtils.Wizard.Header header1;
        private System.Windows.Forms.RadioButton rbCopyProtection;
        private System.Windows.Forms.RadioButton rbBlankProtection;
        private System.Windows.Forms.ImageList ilIcons;
        private System.Windows.Forms.ComboBox cbProtection;
        private CommonUtils.Wizard.WizardPage wizardPage2;
        private CommonUtils.Wizard.Header header2;
        private System.Windows.Forms.TextBox edProtectionName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbSelectProtection;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProtectionPolicy));
            this.wizard1 = new CommonUtils.Wizard.Wizard();
            this.wizardPage1 = new CommonUtils.Wizard.WizardPage();
            this.lbSelectProtection = new System.Windows.Forms.Label();
            this.cbProtection = new System.Windows.Forms.ComboBox();
            this.rbCopyProtection = new System.Windows.Forms.RadioButton();
            this.rbBlankProtection = new System.Windows.Forms.RadioButton();
            this.header1 = new CommonUtils.Wizard.Header();
            this.autoLabel1 = new CommonUtils.AutoLabel();
            this.wizardPage2 = new CommonUtils.Wizard.WizardPage();
            this.edProtectionName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.header2 = new CommonUtils.Wizard.Header();
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.wizard1.SuspendLayout();
            this.wizardPage1.SuspendLayout();
            this.wizardPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            this.wizard1.AccessibleDescription = null;
            this.wizard1.AccessibleName = null;
            resources.ApplyResources(this.wizard1, "wizard1");
            this.wizard1.BackgroundImage = null;
            this.wizard1.Controls.Add(this.wizardPage1);
            this.wizard1.Controls.Add(this.wizardPage2);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new CommonUtils.Wizard.WizardPage[] {
            this.wizardPage1,
            this.wizardPage2});
            // 
            // wizardPage1
            // 
            this.wizardPage1.AccessibleDescription = null;
            this.wizardPage1.AccessibleName = null;
            resources.ApplyResources(this.wizardPage1, "wizardPage1");
            this.wizardPage1.BackgroundImage = null;
            this.wizardPage1.Controls.Add(this.lbSelectProtection);
            this.wizardPage1.Controls.Add(this.cbProtection);
            this.wizardPage1.Controls.Add(this.rbCopyProtection);
            this.wizardPage1.Controls.Add(this.rbBlankProtection);
            this.wizardPage1.Controls.Add(this.header1);
            this.wizardPage1.Controls.Add(this.autoLabel1);
            this.wizardPage1.Font = null;
            this.wizardPage1.IsFinishPage = false;
            this.wizardPage1.Name = "wizardPage1";
            this.wizardPage1.CloseFromNext += new CommonUtils.Wizard.PageEventHandler(this.wizardPage1_CloseFromNext);
            // 
            // lbSelectProtection
            // 
            this.lbSelectProtection.AccessibleDescription = null;
            this.lbSelectProtection.AccessibleName = null;
            resources.ApplyResources(this.lbSelectProtection, "lbSelectProtection");
            this.lbSelectProtection.Font = null;
            this.lbSelectProtection.Name = "lbSelectProtection";
            // 
            // cbProtection
            // 
            this.cbProtection.AccessibleDescription = null;
            this.cbProtection.AccessibleName = null;
            resources.ApplyResources(this.cbProtection, "cbProtection");
            this.cbProtection.BackgroundImage = null;
            this.cbProtection.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbProtection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProtection.Font = null;
            this.cbProtection.FormattingEnabled = true;
            this.cbProtection.Name = "cbProtection";
            this.cbProtection.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbProtection_DrawItem);
            // 
            // rbCopyProtection
            // 
            this.rbCopyProtection.AccessibleDescription = null;
            this.rbCopyProtection.AccessibleName = null;
            resources.ApplyResources(this.rbCopyProtection, "rbCopyProtection");
            this.rbCopyProtection.BackgroundImage = null;
            this.rbCopyProtection.Checked = true;
            this.rbCopyProtection.Font = null;
            this.rbCopyProtection.Name = "rbCopyProtection";
            this.rbCopyProtection.TabStop = true;
            this.rbCopyProtection.UseVisualStyleBackColor = true;
            this.rbCopyProtection.CheckedChanged += new System.EventHandler(this.rbCopyProtection_CheckedChanged);
            // 
            // rbBlankProtection
            // 
            this.rbBlankProtection.AccessibleDescription = null;
            this.rbBlankProtection.AccessibleName = null;
            resources.ApplyResources(this.rbBlankProtection, "rbBlankProtection");
            this.rbBlankProtection.BackgroundImage = null;
            this.rbBlankProtection.Font = null;
            this.rbBlankProtection.Name = "rbBlankProtection";
            this.rbBlankProtection.UseVisualStyleBackColor = true;
            this.rbBlankProtection.CheckedChanged += new System.EventHandler(this.rbBlankProtection_CheckedChanged);
            // 
            // header1
            // 
            this.header1.AccessibleDescription = null;
            this.header1.AccessibleName = null;
            resources.ApplyResources(this.header1, "header1");
            this.header1.BackColor = System.Drawing.SystemColors.Control;
            this.header1.CausesValidation = false;
            this.header1.Font = null;
            this.header1.Image = ProtectionPolicies.Properties.Resources.certmgr_6170x32;
            this.header1.Name = "header1";
            // 
            // autoLabel1
            // 
            this.autoLabel1.AccessibleDescription = null;
            this.autoLabel1.AccessibleName = null;
            resources.ApplyResources(this.autoLabel1, "autoLabel1");
            this.autoLabel1.BackgroundImage = null;
            this.autoLabel1.Font = null;
            this.autoLabel1.MaxHeight = 30;
            this.autoLabel1.Name = "autoLabel1";
            this.autoLabel1.TabStop = false;
            // 
            // wizardPage2
            // 
            this.wizardPage2.AccessibleDescription = null;
            this.wizardPage2.AccessibleName = null;
            resources.ApplyResources(this.wizardPage2, "wizardPage2");
            this.wizardPage2.BackgroundImage = null;
            this.wizardPage2.Controls.Add(this.edProtectionName);
            this.wizardPage2.Controls.Add(this.label1);
            this.wizardPage2.Controls.Add(this.header2);
            this.wizardPage2.Font = null;
            this.wizardPage2.IsFinishPage = false;
            this.wizardPage2.Name = "wizardPage2";
            // 
            // edProtectionName
            // 
            this.edProtectionName.AccessibleDescription = null;
            this.edProtectionName.AccessibleName = null;
            resources.ApplyResources(this.edProtectionName, "edProtectionName");
            this.edProtectionName.BackgroundImage = null;
            this.edProtectionName.Font = null;
            this.edProtectionName.Name = "edProtectionName";
            this.edProtectionName.Enter += new System.EventHandler(this.edProtectionName_Enter);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // header2
            // 
            this.header2.AccessibleDescription = null;
            this.header2.AccessibleName = null;
            resources.ApplyResources(this.header2, "header2");
            this.header2.BackColor = System.Drawing.SystemColors.Control;
            this.header2.CausesValidation = false;
            this.header2.Font = null;
            this.header2.Image = ProtectionPolicies.Properties.Resources.certmgr_6170x32;
            this.header2.Name = "header2";
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilIcons.Images.SetKeyName(0, "certmgr_16.ico");
            // 
            // NewProtectionPolicy
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.wizard1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProtectionPolicy";
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.NewProtectionPolicy_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewProtectionPolicy_FormClosing);
            this.Load += new System.EventHandler(this.NewProtectionPolicy_Load);
            this.wizard1.ResumeLayout(false);
            this.wizardPage1.ResumeLayout(false);
            this.wizardPage1.PerformLayout();
            this.wizardPage2.ResumeLayout(false);
            this.wizardPage2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
