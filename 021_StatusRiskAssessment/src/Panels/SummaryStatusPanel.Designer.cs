using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using StatusRiskAssessment.Properties;

namespace StatusRiskAssessment.Panels
{
    partial class SummaryStatusPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryStatusPanel));
            this.lblScannedEndpointsPrompt = new System.Windows.Forms.Label();
            this.lblSuccessfulScansPrompt = new System.Windows.Forms.Label();
            this.lblProtectedEndpointsPrompt = new System.Windows.Forms.Label();
            this.lblUnprotectedEndpointsPrompt = new System.Windows.Forms.Label();
            this.lblDevicesDiscoveredPrompt = new System.Windows.Forms.Label();
            this.llViewDeviceUsageStatistics = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lblTarget = new System.Windows.Forms.Label();
            this.lblTargetPrompt = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.lblTimePrompt = new System.Windows.Forms.Label();
            this.lblDevicesDiscovered = new System.Windows.Forms.Label();
            this.lblUnprotectedEndpoints = new System.Windows.Forms.Label();
            this.lblProtectedEndpoints = new System.Windows.Forms.Label();
            this.lblSuccessfulScans = new System.Windows.Forms.Label();
            this.lblScannedEndpoints = new System.Windows.Forms.Label();
            this.ttTarget = new System.Windows.Forms.ToolTip(this.components);
            this.pnlClient.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlClient
            // 
            this.pnlClient.Controls.Add(this.tableLayoutPanel);
            this.pnlClient.Controls.Add(this.llViewDeviceUsageStatistics);
            resources.ApplyResources(this.pnlClient, "pnlClient");
            // 
            // lblScannedEndpointsPrompt
            // 
            resources.ApplyResources(this.lblScannedEndpointsPrompt, "lblScannedEndpointsPrompt");
            this.lblScannedEndpointsPrompt.Name = "lblScannedEndpointsPrompt";
            // 
            // lblSuccessfulScansPrompt
            // 
            resources.ApplyResources(this.lblSuccessfulScansPrompt, "lblSuccessfulScansPrompt");
            this.lblSuccessfulScansPrompt.Name = "lblSuccessfulScansPrompt";
            // 
            // lblProtectedEndpointsPrompt
            // 
            resources.ApplyResources(this.lblProtectedEndpointsPrompt, "lblProtectedEndpointsPrompt");
            this.lblProtectedEndpointsPrompt.Name = "lblProtectedEndpointsPrompt";
            // 
            // lblUnprotectedEndpointsPrompt
            // 
            resources.ApplyResources(this.lblUnprotectedEndpointsPrompt, "lblUnprotectedEndpointsPrompt");
            this.lblUnprotectedEndpointsPrompt.Name = "lblUnprotectedEndpointsPrompt";
            // 
            // lblDevicesDiscoveredPrompt
            // 
            resources.ApplyResources(this.lblDevicesDiscoveredPrompt, "lblDevicesDiscoveredPrompt");
            this.lblDevicesDiscoveredPrompt.Name = "lblDevicesDiscoveredPrompt";
            // 
            // llViewDeviceUsageStatistics
            // 
            resources.ApplyResources(this.llViewDeviceUsageStatistics, "llViewDeviceUsageStatistics");
            this.llViewDeviceUsageStatistics.LinkColor = System.Drawing.Color.RoyalBlue;
            this.llViewDeviceUsageStatistics.Name = "llViewDeviceUsageStatistics";
            this.llViewDeviceUsageStatistics.TabStop = true;
            this.llViewDeviceUsageStatistics.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llViewDeviceUsageStatistics_LinkClicked);
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.lblTarget, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lblTargetPrompt, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.lblTime, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.lblTimePrompt, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.lblDevicesDiscoveredPrompt, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.lblDevicesDiscovered, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.lblUnprotectedEndpointsPrompt, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.lblUnprotectedEndpoints, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.lblProtectedEndpointsPrompt, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.lblProtectedEndpoints, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.lblSuccessfulScansPrompt, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.lblSuccessfulScans, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.lblScannedEndpointsPrompt, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.lblScannedEndpoints, 1, 2);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // lblTarget
            // 
            resources.ApplyResources(this.lblTarget, "lblTarget");
            this.lblTarget.Name = "lblTarget";
            // 
            // lblTargetPrompt
            // 
            resources.ApplyResources(this.lblTargetPrompt, "lblTargetPrompt");
            this.lblTargetPrompt.Name = "lblTargetPrompt";
            // 
            // lblTime
            // 
            resources.ApplyResources(this.lblTime, "lblTime");
            this.lblTime.Name = "lblTime";
            // 
            // lblTimePrompt
            // 
            resources.ApplyResources(this.lblTimePrompt, "lblTimePrompt");
            this.lblTimePrompt.Name = "lblTimePrompt";
            // 
            // lblDevicesDiscovered
            // 
            resources.ApplyResources(this.lblDevicesDiscovered, "lblDevicesDiscovered");
            this.lblDevicesDiscovered.Name = "lblDevicesDiscovered";
            // 
            // lblUnprotectedEndpoints
            // 
            resources.ApplyResources(this.lblUnprotectedEndpoints, "lblUnprotectedEndpoints");
            this.lblUnprotectedEndpoints.Name = "lblUnprotectedEndpoints";
            // 
            // lblProtectedEndpoints
            // 
            resources.ApplyResources(this.lblProtectedEndpoints, "lblProtectedEndpoints");
            this.lblProtectedEndpoints.Name = "lblProtectedEndpoints";
            // 
            // lblSuccessfulScans
            // 
            resources.ApplyResources(this.lblSuccessfulScans, "lblSuccessfulScans");
            this.lblSuccessfulScans.Name = "lblSuccessfulScans";
            // 
            // lblScannedEndpoints
            // 
            resources.ApplyResources(this.lblScannedEndpoints, "lblScannedEndpoints");
            this.lblScannedEndpoints.Name = "lblScannedEndpoints";
            // 
            // SummaryStatusPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SummaryStatusPanel";
            this.pnlClient.ResumeLayout(false);
            this.pnlClient.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label lblScannedEndpointsPrompt;
        private Label lblSuccessfulScansPrompt;
        private Label lblProtectedEndpointsPrompt;
        private Label lblUnprotectedEndpointsPrompt;
        private Label lblDevicesDiscoveredPrompt;
        private LinkLabel llViewDeviceUsageStatistics;
        private TableLayoutPanel tableLayoutPanel;
        private Label lblDevicesDiscovered;
        private Label lblUnprotectedEndpoints;
        private Label lblProtectedEndpoints;
        private Label lblSuccessfulScans;
        private Label lblScannedEndpoints;
        private Label lblTarget;
        private Label lblTargetPrompt;
        private Label lblTime;
        private Label lblTimePrompt;
        private ToolTip ttTarget;
    }
}
