namespace StatusAgents.Panels
{
    partial class AlertingStatusPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertingStatusPanel));
            this.pbStatus = new System.Windows.Forms.PictureBox();
            this.lblAlertingStatus = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblAlertingServerName = new System.Windows.Forms.Label();
            this.linkConfigureAlerting = new System.Windows.Forms.LinkLabel();
            this.pnlClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            resources.ApplyResources(this.pnlClient, "pnlClient");
            this.pnlClient.BackColor = System.Drawing.Color.FromArgb(255, 254, 254);
            this.pnlClient.Controls.Add(this.linkConfigureAlerting);
            this.pnlClient.Controls.Add(this.lblAlertingServerName);
            this.pnlClient.Controls.Add(this.label2);
            this.pnlClient.Controls.Add(this.lblAlertingStatus);
            this.pnlClient.Controls.Add(this.pbStatus);
            // 
            // pbStatus
            // 
            resources.ApplyResources(this.pbStatus, "pbStatus");
            this.pbStatus.Image = global::StatusAgents.Properties.Resources.error16xp;
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.TabStop = false;
            // 
            // lblAlertingStatus
            // 
            resources.ApplyResources(this.lblAlertingStatus, "lblAlertingStatus");
            this.lblAlertingStatus.ForeColor = System.Drawing.Color.Red;
            this.lblAlertingStatus.Name = "lblAlertingStatus";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblAlertingServerName
            // 
            resources.ApplyResources(this.lblAlertingServerName, "lblAlertingServerName");
            this.lblAlertingServerName.Name = "lblAlertingServerName";
            // 
            // linkConfigureAlerting
            // 
            resources.ApplyResources(this.linkConfigureAlerting, "linkConfigureAlerting");
            this.linkConfigureAlerting.LinkColor = System.Drawing.Color.RoyalBlue;
            this.linkConfigureAlerting.Name = "linkConfigureAlerting";
            this.linkConfigureAlerting.TabStop = true;
            this.linkConfigureAlerting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkConfigureAlerting_LinkClicked);
            // 
            // AlertingStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AlertingStatusPanel";
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pbStatus;
        private System.Windows.Forms.Label lblAlertingStatus;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAlertingServerName;
        private System.Windows.Forms.LinkLabel linkConfigureAlerting;
    }
}
