namespace ProtectionPolicies
{
    partial class CreateProtectionPolicy
    {
        private System.ComponentModel.IContainer components;
        private CommonUtils.Wizard.Wizard wizard1;
        private CommonUtils.Wizard.WizardPage wpLoggingOptions;
        private CommonUtils.Wizard.WizardPage wpStorageDevices;
        private CommonUtils.Wizard.WizardPage wpGlobalPermissions;
        private CommonUtils.Wizard.WizardPage wpCategoriesAndPorts;
        private CommonUtils.Wizard.WizardPage wpChooseName;
        private CommonUtils.Wizard.WizardPage wpFinish;
        private System.Windows.Forms.TextBox edProtectionName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbSelectProtection;
        private System.Windows.Forms.ComboBox cbProtection;
        private System.Windows.Forms.RadioButton rbCopyProtection;
        private System.Windows.Forms.RadioButton rbBlankProtection;
        private System.Windows.Forms.LinkLabel llSelectConnectivityPorts;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel llSelectControlledDevices;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.RadioButton rbAllowAccessToControlledDevices;
        private System.Windows.Forms.RadioButton rbBlockControlledDevices;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.LinkLabel llCustomizeEncryptedDevicesProtection;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.LinkLabel llSetFileTypeFilter;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.LinkLabel llSetAlertingOptions;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.LinkLabel llSetLoggingOptions;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ImageList ilIcons;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pbPorts;
        private System.Windows.Forms.PictureBox pbCategories;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.LinkLabel llsetFileOptions;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.LinkLabel llsetContentAwareness;
        private System.Windows.Forms.Label label11;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateProtectionPolicy));
            this.ilIcons = new System.Windows.Forms.ImageList(this.components);
            this.wizard1 = new CommonUtils.Wizard.Wizard();
            this.wpChooseName = new CommonUtils.Wizard.WizardPage();
            this.label10 = new System.Windows.Forms.Label();
            this.lbSelectProtection = new System.Windows.Forms.Label();
            this.cbProtection = new System.Windows.Forms.ComboBox();
            this.rbCopyProtection = new System.Windows.Forms.RadioButton();
            this.rbBlankProtection = new System.Windows.Forms.RadioButton();
            this.edProtectionName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.wpFinish = new CommonUtils.Wizard.WizardPage();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.wpLoggingOptions = new CommonUtils.Wizard.WizardPage();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.llSetAlertingOptions = new System.Windows.Forms.LinkLabel();
            this.label30 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.llSetLoggingOptions = new System.Windows.Forms.LinkLabel();
            this.label22 = new System.Windows.Forms.Label();
            this.wpStorageDevices = new CommonUtils.Wizard.WizardPage();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.llsetFileOptions = new System.Windows.Forms.LinkLabel();
            this.label16 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.llsetContentAwareness = new System.Windows.Forms.LinkLabel();
            this.label11 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label17 = new System.Windows.Forms.Label();
            this.llCustomizeEncryptedDevicesProtection = new System.Windows.Forms.LinkLabel();
            this.label15 = new System.Windows.Forms.Label();
            this.llSetFileTypeFilter = new System.Windows.Forms.LinkLabel();
            this.label14 = new System.Windows.Forms.Label();
            this.wpGlobalPermissions = new CommonUtils.Wizard.WizardPage();
            this.label27 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.rbAllowAccessToControlledDevices = new System.Windows.Forms.RadioButton();
            this.rbBlockControlledDevices = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.wpCategoriesAndPorts = new CommonUtils.Wizard.WizardPage();
            this.pbPorts = new System.Windows.Forms.PictureBox();
            this.pbCategories = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.llSelectConnectivityPorts = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.llSelectControlledDevices = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.wizard1.SuspendLayout();
            this.wpChooseName.SuspendLayout();
            this.wpFinish.SuspendLayout();
            this.wpLoggingOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.wpStorageDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.wpGlobalPermissions.SuspendLayout();
            this.wpCategoriesAndPorts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPorts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCategories)).BeginInit();
            this.SuspendLayout();
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilIcons.Images.SetKeyName(0, "certmgr_16.ico");
            // 
            // wizard1
            // 
            this.wizard1.BackColor = System.Drawing.SystemColors.Control;
            this.wizard1.Controls.Add(this.wpFinish);
            this.wizard1.Controls.Add(this.wpLoggingOptions);
            this.wizard1.Controls.Add(this.wpStorageDevices);
            this.wizard1.Controls.Add(this.wpGlobalPermissions);
            this.wizard1.Controls.Add(this.wpCategoriesAndPorts);
            this.wizard1.Controls.Add(this.wpChooseName);
            resources.ApplyResources(this.wizard1, "wizard1");
            this.wizard1.Image = global::ProtectionPolicies.Properties.Resources.certmgr_6170x32;
            this.wizard1.IsExtendedMode = true;
            this.wizard1.Name = "wizard1";
            this.wizard1.NavigationPanelWidth = 170;
            this.wizard1.Pages.AddRange(new CommonUtils.Wizard.WizardPage[] {
            this.wpChooseName,
            this.wpCategoriesAndPorts,
            this.wpGlobalPermissions,
            this.wpStorageDevices,
            this.wpLoggingOptions,
            this.wpFinish});
            this.wizard1.SelectedTitleColor = System.Drawing.Color.RoyalBlue;
            // 
            // wpChooseName
            // 
            this.wpChooseName.Controls.Add(this.label10);
            this.wpChooseName.Controls.Add(this.lbSelectProtection);
            this.wpChooseName.Controls.Add(this.cbProtection);
            this.wpChooseName.Controls.Add(this.rbCopyProtection);
            this.wpChooseName.Controls.Add(this.rbBlankProtection);
            this.wpChooseName.Controls.Add(this.edProtectionName);
            this.wpChooseName.Controls.Add(this.label1);
            resources.ApplyResources(this.wpChooseName, "wpChooseName");
            this.wpChooseName.IsFinishPage = false;
            this.wpChooseName.Name = "wpChooseName";
            this.wpChooseName.Wizard = null;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lbSelectProtection
            // 
            resources.ApplyResources(this.lbSelectProtection, "lbSelectProtection");
            this.lbSelectProtection.Name = "lbSelectProtection";
            // 
            // cbProtection
            // 
            this.cbProtection.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbProtection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbProtection, "cbProtection");
            this.cbProtection.FormattingEnabled = true;
            this.cbProtection.Name = "cbProtection";
            this.cbProtection.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbProtection_DrawItem);
            this.cbProtection.SelectedIndexChanged += new System.EventHandler(this.cbProtection_SelectedIndexChanged);
            // 
            // rbCopyProtection
            // 
            resources.ApplyResources(this.rbCopyProtection, "rbCopyProtection");
            this.rbCopyProtection.Name = "rbCopyProtection";
            this.rbCopyProtection.UseVisualStyleBackColor = true;
            this.rbCopyProtection.CheckedChanged += new System.EventHandler(this.rbCopyProtection_CheckedChanged);
            // 
            // rbBlankProtection
            // 
            resources.ApplyResources(this.rbBlankProtection, "rbBlankProtection");
            this.rbBlankProtection.Checked = true;
            this.rbBlankProtection.Name = "rbBlankProtection";
            this.rbBlankProtection.TabStop = true;
            this.rbBlankProtection.UseVisualStyleBackColor = true;
            this.rbBlankProtection.CheckedChanged += new System.EventHandler(this.rbBlankProtection_CheckedChanged);
            // 
            // edProtectionName
            // 
            resources.ApplyResources(this.edProtectionName, "edProtectionName");
            this.edProtectionName.Name = "edProtectionName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // wpFinish
            // 
            this.wpFinish.Controls.Add(this.label8);
            this.wpFinish.Controls.Add(this.label7);
            this.wpFinish.Controls.Add(this.label6);
            this.wpFinish.Controls.Add(this.label5);
            this.wpFinish.Controls.Add(this.label21);
            this.wpFinish.Controls.Add(this.label19);
            this.wpFinish.Controls.Add(this.label18);
            this.wpFinish.Controls.Add(this.label20);
            this.wpFinish.Controls.Add(this.label9);
            resources.ApplyResources(this.wpFinish, "wpFinish");
            this.wpFinish.IsFinishPage = false;
            this.wpFinish.Name = "wpFinish";
            this.wpFinish.Wizard = null;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // wpLoggingOptions
            // 
            this.wpLoggingOptions.Controls.Add(this.pictureBox4);
            this.wpLoggingOptions.Controls.Add(this.pictureBox3);
            this.wpLoggingOptions.Controls.Add(this.llSetAlertingOptions);
            this.wpLoggingOptions.Controls.Add(this.label30);
            this.wpLoggingOptions.Controls.Add(this.label29);
            this.wpLoggingOptions.Controls.Add(this.llSetLoggingOptions);
            this.wpLoggingOptions.Controls.Add(this.label22);
            resources.ApplyResources(this.wpLoggingOptions, "wpLoggingOptions");
            this.wpLoggingOptions.IsFinishPage = false;
            this.wpLoggingOptions.Name = "wpLoggingOptions";
            this.wpLoggingOptions.Wizard = null;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::ProtectionPolicies.Properties.Resources.dsuiext_4118;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::ProtectionPolicies.Properties.Resources.FXSRESM_3303;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // llSetAlertingOptions
            // 
            resources.ApplyResources(this.llSetAlertingOptions, "llSetAlertingOptions");
            this.llSetAlertingOptions.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llSetAlertingOptions.Name = "llSetAlertingOptions";
            this.llSetAlertingOptions.TabStop = true;
            this.llSetAlertingOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSetAlertingOptions_LinkClicked);
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // llSetLoggingOptions
            // 
            resources.ApplyResources(this.llSetLoggingOptions, "llSetLoggingOptions");
            this.llSetLoggingOptions.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llSetLoggingOptions.Name = "llSetLoggingOptions";
            this.llSetLoggingOptions.TabStop = true;
            this.llSetLoggingOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSetLoggingOptions_LinkClicked);
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // wpStorageDevices
            // 
            this.wpStorageDevices.Controls.Add(this.pictureBox6);
            this.wpStorageDevices.Controls.Add(this.llsetFileOptions);
            this.wpStorageDevices.Controls.Add(this.label16);
            this.wpStorageDevices.Controls.Add(this.pictureBox5);
            this.wpStorageDevices.Controls.Add(this.llsetContentAwareness);
            this.wpStorageDevices.Controls.Add(this.label11);
            this.wpStorageDevices.Controls.Add(this.pictureBox2);
            this.wpStorageDevices.Controls.Add(this.pictureBox1);
            this.wpStorageDevices.Controls.Add(this.label17);
            this.wpStorageDevices.Controls.Add(this.llCustomizeEncryptedDevicesProtection);
            this.wpStorageDevices.Controls.Add(this.label15);
            this.wpStorageDevices.Controls.Add(this.llSetFileTypeFilter);
            this.wpStorageDevices.Controls.Add(this.label14);
            resources.ApplyResources(this.wpStorageDevices, "wpStorageDevices");
            this.wpStorageDevices.IsFinishPage = false;
            this.wpStorageDevices.Name = "wpStorageDevices";
            this.wpStorageDevices.Wizard = null;
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // llsetFileOptions
            // 
            resources.ApplyResources(this.llsetFileOptions, "llsetFileOptions");
            this.llsetFileOptions.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llsetFileOptions.Name = "llsetFileOptions";
            this.llsetFileOptions.TabStop = true;
            this.llsetFileOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llsetFileOptions_LinkClicked);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // llsetContentAwareness
            // 
            resources.ApplyResources(this.llsetContentAwareness, "llsetContentAwareness");
            this.llsetContentAwareness.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llsetContentAwareness.Name = "llsetContentAwareness";
            this.llsetContentAwareness.TabStop = true;
            this.llsetContentAwareness.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llsetContentAwareness_LinkClicked);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::ProtectionPolicies.Properties.Resources.imageres_1036;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ProtectionPolicies.Properties.Resources.apds_206;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // llCustomizeEncryptedDevicesProtection
            // 
            resources.ApplyResources(this.llCustomizeEncryptedDevicesProtection, "llCustomizeEncryptedDevicesProtection");
            this.llCustomizeEncryptedDevicesProtection.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llCustomizeEncryptedDevicesProtection.Name = "llCustomizeEncryptedDevicesProtection";
            this.llCustomizeEncryptedDevicesProtection.TabStop = true;
            this.llCustomizeEncryptedDevicesProtection.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llCustomizeEncryptedDevicesProtection_LinkClicked);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // llSetFileTypeFilter
            // 
            resources.ApplyResources(this.llSetFileTypeFilter, "llSetFileTypeFilter");
            this.llSetFileTypeFilter.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llSetFileTypeFilter.Name = "llSetFileTypeFilter";
            this.llSetFileTypeFilter.TabStop = true;
            this.llSetFileTypeFilter.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSetFileTypeFilter_LinkClicked);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // wpGlobalPermissions
            // 
            this.wpGlobalPermissions.Controls.Add(this.label27);
            this.wpGlobalPermissions.Controls.Add(this.label13);
            this.wpGlobalPermissions.Controls.Add(this.rbAllowAccessToControlledDevices);
            this.wpGlobalPermissions.Controls.Add(this.rbBlockControlledDevices);
            this.wpGlobalPermissions.Controls.Add(this.label12);
            resources.ApplyResources(this.wpGlobalPermissions, "wpGlobalPermissions");
            this.wpGlobalPermissions.IsFinishPage = false;
            this.wpGlobalPermissions.Name = "wpGlobalPermissions";
            this.wpGlobalPermissions.Wizard = null;
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // rbAllowAccessToControlledDevices
            // 
            resources.ApplyResources(this.rbAllowAccessToControlledDevices, "rbAllowAccessToControlledDevices");
            this.rbAllowAccessToControlledDevices.Name = "rbAllowAccessToControlledDevices";
            this.rbAllowAccessToControlledDevices.TabStop = true;
            this.rbAllowAccessToControlledDevices.UseVisualStyleBackColor = true;
            // 
            // rbBlockControlledDevices
            // 
            this.rbBlockControlledDevices.Checked = true;
            resources.ApplyResources(this.rbBlockControlledDevices, "rbBlockControlledDevices");
            this.rbBlockControlledDevices.Name = "rbBlockControlledDevices";
            this.rbBlockControlledDevices.TabStop = true;
            this.rbBlockControlledDevices.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // wpCategoriesAndPorts
            // 
            this.wpCategoriesAndPorts.Controls.Add(this.pbPorts);
            this.wpCategoriesAndPorts.Controls.Add(this.pbCategories);
            this.wpCategoriesAndPorts.Controls.Add(this.label2);
            this.wpCategoriesAndPorts.Controls.Add(this.llSelectConnectivityPorts);
            this.wpCategoriesAndPorts.Controls.Add(this.label3);
            this.wpCategoriesAndPorts.Controls.Add(this.llSelectControlledDevices);
            this.wpCategoriesAndPorts.Controls.Add(this.label4);
            resources.ApplyResources(this.wpCategoriesAndPorts, "wpCategoriesAndPorts");
            this.wpCategoriesAndPorts.IsFinishPage = false;
            this.wpCategoriesAndPorts.Name = "wpCategoriesAndPorts";
            this.wpCategoriesAndPorts.Wizard = null;
            // 
            // pbPorts
            // 
            this.pbPorts.Image = global::ProtectionPolicies.Properties.Resources.controlledPorts;
            resources.ApplyResources(this.pbPorts, "pbPorts");
            this.pbPorts.Name = "pbPorts";
            this.pbPorts.TabStop = false;
            // 
            // pbCategories
            // 
            this.pbCategories.Image = global::ProtectionPolicies.Properties.Resources.mycomput_32;
            resources.ApplyResources(this.pbCategories, "pbCategories");
            this.pbCategories.Name = "pbCategories";
            this.pbCategories.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // llSelectConnectivityPorts
            // 
            resources.ApplyResources(this.llSelectConnectivityPorts, "llSelectConnectivityPorts");
            this.llSelectConnectivityPorts.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llSelectConnectivityPorts.Name = "llSelectConnectivityPorts";
            this.llSelectConnectivityPorts.TabStop = true;
            this.llSelectConnectivityPorts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSelectConnectivityPorts_LinkClicked);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // llSelectControlledDevices
            // 
            resources.ApplyResources(this.llSelectControlledDevices, "llSelectControlledDevices");
            this.llSelectControlledDevices.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llSelectControlledDevices.Name = "llSelectControlledDevices";
            this.llSelectControlledDevices.TabStop = true;
            this.llSelectControlledDevices.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSelectControlledDevices_LinkClicked);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // CreateProtectionPolicy
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizard1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateProtectionPolicy";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CreateProtectionPolicy_FormClosing);
            this.Load += new System.EventHandler(this.CreateProtectionPolicy_Load);
            this.Shown += new System.EventHandler(this.CreateProtectionPolicy_Shown);
            this.wizard1.ResumeLayout(false);
            this.wpChooseName.ResumeLayout(false);
            this.wpChooseName.PerformLayout();
            this.wpFinish.ResumeLayout(false);
            this.wpLoggingOptions.ResumeLayout(false);
            this.wpLoggingOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.wpStorageDevices.ResumeLayout(false);
            this.wpStorageDevices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.wpGlobalPermissions.ResumeLayout(false);
            this.wpCategoriesAndPorts.ResumeLayout(false);
            this.wpCategoriesAndPorts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPorts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCategories)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
