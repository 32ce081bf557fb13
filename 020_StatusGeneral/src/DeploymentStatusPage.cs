using System;
using System.Windows.Forms;
using DeploymentComm;
using LandetroAppFramework;
using LandetroAppFramework.UI;
using LandetroLogging;
using StatusComm;
using StatusGeneral.Properties;

namespace StatusGeneral
{
    /// <summary>
    /// The deployment status page (idMonitorDeployment), which the computers page selects after it
    /// starts a deployment: lists the deployment status events the service sends to the console
    /// ("DeploymentEvent", relayed by StatusMonitorComm), one row each.
    /// </summary>
    [PageAttribute()]
    public class DeploymentStatusPage : PageControl
    {
        #region Private Members
        private PageHeader pageHeader;
        private ListView listEvents;
        #endregion

        #region Constructor
        public DeploymentStatusPage()
        {
            InitializeComponent();
        }
        #endregion

        #region Page Overrides
        public override void OnClose()
        {
            StatusMonitorComm.MonitorComm.CommunicationDataReceived -= new StatusMonitorComm.CommunicationDelegate(MonitorComm_CommunicationDataReceived);
        }
        #endregion

        #region Private Methods
        private void MonitorComm_CommunicationDataReceived(string protocolName, object data)
        {
            try
            {
                if (protocolName == "DeploymentEvent" && data is DeploymentStatusArgs)
                {
                    AddEvent((DeploymentStatusArgs)data);
                }
            }
            catch (Exception ex)
            {
                LANDETROLog.LogError("Error showing a deployment event: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds a row for a deployment status event
        /// </summary>
        private void AddEvent(DeploymentStatusArgs args)
        {
            ListViewItem item = new ListViewItem(args.Timestamp.ToString());
            item.SubItems.Add(args.ComputerName);
            item.SubItems.Add(args.DeploymentType.ToString());
            item.SubItems.Add(args.Status.ToString());
            item.SubItems.Add(args.Progress.ToString() + "%");
            item.SubItems.Add(args.Message);
            listEvents.Items.Add(item);
            item.EnsureVisible();
        }

        private void DeploymentStatusPage_Load(object sender, EventArgs e)
        {
            this.pageHeader.Title = this.Caption.Replace("&", "");
            StatusMonitorComm.MonitorComm.CommunicationDataReceived += new StatusMonitorComm.CommunicationDelegate(MonitorComm_CommunicationDataReceived);
        }

        private void InitializeComponent()
        {
            this.pageHeader = new PageHeader();
            this.listEvents = new ListView();
            this.panelPageContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageHeader
            // 
            this.pageHeader.Dock = DockStyle.Top;
            this.pageHeader.Description = Resources.DeploymentDescription;
            this.pageHeader.ImageMain = Resources.monitor32;
            this.pageHeader.Name = "pageHeader";
            // 
            // listEvents
            // 
            this.listEvents.Columns.Add(Resources.DeploymentTime, 130);
            this.listEvents.Columns.Add(Resources.DeploymentComputer, 120);
            this.listEvents.Columns.Add(Resources.DeploymentType, 80);
            this.listEvents.Columns.Add(Resources.DeploymentStatus, 80);
            this.listEvents.Columns.Add(Resources.DeploymentProgress, 60);
            this.listEvents.Columns.Add(Resources.DeploymentMessage, 300);
            this.listEvents.Dock = DockStyle.Fill;
            this.listEvents.FullRowSelect = true;
            this.listEvents.Name = "listEvents";
            this.listEvents.View = View.Details;
            // 
            // panelPageContent: docked from the last one added
            // 
            this.panelPageContent.Controls.Add(this.listEvents);
            this.panelPageContent.Controls.Add(this.pageHeader);
            // 
            // DeploymentStatusPage
            // 
            this.Name = "DeploymentStatusPage";
            this.Load += new EventHandler(this.DeploymentStatusPage_Load);
            this.panelPageContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
