namespace General
{
    partial class VersionInformationPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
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
            this.taskPadHeader = new LandetroAppFramework.UI.TaskPadHeader();
            this.borderedPanel = new LandetroAppFramework.UI.BorderedPanel();
            this.lblProductCaption = new System.Windows.Forms.Label();
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblVersionCaption = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblBuildCaption = new System.Windows.Forms.Label();
            this.lblBuild = new System.Windows.Forms.Label();
            this.lblAgentBuildCaption = new System.Windows.Forms.Label();
            this.lblAgentBuild = new System.Windows.Forms.Label();
            this.linkCheckNewerBuilds = new System.Windows.Forms.LinkLabel();
            this.lblNewerBuild = new System.Windows.Forms.Label();
            this.borderedPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // taskPadHeader
            // 
            this.taskPadHeader.BackColor = System.Drawing.Color.White;
            this.taskPadHeader.Name = "taskPadHeader";
            this.taskPadHeader.TabStop = false;
            this.taskPadHeader.Title = "Version information";
            // 
            // borderedPanel
            // 
            this.borderedPanel.Border = LandetroAppFramework.UI.BorderType.LightBorder;
            this.borderedPanel.Controls.Add(this.lblProductCaption);
            this.borderedPanel.Controls.Add(this.lblProduct);
            this.borderedPanel.Controls.Add(this.lblVersionCaption);
            this.borderedPanel.Controls.Add(this.lblVersion);
            this.borderedPanel.Controls.Add(this.lblBuildCaption);
            this.borderedPanel.Controls.Add(this.lblBuild);
            this.borderedPanel.Controls.Add(this.lblAgentBuildCaption);
            this.borderedPanel.Controls.Add(this.lblAgentBuild);
            this.borderedPanel.Controls.Add(this.linkCheckNewerBuilds);
            this.borderedPanel.Controls.Add(this.lblNewerBuild);
            this.borderedPanel.Location = new System.Drawing.Point(12, 42);
            this.borderedPanel.Name = "borderedPanel";
            this.borderedPanel.Size = new System.Drawing.Size(650, 210);
            // 
            // lblProductCaption
            // 
            this.lblProductCaption.AutoSize = true;
            this.lblProductCaption.Location = new System.Drawing.Point(20, 20);
            this.lblProductCaption.Name = "lblProductCaption";
            this.lblProductCaption.Text = "Product:";
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Location = new System.Drawing.Point(140, 20);
            this.lblProduct.Name = "lblProduct";
            // 
            // lblVersionCaption
            // 
            this.lblVersionCaption.AutoSize = true;
            this.lblVersionCaption.Location = new System.Drawing.Point(20, 46);
            this.lblVersionCaption.Name = "lblVersionCaption";
            this.lblVersionCaption.Text = "Version:";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(140, 46);
            this.lblVersion.Name = "lblVersion";
            // 
            // lblBuildCaption
            // 
            this.lblBuildCaption.AutoSize = true;
            this.lblBuildCaption.Location = new System.Drawing.Point(20, 72);
            this.lblBuildCaption.Name = "lblBuildCaption";
            this.lblBuildCaption.Text = "Build:";
            // 
            // lblBuild
            // 
            this.lblBuild.AutoSize = true;
            this.lblBuild.Location = new System.Drawing.Point(140, 72);
            this.lblBuild.Name = "lblBuild";
            // 
            // lblAgentBuildCaption
            // 
            this.lblAgentBuildCaption.AutoSize = true;
            this.lblAgentBuildCaption.Location = new System.Drawing.Point(20, 98);
            this.lblAgentBuildCaption.Name = "lblAgentBuildCaption";
            this.lblAgentBuildCaption.Text = "Agent build:";
            // 
            // lblAgentBuild
            // 
            this.lblAgentBuild.AutoSize = true;
            this.lblAgentBuild.Location = new System.Drawing.Point(140, 98);
            this.lblAgentBuild.Name = "lblAgentBuild";
            // 
            // linkCheckNewerBuilds
            // 
            this.linkCheckNewerBuilds.AutoSize = true;
            this.linkCheckNewerBuilds.Location = new System.Drawing.Point(20, 134);
            this.linkCheckNewerBuilds.Name = "linkCheckNewerBuilds";
            this.linkCheckNewerBuilds.TabIndex = 0;
            this.linkCheckNewerBuilds.TabStop = true;
            this.linkCheckNewerBuilds.Text = "Check for newer builds";
            this.linkCheckNewerBuilds.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCheckNewerBuilds_LinkClicked);
            // 
            // lblNewerBuild
            // 
            this.lblNewerBuild.Location = new System.Drawing.Point(20, 158);
            this.lblNewerBuild.Name = "lblNewerBuild";
            this.lblNewerBuild.Size = new System.Drawing.Size(610, 34);
            // 
            // VersionInformationPage
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.borderedPanel);
            this.Controls.Add(this.taskPadHeader);
            this.Name = "VersionInformationPage";
            this.Size = new System.Drawing.Size(676, 300);
            this.Load += new System.EventHandler(this.VersionInformationPage_Load);
            this.borderedPanel.ResumeLayout(false);
            this.borderedPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private LandetroAppFramework.UI.TaskPadHeader taskPadHeader;
        private LandetroAppFramework.UI.BorderedPanel borderedPanel;
        private System.Windows.Forms.Label lblProductCaption;
        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.Label lblVersionCaption;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblBuildCaption;
        private System.Windows.Forms.Label lblBuild;
        private System.Windows.Forms.Label lblAgentBuildCaption;
        private System.Windows.Forms.Label lblAgentBuild;
        private System.Windows.Forms.LinkLabel linkCheckNewerBuilds;
        private System.Windows.Forms.Label lblNewerBuild;
    }
}
