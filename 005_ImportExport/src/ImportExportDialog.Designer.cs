namespace ImportExport
{
    partial class ImportExportDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportExportDialog));
            this.wizard = new CommonUtils.Wizard.Wizard();
            this.pageStart = new CommonUtils.Wizard.WizardPage();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.rbImportFromFolder = new System.Windows.Forms.RadioButton();
            this.rbImportFromFile = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.rbExport = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.header1 = new CommonUtils.Wizard.Header();
            this.pageLocation = new CommonUtils.Wizard.WizardPage();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.edLocation = new System.Windows.Forms.TextBox();
            this.lblLocation = new System.Windows.Forms.Label();
            this.headerLocation = new CommonUtils.Wizard.Header();
            this.pageSelectSettings = new CommonUtils.Wizard.WizardPage();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.tvExport = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.imageListState = new System.Windows.Forms.ImageList(this.components);
            this.lblAction = new System.Windows.Forms.Label();
            this.headerConfigurations = new CommonUtils.Wizard.Header();
            this.pageProgress = new CommonUtils.Wizard.WizardPage();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.headerProgress = new CommonUtils.Wizard.Header();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.backgroundWorkerPreparation = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerImportExport = new System.ComponentModel.BackgroundWorker();
            this.timerProgess = new System.Windows.Forms.Timer(this.components);
            this.serviceController = new System.ServiceProcess.ServiceController();
            this.wizard.SuspendLayout();
            this.pageStart.SuspendLayout();
            this.pageLocation.SuspendLayout();
            this.pageSelectSettings.SuspendLayout();
            this.pageProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.pageStart);
            this.wizard.Controls.Add(this.pageLocation);
            this.wizard.Controls.Add(this.pageSelectSettings);
            this.wizard.Controls.Add(this.pageProgress);
            resources.ApplyResources(this.wizard, "wizard");
            this.wizard.Name = "wizard";
            this.wizard.Pages.AddRange(new CommonUtils.Wizard.WizardPage[] {
            this.pageStart,
            this.pageLocation,
            this.pageSelectSettings,
            this.pageProgress});
            // 
            // pageStart
            // 
            this.pageStart.Controls.Add(this.label4);
            this.pageStart.Controls.Add(this.label3);
            this.pageStart.Controls.Add(this.rbImportFromFolder);
            this.pageStart.Controls.Add(this.rbImportFromFile);
            this.pageStart.Controls.Add(this.label2);
            this.pageStart.Controls.Add(this.rbExport);
            this.pageStart.Controls.Add(this.label1);
            this.pageStart.Controls.Add(this.header1);
            resources.ApplyResources(this.pageStart, "pageStart");
            this.pageStart.IsFinishPage = false;
            this.pageStart.Name = "pageStart";
            this.pageStart.Wizard = null;
            this.pageStart.CloseFromNext += new CommonUtils.Wizard.PageEventHandler(this.pageStart_CloseFromNext);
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
            // rbImportFromFolder
            // 
            resources.ApplyResources(this.rbImportFromFolder, "rbImportFromFolder");
            this.rbImportFromFolder.Name = "rbImportFromFolder";
            this.rbImportFromFolder.UseVisualStyleBackColor = true;
            // 
            // rbImportFromFile
            // 
            resources.ApplyResources(this.rbImportFromFile, "rbImportFromFile");
            this.rbImportFromFile.Name = "rbImportFromFile";
            this.rbImportFromFile.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // rbExport
            // 
            resources.ApplyResources(this.rbExport, "rbExport");
            this.rbExport.Checked = true;
            this.rbExport.Name = "rbExport";
            this.rbExport.TabStop = true;
            this.rbExport.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // header1
            // 
            this.header1.BackColor = System.Drawing.SystemColors.Control;
            this.header1.CausesValidation = false;
            resources.ApplyResources(this.header1, "header1");
            this.header1.Image = global::ImportExport.Properties.Resources.impex;
            this.header1.Name = "header1";
            // 
            // pageLocation
            // 
            this.pageLocation.Controls.Add(this.btnBrowse);
            this.pageLocation.Controls.Add(this.edLocation);
            this.pageLocation.Controls.Add(this.lblLocation);
            this.pageLocation.Controls.Add(this.headerLocation);
            resources.ApplyResources(this.pageLocation, "pageLocation");
            this.pageLocation.IsFinishPage = false;
            this.pageLocation.Name = "pageLocation";
            this.pageLocation.Wizard = null;
            this.pageLocation.CloseFromNext += new CommonUtils.Wizard.PageEventHandler(this.pageLocation_CloseFromNext);
            this.pageLocation.ShowFromNext += new System.EventHandler(this.pageLocation_ShowFromNext);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // edLocation
            // 
            resources.ApplyResources(this.edLocation, "edLocation");
            this.edLocation.Name = "edLocation";
            // 
            // lblLocation
            // 
            resources.ApplyResources(this.lblLocation, "lblLocation");
            this.lblLocation.Name = "lblLocation";
            // 
            // headerLocation
            // 
            this.headerLocation.BackColor = System.Drawing.SystemColors.Control;
            this.headerLocation.CausesValidation = false;
            resources.ApplyResources(this.headerLocation, "headerLocation");
            this.headerLocation.Image = global::ImportExport.Properties.Resources.impex;
            this.headerLocation.Name = "headerLocation";
            // 
            // pageSelectSettings
            // 
            this.pageSelectSettings.Controls.Add(this.btnClearAll);
            this.pageSelectSettings.Controls.Add(this.btnSelectAll);
            this.pageSelectSettings.Controls.Add(this.tvExport);
            this.pageSelectSettings.Controls.Add(this.lblAction);
            this.pageSelectSettings.Controls.Add(this.headerConfigurations);
            resources.ApplyResources(this.pageSelectSettings, "pageSelectSettings");
            this.pageSelectSettings.IsFinishPage = false;
            this.pageSelectSettings.Name = "pageSelectSettings";
            this.pageSelectSettings.Wizard = null;
            this.pageSelectSettings.CloseFromNext += new CommonUtils.Wizard.PageEventHandler(this.pageSelectSettings_CloseFromNext);
            this.pageSelectSettings.ShowFromNext += new System.EventHandler(this.pageSelectSettings_ShowFromNext);
            // 
            // btnClearAll
            // 
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // tvExport
            // 
            resources.ApplyResources(this.tvExport, "tvExport");
            this.tvExport.ImageList = this.imageList;
            this.tvExport.Name = "tvExport";
            this.tvExport.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvExport.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvExport.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvExport.Nodes2")))});
            this.tvExport.StateImageList = this.imageListState;
            this.tvExport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvExport_MouseDown);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "");
            this.imageList.Images.SetKeyName(9, "");
            this.imageList.Images.SetKeyName(10, "");
            this.imageList.Images.SetKeyName(11, "key16.ico");
            // 
            // imageListState
            // 
            this.imageListState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListState.ImageStream")));
            this.imageListState.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListState.Images.SetKeyName(0, "Uncheck.ico");
            this.imageListState.Images.SetKeyName(1, "check.ico");
            this.imageListState.Images.SetKeyName(2, "MiddleCheck.ico");
            // 
            // lblAction
            // 
            resources.ApplyResources(this.lblAction, "lblAction");
            this.lblAction.Name = "lblAction";
            // 
            // headerConfigurations
            // 
            this.headerConfigurations.BackColor = System.Drawing.SystemColors.Control;
            this.headerConfigurations.CausesValidation = false;
            resources.ApplyResources(this.headerConfigurations, "headerConfigurations");
            this.headerConfigurations.Image = global::ImportExport.Properties.Resources.impex;
            this.headerConfigurations.Name = "headerConfigurations";
            // 
            // pageProgress
            // 
            this.pageProgress.Controls.Add(this.progressBar);
            this.pageProgress.Controls.Add(this.lblProgress);
            this.pageProgress.Controls.Add(this.headerProgress);
            resources.ApplyResources(this.pageProgress, "pageProgress");
            this.pageProgress.IsFinishPage = false;
            this.pageProgress.Name = "pageProgress";
            this.pageProgress.Wizard = null;
            this.pageProgress.ShowFromNext += new System.EventHandler(this.pageProgress_ShowFromNext);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // lblProgress
            // 
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.Name = "lblProgress";
            // 
            // headerProgress
            // 
            this.headerProgress.BackColor = System.Drawing.SystemColors.Control;
            this.headerProgress.CausesValidation = false;
            resources.ApplyResources(this.headerProgress, "headerProgress");
            this.headerProgress.Image = global::ImportExport.Properties.Resources.impex;
            this.headerProgress.Name = "headerProgress";
            // 
            // folderBrowserDialog
            // 
            resources.ApplyResources(this.folderBrowserDialog, "folderBrowserDialog");
            this.folderBrowserDialog.ShowNewFolderButton = false;
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.FileName = "configurationBkp.esecbkp";
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // backgroundWorkerPreparation
            // 
            this.backgroundWorkerPreparation.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerPreparation_DoWork);
            this.backgroundWorkerPreparation.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerPreparation_RunWorkerCompleted);
            // 
            // backgroundWorkerImportExport
            // 
            this.backgroundWorkerImportExport.WorkerReportsProgress = true;
            this.backgroundWorkerImportExport.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerImportExport_DoWork);
            this.backgroundWorkerImportExport.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerImportExport_ProgressChanged);
            this.backgroundWorkerImportExport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerImportExport_RunWorkerCompleted);
            // 
            // timerProgess
            // 
            this.timerProgess.Interval = 500;
            this.timerProgess.Tick += new System.EventHandler(this.timerProgess_Tick);
            // 
            // serviceController
            // 
            // 
            // ImportExportDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizard);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportExportDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ImportExportDialog_Load);
            this.wizard.ResumeLayout(false);
            this.pageStart.ResumeLayout(false);
            this.pageStart.PerformLayout();
            this.pageLocation.ResumeLayout(false);
            this.pageLocation.PerformLayout();
            this.pageSelectSettings.ResumeLayout(false);
            this.pageSelectSettings.PerformLayout();
            this.pageProgress.ResumeLayout(false);
            this.pageProgress.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private CommonUtils.Wizard.Wizard wizard;
        private CommonUtils.Wizard.WizardPage pageStart;
        private CommonUtils.Wizard.Header header1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rbImportFromFolder;
        private System.Windows.Forms.RadioButton rbImportFromFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbExport;
        private System.Windows.Forms.Label label1;
        private CommonUtils.Wizard.WizardPage pageLocation;
        private CommonUtils.Wizard.Header headerLocation;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox edLocation;
        private CommonUtils.Wizard.WizardPage pageSelectSettings;
        private CommonUtils.Wizard.Header headerConfigurations;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.Button btnClearAll;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.TreeView tvExport;
        private CommonUtils.Wizard.WizardPage pageProgress;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lblProgress;
        private CommonUtils.Wizard.Header headerProgress;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ImageList imageListState;
        private System.ComponentModel.BackgroundWorker backgroundWorkerPreparation;
        private System.ComponentModel.BackgroundWorker backgroundWorkerImportExport;
        private System.Windows.Forms.Timer timerProgess;
        private System.ServiceProcess.ServiceController serviceController;
    }
}
