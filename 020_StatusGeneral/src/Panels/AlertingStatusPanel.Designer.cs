namespace StatusGeneral.Panels
{
    public partial class AlertingStatusPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox pbStatus;
        private System.Windows.Forms.Label lblAlertingStatus;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblAlertingServerName;
        private System.Windows.Forms.LinkLabel linkConfigureAlerting;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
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
            this.pnlClient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(254)))), ((int)(((byte)(254)))));
            this.pnlClient.Controls.Add(this.linkConfigureAlerting);
            this.pnlClient.Controls.Add(this.lblAlertingServerName);
            this.pnlClient.Controls.Add(this.label2);
            this.pnlClient.Controls.Add(this.lblAlertingStatus);
            this.pnlClient.Controls.Add(this.pbStatus);
            // 
            // pbStatus
            // 
            this.pbStatus.Image = global::StatusGeneral.Properties.Resources.error16xp;
            resources.ApplyResources(this.pbStatus, "pbStatus");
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
    }
}
