namespace General
{
    partial class GeneralPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralPage));
            this.treeGeneral = new LandetroAppFramework.UI.TreeNavigationPanel();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.treeLinks = new LandetroAppFramework.UI.TreeNavigationPanel();
            this.menuVersionInformation = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkForNewerBuildsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLicensing = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editLicenseKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLicenseExpired = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.enterLicenseKeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.findNearestresellerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extendEvaluationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buyNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.visitWwwgficomForMoreInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeSupport = new LandetroAppFramework.UI.TreeNavigationPanel();
            this.headerPanel = new CommonUtils.HeaderPanel.HeaderPanel();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.updateMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.installUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.navigationControl.SuspendLayout();
            this.panelPageContent.SuspendLayout();
            this.menuVersionInformation.SuspendLayout();
            this.menuLicensing.SuspendLayout();
            this.menuLicenseExpired.SuspendLayout();
            this.updateMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // navigationControl
            // 
            resources.ApplyResources(this.navigationControl, "navigationControl");
            this.navigationControl.Controls.Add(this.treeLinks);
            this.navigationControl.Controls.Add(this.treeSupport);
            this.navigationControl.Controls.Add(this.treeGeneral);
            this.navigationControl.Controls.SetChildIndex(this.panelPlaceHolder, 0);
            this.navigationControl.Controls.SetChildIndex(this.treeGeneral, 0);
            this.navigationControl.Controls.SetChildIndex(this.treeSupport, 0);
            this.navigationControl.Controls.SetChildIndex(this.treeLinks, 0);
            // 
            // panelPageContent
            // 
            this.panelPageContent.Controls.Add(this.webBrowser);
            resources.ApplyResources(this.panelPageContent, "panelPageContent");
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            // 
            // treeGeneral
            // 
            this.treeGeneral.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.treeGeneral, "treeGeneral");
            this.treeGeneral.HotTracking = true;
            this.treeGeneral.Images = this.imageList;
            this.treeGeneral.LabelEdit = false;
            this.treeGeneral.Name = "treeGeneral";
            this.treeGeneral.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeGeneral.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeGeneral.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeGeneral.Nodes2")))});
            this.treeGeneral.NodeSorter = null;
            this.treeGeneral.SelectedNode = null;
            this.treeGeneral.ShowLines = true;
            this.treeGeneral.ShowRootLines = false;
            this.treeGeneral.TreeContextMenu = null;
            this.treeGeneral.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeGeneral_AfterSelect);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "versionInfo16x.ico");
            this.imageList.Images.SetKeyName(1, "key16x.ico");
            this.imageList.Images.SetKeyName(2, "xplore.ico");
            this.imageList.Images.SetKeyName(3, "update.png");
            // 
            // treeLinks
            // 
            this.treeLinks.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.treeLinks, "treeLinks");
            this.treeLinks.HotTracking = true;
            this.treeLinks.Images = this.imageList;
            this.treeLinks.LabelEdit = false;
            this.treeLinks.Name = "treeLinks";
            this.treeLinks.NodeSorter = null;
            this.treeLinks.SelectedNode = null;
            this.treeLinks.ShowLines = true;
            this.treeLinks.ShowRootLines = false;
            this.treeLinks.TreeContextMenu = null;
            this.treeLinks.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeLinks_AfterSelect);
            // 
            // menuVersionInformation
            // 
            this.menuVersionInformation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkForNewerBuildsToolStripMenuItem});
            this.menuVersionInformation.Name = "menuVersionInformation";
            resources.ApplyResources(this.menuVersionInformation, "menuVersionInformation");
            // 
            // checkForNewerBuildsToolStripMenuItem
            // 
            this.checkForNewerBuildsToolStripMenuItem.Name = "checkForNewerBuildsToolStripMenuItem";
            resources.ApplyResources(this.checkForNewerBuildsToolStripMenuItem, "checkForNewerBuildsToolStripMenuItem");
            this.checkForNewerBuildsToolStripMenuItem.Click += new System.EventHandler(this.checkForNewerBuildsToolStripMenuItem_Click);
            // 
            // menuLicensing
            // 
            this.menuLicensing.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editLicenseKeyToolStripMenuItem});
            this.menuLicensing.Name = "menuLicensing";
            resources.ApplyResources(this.menuLicensing, "menuLicensing");
            // 
            // editLicenseKeyToolStripMenuItem
            // 
            this.editLicenseKeyToolStripMenuItem.Name = "editLicenseKeyToolStripMenuItem";
            resources.ApplyResources(this.editLicenseKeyToolStripMenuItem, "editLicenseKeyToolStripMenuItem");
            this.editLicenseKeyToolStripMenuItem.Click += new System.EventHandler(this.editLicenseKeyToolStripMenuItem_Click);
            // 
            // menuLicenseExpired
            // 
            this.menuLicenseExpired.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enterLicenseKeyToolStripMenuItem,
            this.toolStripMenuItem2,
            this.findNearestresellerToolStripMenuItem,
            this.extendEvaluationToolStripMenuItem,
            this.buyNowToolStripMenuItem,
            this.visitWwwgficomForMoreInformationToolStripMenuItem});
            this.menuLicenseExpired.Name = "menuLicenseExpired";
            resources.ApplyResources(this.menuLicenseExpired, "menuLicenseExpired");
            // 
            // enterLicenseKeyToolStripMenuItem
            // 
            this.enterLicenseKeyToolStripMenuItem.Name = "enterLicenseKeyToolStripMenuItem";
            resources.ApplyResources(this.enterLicenseKeyToolStripMenuItem, "enterLicenseKeyToolStripMenuItem");
            this.enterLicenseKeyToolStripMenuItem.Click += new System.EventHandler(this.enterLicenseKeyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // findNearestresellerToolStripMenuItem
            // 
            this.findNearestresellerToolStripMenuItem.Name = "findNearestresellerToolStripMenuItem";
            resources.ApplyResources(this.findNearestresellerToolStripMenuItem, "findNearestresellerToolStripMenuItem");
            this.findNearestresellerToolStripMenuItem.Click += new System.EventHandler(this.findNearestresellerToolStripMenuItem_Click);
            // 
            // extendEvaluationToolStripMenuItem
            // 
            this.extendEvaluationToolStripMenuItem.Name = "extendEvaluationToolStripMenuItem";
            resources.ApplyResources(this.extendEvaluationToolStripMenuItem, "extendEvaluationToolStripMenuItem");
            this.extendEvaluationToolStripMenuItem.Click += new System.EventHandler(this.extendEvaluationToolStripMenuItem_Click);
            // 
            // buyNowToolStripMenuItem
            // 
            this.buyNowToolStripMenuItem.Name = "buyNowToolStripMenuItem";
            resources.ApplyResources(this.buyNowToolStripMenuItem, "buyNowToolStripMenuItem");
            this.buyNowToolStripMenuItem.Click += new System.EventHandler(this.buyNowToolStripMenuItem_Click);
            // 
            // visitWwwgficomForMoreInformationToolStripMenuItem
            // 
            this.visitWwwgficomForMoreInformationToolStripMenuItem.Name = "visitWwwgficomForMoreInformationToolStripMenuItem";
            resources.ApplyResources(this.visitWwwgficomForMoreInformationToolStripMenuItem, "visitWwwgficomForMoreInformationToolStripMenuItem");
            this.visitWwwgficomForMoreInformationToolStripMenuItem.Click += new System.EventHandler(this.visitWwwgficomForMoreInformationToolStripMenuItem_Click);
            // 
            // treeSupport
            // 
            this.treeSupport.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.treeSupport, "treeSupport");
            this.treeSupport.HotTracking = true;
            this.treeSupport.Images = this.imageList;
            this.treeSupport.LabelEdit = false;
            this.treeSupport.Name = "treeSupport";
            this.treeSupport.NodeSorter = null;
            this.treeSupport.SelectedNode = null;
            this.treeSupport.ShowLines = true;
            this.treeSupport.ShowRootLines = false;
            this.treeSupport.TreeContextMenu = null;
            this.treeSupport.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeBeta_AfterSelect);
            // 
            // headerPanel
            // 
            resources.ApplyResources(this.headerPanel, "headerPanel");
            this.headerPanel.Name = "headerPanel";
            // 
            // webBrowser
            // 
            resources.ApplyResources(this.webBrowser, "webBrowser");
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            // 
            // updateMenu
            // 
            this.updateMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.installUpdatesToolStripMenuItem});
            this.updateMenu.Name = "updateMenu";
            resources.ApplyResources(this.updateMenu, "updateMenu");
            // 
            // installUpdatesToolStripMenuItem
            // 
            this.installUpdatesToolStripMenuItem.Name = "installUpdatesToolStripMenuItem";
            resources.ApplyResources(this.installUpdatesToolStripMenuItem, "installUpdatesToolStripMenuItem");
            this.installUpdatesToolStripMenuItem.Click += new System.EventHandler(this.installUpdatesToolStripMenuItem_Click);
            // 
            // GeneralPage
            // 
            this.Caption = "&General";
            this.Controls.Add(this.headerPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ID = "idGeneral";
            this.Name = "GeneralPage";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.GeneralPage_Load);
            this.Controls.SetChildIndex(this.headerPanel, 0);
            this.Controls.SetChildIndex(this.navigationControl, 0);
            this.Controls.SetChildIndex(this.splitter, 0);
            this.Controls.SetChildIndex(this.panelPageContent, 0);
            this.navigationControl.ResumeLayout(false);
            this.panelPageContent.ResumeLayout(false);
            this.menuVersionInformation.ResumeLayout(false);
            this.menuLicensing.ResumeLayout(false);
            this.menuLicenseExpired.ResumeLayout(false);
            this.updateMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private LandetroAppFramework.UI.TreeNavigationPanel treeGeneral;
        private System.Windows.Forms.ImageList imageList;
        private LandetroAppFramework.UI.TreeNavigationPanel treeLinks;
        private System.Windows.Forms.ContextMenuStrip menuVersionInformation;
        private System.Windows.Forms.ToolStripMenuItem checkForNewerBuildsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip menuLicensing;
        private System.Windows.Forms.ToolStripMenuItem editLicenseKeyToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip menuLicenseExpired;
        private System.Windows.Forms.ToolStripMenuItem enterLicenseKeyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem visitWwwgficomForMoreInformationToolStripMenuItem;
        private LandetroAppFramework.UI.TreeNavigationPanel treeSupport;
        private CommonUtils.HeaderPanel.HeaderPanel headerPanel;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.ToolStripMenuItem findNearestresellerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem extendEvaluationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem buyNowToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip updateMenu;
        private System.Windows.Forms.ToolStripMenuItem installUpdatesToolStripMenuItem;
    }
}
