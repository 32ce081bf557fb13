using System;
using System.Windows.Forms;

namespace StatusGeneral.Panels
{
    /// <summary>
    /// Dashboard panel that shows the alerting configuration status.
    /// </summary>
    public partial class AlertingStatusPanel : LandetroAppFramework.UI.DashboardPanel
    {
        private AlertingStatus alertingStatus;

        /// <summary>
        /// Gets or sets the AlertingStatus.
        /// </summary>
        /// <value>The AlertingStatus.</value>
        public AlertingStatus AlertingStatus
        {
            get { return this.alertingStatus; }
            // A new value takes effect on screen only when RefreshData is next called.
            set { this.alertingStatus = value; }
        }

        private string serverName;

        /// <summary>
        /// Gets or sets the ServerName.
        /// </summary>
        /// <value>The ServerName.</value>
        public string ServerName
        {
            get { return this.serverName; }
            set { this.serverName = value; }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AlertingStatusPanel"/> class.
        /// </summary>
        public AlertingStatusPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the event when a link clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void linkConfigureAlerting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.ConfigureAlerting != null)
            {
                // Handlers receive null as the event data, so they must not read it.
                this.ConfigureAlerting(this, null);
            }
        }

        /// <summary>
        /// Occurs when [configure alerting].
        /// </summary>
        public event EventHandler ConfigureAlerting;

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        public void RefreshData()
        {
            // Only NotConfigured and Configured are handled. Any other value leaves the text,
            // color and icon from the last refresh, or the designer's red error state if none has
            // run.
            switch (this.alertingStatus)
            {
                case AlertingStatus.NotConfigured:
                    this.lblAlertingStatus.Text = Properties.Resources.AlertingNotConfigured;
                    this.lblAlertingStatus.ForeColor = System.Drawing.Color.Red;
                    this.pbStatus.Image = Properties.Resources.error16xp;
                    break;
                case AlertingStatus.Configured:
                    this.lblAlertingStatus.Text = Properties.Resources.AlertingConfigured;
                    this.lblAlertingStatus.ForeColor = System.Drawing.Color.Green;
                    this.pbStatus.Image = Properties.Resources.run;
                    break;
            }

            // A null or empty server name is shown as the NA text rather than as a blank label.
            if (string.IsNullOrEmpty(this.serverName))
            {
                this.lblAlertingServerName.Text = Properties.Resources.NA;
            }
            else
            {
                this.lblAlertingServerName.Text = this.serverName;
            }
        }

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
    }
}
