namespace General
{
    partial class UpdatePage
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
            this.lblAutoCheckCaption = new System.Windows.Forms.Label();
            this.lblAutoCheck = new System.Windows.Forms.Label();
            this.lblAutoInstallCaption = new System.Windows.Forms.Label();
            this.lblAutoInstall = new System.Windows.Forms.Label();
            this.lblScheduleCaption = new System.Windows.Forms.Label();
            this.lblSchedule = new System.Windows.Forms.Label();
            this.lblLastCheckCaption = new System.Windows.Forms.Label();
            this.lblLastCheck = new System.Windows.Forms.Label();
            this.lblUpdatesState = new System.Windows.Forms.Label();
            this.linkCheckForUpdates = new System.Windows.Forms.LinkLabel();
            this.lblCheckStatus = new System.Windows.Forms.Label();
            this.borderedPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // taskPadHeader
            // 
            this.taskPadHeader.BackColor = System.Drawing.Color.White;
            this.taskPadHeader.Name = "taskPadHeader";
            this.taskPadHeader.TabStop = false;
            this.taskPadHeader.Title = "Updates";
            // 
            // borderedPanel
            // 
            this.borderedPanel.Border = LandetroAppFramework.UI.BorderType.LightBorder;
            this.borderedPanel.Controls.Add(this.lblAutoCheckCaption);
            this.borderedPanel.Controls.Add(this.lblAutoCheck);
            this.borderedPanel.Controls.Add(this.lblAutoInstallCaption);
            this.borderedPanel.Controls.Add(this.lblAutoInstall);
            this.borderedPanel.Controls.Add(this.lblScheduleCaption);
            this.borderedPanel.Controls.Add(this.lblSchedule);
            this.borderedPanel.Controls.Add(this.lblLastCheckCaption);
            this.borderedPanel.Controls.Add(this.lblLastCheck);
            this.borderedPanel.Controls.Add(this.lblUpdatesState);
            this.borderedPanel.Controls.Add(this.linkCheckForUpdates);
            this.borderedPanel.Controls.Add(this.lblCheckStatus);
            this.borderedPanel.Location = new System.Drawing.Point(12, 42);
            this.borderedPanel.Name = "borderedPanel";
            this.borderedPanel.Size = new System.Drawing.Size(650, 230);
            // 
            // lblAutoCheckCaption
            // 
            this.lblAutoCheckCaption.AutoSize = true;
            this.lblAutoCheckCaption.Location = new System.Drawing.Point(20, 20);
            this.lblAutoCheckCaption.Name = "lblAutoCheckCaption";
            this.lblAutoCheckCaption.Text = "Check for updates automatically:";
            // 
            // lblAutoCheck
            // 
            this.lblAutoCheck.AutoSize = true;
            this.lblAutoCheck.Location = new System.Drawing.Point(230, 20);
            this.lblAutoCheck.Name = "lblAutoCheck";
            // 
            // lblAutoInstallCaption
            // 
            this.lblAutoInstallCaption.AutoSize = true;
            this.lblAutoInstallCaption.Location = new System.Drawing.Point(20, 46);
            this.lblAutoInstallCaption.Name = "lblAutoInstallCaption";
            this.lblAutoInstallCaption.Text = "Install updates automatically:";
            // 
            // lblAutoInstall
            // 
            this.lblAutoInstall.AutoSize = true;
            this.lblAutoInstall.Location = new System.Drawing.Point(230, 46);
            this.lblAutoInstall.Name = "lblAutoInstall";
            // 
            // lblScheduleCaption
            // 
            this.lblScheduleCaption.AutoSize = true;
            this.lblScheduleCaption.Location = new System.Drawing.Point(20, 72);
            this.lblScheduleCaption.Name = "lblScheduleCaption";
            this.lblScheduleCaption.Text = "Schedule:";
            // 
            // lblSchedule
            // 
            this.lblSchedule.AutoSize = true;
            this.lblSchedule.Location = new System.Drawing.Point(230, 72);
            this.lblSchedule.Name = "lblSchedule";
            // 
            // lblLastCheckCaption
            // 
            this.lblLastCheckCaption.AutoSize = true;
            this.lblLastCheckCaption.Location = new System.Drawing.Point(20, 98);
            this.lblLastCheckCaption.Name = "lblLastCheckCaption";
            this.lblLastCheckCaption.Text = "Last check:";
            // 
            // lblLastCheck
            // 
            this.lblLastCheck.AutoSize = true;
            this.lblLastCheck.Location = new System.Drawing.Point(230, 98);
            this.lblLastCheck.Name = "lblLastCheck";
            // 
            // lblUpdatesState
            // 
            this.lblUpdatesState.AutoSize = true;
            this.lblUpdatesState.Location = new System.Drawing.Point(20, 130);
            this.lblUpdatesState.Name = "lblUpdatesState";
            // 
            // linkCheckForUpdates
            // 
            this.linkCheckForUpdates.AutoSize = true;
            this.linkCheckForUpdates.Location = new System.Drawing.Point(20, 160);
            this.linkCheckForUpdates.Name = "linkCheckForUpdates";
            this.linkCheckForUpdates.TabIndex = 0;
            this.linkCheckForUpdates.TabStop = true;
            this.linkCheckForUpdates.Text = "Check for updates now";
            this.linkCheckForUpdates.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCheckForUpdates_LinkClicked);
            // 
            // lblCheckStatus
            // 
            this.lblCheckStatus.Location = new System.Drawing.Point(20, 184);
            this.lblCheckStatus.Name = "lblCheckStatus";
            this.lblCheckStatus.Size = new System.Drawing.Size(610, 34);
            // 
            // UpdatePage
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.borderedPanel);
            this.Controls.Add(this.taskPadHeader);
            this.Name = "UpdatePage";
            this.Size = new System.Drawing.Size(676, 300);
            this.VisibleChanged += new System.EventHandler(this.UpdatePage_VisibleChanged);
            this.borderedPanel.ResumeLayout(false);
            this.borderedPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private LandetroAppFramework.UI.TaskPadHeader taskPadHeader;
        private LandetroAppFramework.UI.BorderedPanel borderedPanel;
        private System.Windows.Forms.Label lblAutoCheckCaption;
        private System.Windows.Forms.Label lblAutoCheck;
        private System.Windows.Forms.Label lblAutoInstallCaption;
        private System.Windows.Forms.Label lblAutoInstall;
        private System.Windows.Forms.Label lblScheduleCaption;
        private System.Windows.Forms.Label lblSchedule;
        private System.Windows.Forms.Label lblLastCheckCaption;
        private System.Windows.Forms.Label lblLastCheck;
        private System.Windows.Forms.Label lblUpdatesState;
        private System.Windows.Forms.LinkLabel linkCheckForUpdates;
        private System.Windows.Forms.Label lblCheckStatus;
    }
}
