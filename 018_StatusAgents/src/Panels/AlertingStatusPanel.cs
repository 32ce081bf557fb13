/*
 * Displays whether alerting is configured and which server it uses, and raises ConfigureAlerting
 * when the configure link is clicked. The owner sets AlertingStatus and ServerName, then calls
 * RefreshData to copy them into the status text, its colour, the icon and the server label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LandetroAppFramework.UI;

using StatusAgents.Properties;
using AlertingStatus = StatusGeneral.AlertingStatus;

namespace StatusAgents.Panels
{
    public partial class AlertingStatusPanel : DashboardPanel
    {
        AlertingStatus alertingStatus;
        string serverName;

        public event EventHandler ConfigureAlerting;

        #region Properties

        public AlertingStatus AlertingStatus
        {
            get { return alertingStatus; }
            set { alertingStatus = value; }
        }

        public string ServerName
        {
            get { return serverName; }
            set { serverName = value; }
        }

        #endregion

        public AlertingStatusPanel()
        {
            InitializeComponent();
        }

        private void linkConfigureAlerting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Raised with null event arguments, so handlers must not read them.
            if (ConfigureAlerting != null)
                ConfigureAlerting(this, null);
        }

        public void RefreshData()
        {
            // Any other status value leaves the previous text, colour and icon in place.
            switch (alertingStatus)
            {
                case AlertingStatus.NotConfigured:
                    {
                        lblAlertingStatus.Text = Resources.AlertingNotConfigured;
                        lblAlertingStatus.ForeColor = Color.Red;
                        pbStatus.Image = Resources.error16xp;
                        break;
                    }
                case AlertingStatus.Configured:
                    {
                        lblAlertingStatus.Text = Resources.AlertingConfigured;
                        lblAlertingStatus.ForeColor = Color.Green;
                        pbStatus.Image = Resources.run;
                        break;
                    }
            }

            // A null or empty server name is shown as not applicable.
            if (String.IsNullOrEmpty(serverName))
                lblAlertingServerName.Text = Resources.NA;
            else
                lblAlertingServerName.Text = serverName;
        }
    }
}
