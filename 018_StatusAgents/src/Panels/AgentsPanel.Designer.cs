namespace StatusAgents.Panels
{
    partial class AgentsPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentsPanel));
            this.lvAgents = new CommonUtils.VirtualListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.lblNoItems = new System.Windows.Forms.Label();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deploySelectedAgentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scheduleDeploymentForSelectedAgentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collectDebugLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListSort = new System.Windows.Forms.ImageList(this.components);
            this.pnlClient.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.Controls.Add(this.lblNoItems);
            this.pnlClient.Controls.Add(this.lvAgents);
            // 
            // lvAgents
            // 
            resources.ApplyResources(this.lvAgents, "lvAgents");
            this.lvAgents.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvAgents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.lvAgents.FullRowSelect = true;
            this.lvAgents.Name = "lvAgents";
            this.lvAgents.SmallImageList = this.imageList;
            this.lvAgents.UseCompatibleStateImageBehavior = false;
            this.lvAgents.View = System.Windows.Forms.View.Details;
            this.lvAgents.VirtualMode = true;
            this.lvAgents.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvAgents_KeyUp);
            this.lvAgents.QueryItemImage += new CommonUtils.QueryItemImageHandler(this.lvAgents_QueryItemImage);
            this.lvAgents.QueryItemText += new CommonUtils.QueryItemTextHandler(this.lvAgents_QueryItemText);
            this.lvAgents.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvAgents_ColumnClick);
            this.lvAgents.SelectedIndexChanged += new System.EventHandler(this.lvAgents_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "agentOk.ico");
            this.imageList.Images.SetKeyName(1, "agentInstall.ico");
            this.imageList.Images.SetKeyName(2, "agentUninstall.ico");
            this.imageList.Images.SetKeyName(3, "agentScheduled.ico");
            this.imageList.Images.SetKeyName(4, "agentUpdate.ico");
            // 
            // lblNoItems
            // 
            resources.ApplyResources(this.lblNoItems, "lblNoItems");
            this.lblNoItems.Name = "lblNoItems";
            // 
            // contextMenu
            // 
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deploySelectedAgentsToolStripMenuItem,
            this.scheduleDeploymentForSelectedAgentsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.debugToolStripMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // deploySelectedAgentsToolStripMenuItem
            // 
            resources.ApplyResources(this.deploySelectedAgentsToolStripMenuItem, "deploySelectedAgentsToolStripMenuItem");
            this.deploySelectedAgentsToolStripMenuItem.Name = "deploySelectedAgentsToolStripMenuItem";
            this.deploySelectedAgentsToolStripMenuItem.Click += new System.EventHandler(this.deploySelectedAgentsToolStripMenuItem_Click);
            // 
            // scheduleDeploymentForSelectedAgentsToolStripMenuItem
            // 
            resources.ApplyResources(this.scheduleDeploymentForSelectedAgentsToolStripMenuItem, "scheduleDeploymentForSelectedAgentsToolStripMenuItem");
            this.scheduleDeploymentForSelectedAgentsToolStripMenuItem.Name = "scheduleDeploymentForSelectedAgentsToolStripMenuItem";
            this.scheduleDeploymentForSelectedAgentsToolStripMenuItem.Click += new System.EventHandler(this.scheduleDeploymentForSelectedAgentsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // debugToolStripMenuItem
            // 
            resources.ApplyResources(this.debugToolStripMenuItem, "debugToolStripMenuItem");
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.collectDebugLogsToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            // 
            // collectDebugLogsToolStripMenuItem
            // 
            resources.ApplyResources(this.collectDebugLogsToolStripMenuItem, "collectDebugLogsToolStripMenuItem");
            this.collectDebugLogsToolStripMenuItem.Name = "collectDebugLogsToolStripMenuItem";
            this.collectDebugLogsToolStripMenuItem.Click += new System.EventHandler(this.collectDebugLogsToolStripMenuItem_Click);
            // 
            // imageListSort
            // 
            this.imageListSort.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSort.ImageStream")));
            this.imageListSort.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSort.Images.SetKeyName(0, "Icon17.ico");
            this.imageListSort.Images.SetKeyName(1, "Icon18.ico");
            // 
            // AgentsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AgentsPanel";
            this.Load += new System.EventHandler(this.AgentsPanel_Load);
            this.Controls.SetChildIndex(this.pnlClient, 0);
            this.pnlClient.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CommonUtils.VirtualListView lvAgents;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label lblNoItems;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem deploySelectedAgentsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scheduleDeploymentForSelectedAgentsToolStripMenuItem;
        private System.Windows.Forms.ImageList imageListSort;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collectDebugLogsToolStripMenuItem;
    }
}
